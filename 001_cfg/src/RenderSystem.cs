/*
 * Picks one drawing target when the system is added to an entity, and every later sprite, flip,
 * material and colour call goes to that target. OnAdd leaves exactly one of m_Image and
 * m_SpriteRenderer set, so each setter tests them in turn. The sprite loads share m_LoadHandle, so
 * only the newest request lands. The occlusion effect is refreshed on every sprite change and
 * destroyed with the system.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws one sprite of an entity, on a SpriteRenderer in the scene or on an Image in the UI (the
/// object gets a SpriteRenderer when it has neither): sprite, flip, material, colours and the
/// shader strengths, and the occlusion outline.
/// </summary>
public class RenderSystem : ECSSystem
{
    private SpriteRenderer m_SpriteRenderer;
    private Image m_Image;
    private Material m_Material;
    private Color m_RenderColor = Color.white;
    private RenderOcclusionShowEffect m_Occlusion;
    private int m_LoadHandle;

    public ERenderSysMode renderModel { get; private set; }
    /// <summary>
    /// These three values are only stored; nothing in this class passes them to the renderer or
    /// material.
    /// </summary>
    public Color blendColor { get; private set; } = Color.white;
    public float effectStrength { get; private set; }
    public float grayStrength { get; private set; }

    protected override void OnAdd()
    {
        GameObject go = entity.GetSystem<GameObjectSystem>().gameObject;
        m_Image = go.GetComponent<Image>();
        if (m_Image != null)
        {
            renderModel = ERenderSysMode.Image;
            // Returning here leaves m_SpriteRenderer null, so an object that has an Image never
            // gets a SpriteRenderer as well.
            return;
        }
        m_SpriteRenderer = go.GetComponent<SpriteRenderer>();
        if (m_SpriteRenderer == null)
        {
            m_SpriteRenderer = go.AddComponent<SpriteRenderer>();
        }
        renderModel = ERenderSysMode.SpriteRenderer;
    }

    public Sprite GetSprite()
    {
        return m_Image != null ? m_Image.sprite : m_SpriteRenderer?.sprite;
    }

    public void SetSprite(Sprite sprite)
    {
        if (m_Image != null)
        {
            m_Image.sprite = sprite;
        }
        else if (m_SpriteRenderer != null)
        {
            m_SpriteRenderer.sprite = sprite;
        }
        // The occlusion effect is told after each sprite change so its draw follows the new
        // sprite; it is null while the effect is closed.
        m_Occlusion?.RefreshRenderCmd();
    }

    /// <summary>
    /// Shows the static picture picId.
    /// </summary>
    public void LoadSprite(uint picId, bool sync)
    {
        LoadSprite(ExternalAbManager.GetStaticPicPath(picId), sync);
    }

    /// <summary>
    /// Shows the sprite at the asset path; null or empty clears it. A later call wins over a load
    /// still running.
    /// </summary>
    public void LoadSprite(string assetPath, bool sync)
    {
        // Cancelling first drops any async load still running, so its late callback cannot replace
        // the sprite this call sets.
        CancelLoad();
        if (string.IsNullOrEmpty(assetPath))
        {
            SetSprite(null);
            return;
        }
        if (sync)
        {
            SetSprite(ResourceManager.Instance.LoadAsset(assetPath, typeof(Sprite)) as Sprite);
            return;
        }
        m_LoadHandle = ResourceManager.Instance.LoadAssetAsync(assetPath, typeof(Sprite), obj =>
        {
            // Clearing the handle marks the load finished, so CancelLoad will not remove a
            // completed handle; a system destroyed in the meantime leaves the sprite untouched.
            m_LoadHandle = 0;
            if (!isDestroyed)
            {
                SetSprite(obj as Sprite);
            }
        });
    }

    public void SetFlipX(bool flip)
    {
        if (m_SpriteRenderer != null)
        {
            m_SpriteRenderer.flipX = flip;
        }
        else if (m_Image != null)
        {
            Vector3 scale = m_Image.transform.localScale;
            // Images flip through the sign of the scale, and Abs makes repeated calls give the
            // same result: scale.x 2 with flip true gives -2, calling again still gives -2, and
            // flip false gives 2.
            scale.x = Mathf.Abs(scale.x) * (flip ? -1 : 1);
            m_Image.transform.localScale = scale;
        }
    }

    public Material GetMaterial()
    {
        return m_Material;
    }

    public void SetMaterial(Material mat)
    {
        m_Material = mat;
        if (m_SpriteRenderer != null)
        {
            // sharedMaterial assigns the given material itself rather than a per-renderer copy.
            m_SpriteRenderer.sharedMaterial = mat;
        }
        else if (m_Image != null)
        {
            m_Image.material = mat;
        }
    }

    public void SetBlendColor(Color col)
    {
        blendColor = col;
    }

    public void SetEffectStrength(float strength)
    {
        effectStrength = strength;
    }

    public void SetGrayStrength(float strength)
    {
        grayStrength = strength;
    }

    public Color GetRenderColor()
    {
        return m_RenderColor;
    }

    public void SetRenderColor(Color col)
    {
        m_RenderColor = col;
        if (m_SpriteRenderer != null)
        {
            m_SpriteRenderer.color = col;
        }
        else if (m_Image != null)
        {
            m_Image.color = col;
        }
    }

    public void SetAlpha(float alpha)
    {
        // Starting from m_RenderColor keeps the RGB: (1, 0.5, 0.5, 1) with alpha 0.3 becomes (1,
        // 0.5, 0.5, 0.3), which is also stored back.
        Color col = m_RenderColor;
        col.a = alpha;
        SetRenderColor(col);
    }

    /// <summary>
    /// Draws the outline of the sprite over whatever hides it; only scene sprites have it.
    /// </summary>
    public void OpenOcclusionShowEffect()
    {
        // Image mode has no SpriteRenderer and so gets no outline; an effect that is already open
        // is not set up twice.
        if (m_SpriteRenderer == null || m_Occlusion != null)
        {
            return;
        }
        m_Occlusion = RenderOcclusionShowEffect.Get(m_SpriteRenderer.gameObject);
        // Get may return null, so the state is set only when an effect exists; it draws after
        // forward transparent rendering, using pass 1.
        m_Occlusion?.SetRenderState(MonoSingleton<CameraManager>.instance.MainCamera, UnityEngine.Rendering.CameraEvent.AfterForwardAlpha, 1);
    }

    public void CloseOcclusionShowEffect()
    {
        if (m_Occlusion != null)
        {
            Object.Destroy(m_Occlusion);
            m_Occlusion = null;
        }
    }

    private void CancelLoad()
    {
        // A handle of 0 means no async load is pending.
        if (m_LoadHandle != 0)
        {
            ResourceManager.Instance.RemoveAssetLoadHandle(m_LoadHandle);
            m_LoadHandle = 0;
        }
    }

    protected override void OnDestroy()
    {
        CancelLoad();
        CloseOcclusionShowEffect();
        m_SpriteRenderer = null;
        m_Image = null;
        m_Material = null;
    }
}
