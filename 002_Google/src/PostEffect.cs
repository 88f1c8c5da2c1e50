/*
 * Runs a camera's rendered image through a filter material, or copies it unchanged when no
 * material is set. Start builds four local keywords from the material's shader.
 * SetFilterMatkeywordEnabled turns on one of those keywords and turns off the rest.
 * SetFilterMatColor fetches a replacement material from SpriteMaterialProvider by index and
 * switches the component on or off.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Serialization;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffect : MonoBehaviour
{
    [SerializeField]
    private Material m_FilterMat;

    private LocalKeyword[] m_FilterMatKeywords = new LocalKeyword[4];

    private void Start()
    {
        // The keywords are bound to the shader the material has at Start. With no material, they
        // stay default.
        if (m_FilterMat != null)
        {
            var shader = m_FilterMat.shader;
            m_FilterMatKeywords[0] = new LocalKeyword(shader, "Effect_None");
            m_FilterMatKeywords[1] = new LocalKeyword(shader, "EFFECT_KERNEL_MATRIX");
            m_FilterMatKeywords[2] = new LocalKeyword(shader, "EFFECT_COLOR_MATRIX");
            m_FilterMatKeywords[3] = new LocalKeyword(shader, "EFFECT_HSVC");
        }
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Blit with the material runs its shader over the source. Without one, Blit copies the
        // source so the camera still outputs an image.
        if (m_FilterMat != null)
        {
            Graphics.Blit(source, destination, m_FilterMat);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }

    private void SetFilterMatkeywordEnabled(int keyIndex)
    {
        if (m_FilterMat == null)
        {
            return;
        }

        if (keyIndex < 0 || keyIndex >= m_FilterMatKeywords.Length)
        {
            return;
        }

         var curKeyword = m_FilterMatKeywords[keyIndex];
         // Returns early when the requested keyword is already on, so repeated calls do not toggle
         // the material again.
         if (m_FilterMat.IsKeywordEnabled(ref curKeyword))
         {
             return;
         }
        // Afterwards exactly one keyword is enabled. For example, keyIndex 2 enables
        // EFFECT_COLOR_MATRIX and disables the other three.
        for (int i = 0; i < m_FilterMatKeywords.Length; i++)
        {
            if (i == keyIndex)
            {
                m_FilterMat.EnableKeyword(ref m_FilterMatKeywords[i]);
            }
            else
            {
                m_FilterMat.DisableKeyword(ref m_FilterMatKeywords[i]);
            }
        }
    }

    public void SetFilterMatColor(int keyIndex)
    {
        // Index 0 disables the component so no filter pass runs, and any other index enables it. A
        // material is then looked up either way: keyIndex 3 asks for "MapEffect 3", with
        // "MapEffect 0" as the fallback when that lookup returns null.
        if (keyIndex == 0)
        {
            m_FilterMat = null;
            enabled = false;
        }
        else
        {
            enabled = true;
        }
        var mat = SpriteMaterialProvider.GetTargetMaterial(string.Format("MapEffect {0}", keyIndex));
        if (mat == null)
        {
            mat = SpriteMaterialProvider.GetTargetMaterial("MapEffect 0");
        }
        m_FilterMat = mat;
    }
}
