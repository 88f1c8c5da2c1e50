/*
 * Keeps one command buffer per component on a camera, and that buffer redraws this object's
 * Renderer with one material pass. Get reuses the component already on the object, SetRenderState
 * attaches the buffer and records the draw, RefreshRenderCmd records it again, and OnDestroy
 * detaches and frees the buffer.
 */
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Draws a text label over whatever hides it: a command buffer on the camera that redraws the
/// label's mesh with the given material pass; refreshed when the label moves.
/// </summary>
public class TMPOcclusionShowEffect : MonoBehaviour
{
    private Camera m_Camera;
    private CameraEvent m_CameraEvent;
    private int m_PassIndex;
    private bool m_UseSharedMaterial;
    private CommandBuffer m_CmdBuffer;
    private Renderer m_Renderer;

    public static TMPOcclusionShowEffect Get(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        TMPOcclusionShowEffect effect = obj.GetComponent<TMPOcclusionShowEffect>();
        if (effect == null)
        {
            effect = obj.AddComponent<TMPOcclusionShowEffect>();
        }
        return effect;
    }

    public void SetRenderState(Camera camera, CameraEvent cameraEvent, int passIndex, bool useSharedMaterial)
    {
        if (m_CmdBuffer != null)
        {
            // The old buffer leaves the old camera before the fields change, so switching camera
            // or event leaves no stale draw behind; a null camera creates no buffer and nothing is
            // drawn.
            m_Camera?.RemoveCommandBuffer(m_CameraEvent, m_CmdBuffer);
            m_CmdBuffer.Dispose();
            m_CmdBuffer = null;
        }
        m_Camera = camera;
        m_CameraEvent = cameraEvent;
        m_PassIndex = passIndex;
        m_UseSharedMaterial = useSharedMaterial;
        m_Renderer = GetComponent<Renderer>();
        if (m_Camera != null && m_CmdBuffer == null)
        {
            m_CmdBuffer = new CommandBuffer();
            m_Camera.AddCommandBuffer(m_CameraEvent, m_CmdBuffer);
        }
        RefreshRenderCmd();
    }

    public void RefreshRenderCmd()
    {
        if (m_CmdBuffer == null)
        {
            return;
        }
        m_CmdBuffer.Clear();
        if (m_Renderer != null)
        {
            // In Unity, Renderer.material makes a per-renderer copy; sharedMaterial does not.
            Material mat = m_UseSharedMaterial ? m_Renderer.sharedMaterial : m_Renderer.material;
            // The pass must exist: pass index 1 needs a passCount of at least 2, otherwise the
            // buffer stays empty.
            if (mat != null && mat.passCount > m_PassIndex)
            {
                m_CmdBuffer.DrawRenderer(m_Renderer, mat, 0, m_PassIndex);
            }
        }
    }

    private void OnDestroy()
    {
        if (m_CmdBuffer != null)
        {
            m_Camera?.RemoveCommandBuffer(m_CameraEvent, m_CmdBuffer);
            m_CmdBuffer.Dispose();
            m_CmdBuffer = null;
        }
        m_Camera = null;
        m_Renderer = null;
    }
}
