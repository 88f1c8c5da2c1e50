/*
 * Hosts screen-transition effects and the static screen-capture helpers. As a panel it shows a
 * background object and toggles it on ScreenTransiton SHOW/HIDE events. When repelled or
 * un-repelled, it hides or restores the background plus every cached effect container.
 * DoTransition<T> builds one effect per type on demand and runs it as a coroutine. The static
 * capture methods render the main camera into a shared screen-sized RenderTexture and copy pixels
 * into shared camera-sized textures, rebuilding them through the Generate* helpers when sizes
 * change, then reset the camera target and active render texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ScreenTransitionPanel : UIPanel,IUIGeneral
{
    #region 模板方法

	public const string RESPATH = "assets/res/prefabs/ui/panels/screentransitionpanel.prefab";
	public ReferenceCollector collector;
	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
			InitGeneralObjects(collector);
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		UnityEngine.Object[] serializeReference = collector.ReferenceMap;
		this.m_Obj_Bg = serializeReference[0] as UnityEngine.GameObject;
	}

	public void ClearGeneralObjects()
	{
		this.collector = null;
		this.m_Obj_Bg = null;
	}
	#endregion
    public UnityEngine.GameObject m_Obj_Bg;

    /// <summary>
    /// Holds one effect instance per concrete type, created on the first DoTransition&lt;T&gt; call
    /// for that type and kept afterwards; the repel overrides walk it to toggle every container.
    /// </summary>
    private Dictionary<System.Type, TransitionEffectBase> m_TransitionEffectDic = new Dictionary<System.Type, TransitionEffectBase>();

    public ScreenTransitionPanel():base(EUILayer.Mid,EUIRepelType.None,EUIRepelType.None,0)
    {

    }

    /// <summary>
    /// Shared by all capture methods: the RenderTexture follows Screen size, while captureTexture
    /// and captureTextureWhite follow the camera's pixel size.
    /// </summary>
    public static RenderTexture captureRenderTexture { get; private set; }
    public static Texture2D captureTexture { get; private set; }
    public static Texture2D captureTextureWhite { get; private set; }

    protected override void OnShow()
    {
        m_Obj_Bg.SetActive(true);

        TrustEventHandle(EventCenter.Instance.ScreenTransiton.Add(OnEvent));
    }

    protected override void OnDestroy()
    {
        
    }

    /// <summary>
    /// Only SHOW and HIDE change the background; any other SCREEN_TYPE is ignored.
    /// </summary>
    private void OnEvent(SCREEN_TYPE type)
    {
        switch (type)
        {
            case SCREEN_TYPE.SHOW:
                m_Obj_Bg.SetActive(true);
                break;
            case SCREEN_TYPE.HIDE:
                m_Obj_Bg.SetActive(false);
                break;
            default:
                break;
        }
    }

    protected override void OnCustomRepel()
    {
        m_Obj_Bg.SetActive(false);
        foreach (var trans in m_TransitionEffectDic.Values)
        {
            trans.container.gameObject.SetActive(false);
        }
    }

    protected override void OnCustomCancelRepel()
    {
        m_Obj_Bg.SetActive(true);
        foreach (var trans in m_TransitionEffectDic.Values)
        {
            trans.container.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Needs collector to be bound, because a new effect is initialised with the RectTransform on
    /// the collector's GameObject. Later calls with the same T reuse the cached effect without
    /// initialising it again. The effect always receives null as its second argument.
    /// </summary>
    public IEnumerator DoTransition<T>(TransitionDirection direction = TransitionDirection.In, UnityEngine.Events.UnityAction complete = null) where T : TransitionEffectBase ,new()   
    {
        var type = typeof(T);
        TransitionEffectBase effect = null;
        m_TransitionEffectDic.TryGetValue(type, out effect);
        if (effect == null)
        {
            effect = new T();
            effect.Init(this.collector.GetComponent<RectTransform>());
            m_TransitionEffectDic[type] = effect;
        }

        if (effect != null)
        {
            yield return effect.DoTransition(direction,null, complete);
        }

    }


    /// <summary>
    /// Zero means no texture has been built yet, so the Generate* helpers skip the size comparison
    /// and simply create. s_LastCameraSize is written by both camera-sized generators.
    /// </summary>
    public static Vector2Int s_LastCameraSize = Vector2Int.zero;
    public static Vector2Int s_LastScreenSize = Vector2Int.zero;

    /// <summary>
    /// Sizes the white texture and the render texture first, waits for end of frame, then renders
    /// the main camera with post effects switched off. Nothing in this method turns post effects
    /// back on.
    /// </summary>
    public static IEnumerator DrawCaptureTextureEffectless()
    {
        Camera renderCamera = CameraManager.instance.MainCamera;
        
        //写在前面是因为需要RenderTexture的大小，而RenderTexture的大小与屏幕大小相关联
        //如果屏幕大小有变化（一般是横竖屏切换造成的），就需要重新生成
        GenerateCaptureTextureWhite(renderCamera);
        GenerateRenderTexture();
        yield return new WaitForEndOfFrame();

        //--------------实际生效-------------
        renderCamera.targetTexture = captureRenderTexture;
        RenderTexture.active = captureRenderTexture;

        //屏蔽特效
        CameraManager.instance.SetPostEffectEnabeld(false);
        renderCamera.Render();

        // ReadPixels copies from RenderTexture.active. The source rect starts at the camera's
        // pixel x offset and row 0 and spans the destination texture's size.
        captureTextureWhite.ReadPixels(new Rect(renderCamera.pixelRect.x, 0, captureTextureWhite.width, captureTextureWhite.height), 0, 0, false);
        captureTextureWhite.Apply();

        //---------------恢复-------------
        renderCamera.targetTexture = null;
        RenderTexture.active = null;
    }

    /// <summary>
    /// Same steps as DrawCaptureTextureEffectless without the end-of-frame wait, so the capture
    /// finishes inside the call.
    /// </summary>
    public static void DrawCaptureTextureEffectImmedia()
    {
        Camera renderCamera = CameraManager.instance.MainCamera;

        //写在前面是因为需要RenderTexture的大小，而RenderTexture的大小与屏幕大小相关联
        //如果屏幕大小有变化（一般是横竖屏切换造成的），就需要重新生成
        GenerateCaptureTextureWhite(renderCamera);
        GenerateRenderTexture();

        //--------------实际生效-------------
        renderCamera.targetTexture = captureRenderTexture;
        RenderTexture.active = captureRenderTexture;

        //屏蔽特效
        CameraManager.instance.SetPostEffectEnabeld(false);
        renderCamera.Render();

        captureTextureWhite.ReadPixels(new Rect(renderCamera.pixelRect.x, 0, captureTextureWhite.width, captureTextureWhite.height), 0, 0, false);
        captureTextureWhite.Apply();

        //---------------恢复-------------
        renderCamera.targetTexture = null;
        RenderTexture.active = null;
    }

    /// <summary>
    /// Fills captureTexture rather than the white texture and leaves post effects as they are.
    /// </summary>
    public static IEnumerator DrawCaptureTexture()
    {
        Camera renderCamera = CameraManager.instance.MainCamera;

        //写在前面是因为需要RenderTexture的大小，而RenderTexture的大小与屏幕大小相关联
        //如果屏幕大小有变化（一般是横竖屏切换造成的），就需要重新生成
        GenerateCaptureTexture(renderCamera);
        GenerateRenderTexture();
        yield return new WaitForEndOfFrame();

        //--------------实际生效-------------
        renderCamera.targetTexture = captureRenderTexture;
        RenderTexture.active = captureRenderTexture;

        renderCamera.Render();

        captureTexture.ReadPixels(
            new Rect(renderCamera.pixelRect.x, 0, captureTexture.width, captureTexture.height), 0, 0, false);
        captureTexture.Apply();

        //---------------恢复-------------
        renderCamera.targetTexture = null;
        RenderTexture.active = null;
    }

    /// <summary>
    /// Returns a new RGBA32 texture sized to validRect on every call, and nothing here destroys it.
    /// For example, validRect (100, 50, 200, 300) yields a 200x300 texture read from that region of
    /// the screen-sized render target.
    /// </summary>
    public static Texture2D CaptureScreenTexture(Rect validRect)
    {
        Camera renderCamera = CameraManager.instance.MainCamera;
        GenerateRenderTexture();
        //--------------实际生效-------------
        renderCamera.targetTexture = captureRenderTexture;
        RenderTexture.active = captureRenderTexture;

        renderCamera.Render();

        var tex = new Texture2D((int)validRect.width, (int)validRect.height, TextureFormat.RGBA32, false);
        tex.ReadPixels(validRect, 0, 0);
        tex.Apply();
        //---------------恢复-------------
        renderCamera.targetTexture = null;
        RenderTexture.active = null;

        return tex;
    }

    /// <summary>
    /// Rebuilds when a size was recorded before and either the recorded size or the texture's own
    /// size differs from the camera's current size. Example: a recorded 1920x1080 with the camera
    /// now at 1080x1920 destroys the old texture and unloads unused assets. It then creates a
    /// 1080x1920 RGB24 texture and records that size.
    /// </summary>
    private static void GenerateCaptureTexture(Camera renderCamera)
    {
        var camSize = new Vector2Int(renderCamera.pixelWidth, renderCamera.pixelHeight);

        // s_LastCameraSize is shared with the white texture, so each generator also compares its
        // own texture size against the camera.
        if (s_LastCameraSize != Vector2Int.zero)
        {
            if (s_LastCameraSize != camSize || (captureTexture != null && (captureTexture.width != camSize.x || captureTexture.height != camSize.y)))
            {
                if (captureTexture != null)
                {
                    Object.Destroy(captureTexture);
                    captureTexture = null;

                    Resources.UnloadUnusedAssets();
                }
            }
        }


        if (captureTexture == null)
        {
            captureTexture = new Texture2D(camSize.x, camSize.y, TextureFormat.RGB24, false)
            {
                wrapMode = TextureWrapMode.Clamp,
                name = "CaptureTexture",
            };

            s_LastCameraSize = camSize;
        }
    }

    /// <summary>
    /// Mirrors GenerateCaptureTexture for captureTextureWhite, with the same rebuild rule and the
    /// same shared size record.
    /// </summary>
    private static void GenerateCaptureTextureWhite(Camera renderCamera)
    {
        var camSize = new Vector2Int(renderCamera.pixelWidth, renderCamera.pixelHeight);

        if (s_LastCameraSize != Vector2Int.zero)
        {
            if (s_LastCameraSize != camSize || (captureTextureWhite != null && (captureTextureWhite.width != camSize.x || captureTextureWhite.height != camSize.y)))
            {
                if (captureTextureWhite != null)
                {
                    Object.Destroy(captureTextureWhite);
                    captureTextureWhite = null;

                    Resources.UnloadUnusedAssets();
                }
            }
        }

        if (captureTextureWhite == null)
        {
            captureTextureWhite = new Texture2D(camSize.x, camSize.y, TextureFormat.RGB24, false)
            {
                wrapMode = TextureWrapMode.Clamp,
                name = "CaptureTextureWhite",
            };

            s_LastCameraSize = camSize;
        }
    }

    /// <summary>
    /// Keyed on Screen.width and Screen.height through s_LastScreenSize rather than on the camera.
    /// A size change destroys the texture and recreates it with depth argument 0 and clamp
    /// wrapping.
    /// </summary>
    private static void GenerateRenderTexture()
    {
        int width = Screen.width;
        int height = Screen.height;

        if (s_LastScreenSize != Vector2Int.zero)
        {
            if (s_LastScreenSize.x != width || s_LastScreenSize.y != height)
            {
                if (captureRenderTexture != null)
                {
                    Object.Destroy(captureRenderTexture);
                    captureRenderTexture = null;

                    Resources.UnloadUnusedAssets();
                }
            }
        }

        if (captureRenderTexture == null)
        {
            captureRenderTexture = new RenderTexture(width, height, 0)
            {
                wrapMode = TextureWrapMode.Clamp
            };

            s_LastScreenSize = new Vector2Int(width, height);
        }
    }
}
