/*
 * Draws this object's renderer a second time with one pass of its shared material. The draw goes
 * through a CommandBuffer attached to a chosen camera at a chosen camera event. Get finds or adds
 * the component on objects that have a Renderer. Nothing is drawn until SetRenderState supplies a
 * camera. After that, OnEnable refills the buffer and OnDisable clears it, and RefreshRenderCmd
 * must run again whenever the renderer's material changes.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(Renderer))]
public class RenderOcclusionShowEffect : MonoBehaviour
{
    private Camera m_Camera;
    private Renderer render;
    private int passIndex;
    CameraEvent cameraEvent;
    CommandBuffer cmdBuffer;
    bool isOpen;

    public static RenderOcclusionShowEffect Get(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }

        if (obj.GetComponent<Renderer>() == null)
        {
            return null;
        }

        var effect = obj.GetComponent<RenderOcclusionShowEffect>();
        if (effect == null)
        {
            effect = obj.AddComponent<RenderOcclusionShowEffect>();
        }
        return effect;
    }

    public Transform selfTransform { get; private set; }

    public GameObject selfGameObject { get; private set; }

    private void Awake()
    {
        selfTransform = transform;
        selfGameObject = gameObject;
        render = gameObject.GetComponent<Renderer>();
    }

    private void OnEnable()
    {
        openEffect();
    }

    private void OnDisable()
    {
        closeEffect();
    }

    public void SetRenderState(Camera camera, CameraEvent cameraEvent = CameraEvent.BeforeImageEffects, int passIndex = 1)
    {
        // Detaches the previous buffer from the camera and event it was added to before those are
        // replaced, so the old camera stops drawing.
        if (cmdBuffer != null)
        {
            if (m_Camera != null)
            {
                m_Camera.RemoveCommandBuffer(this.cameraEvent, cmdBuffer);
            }
            cmdBuffer.Dispose();
            cmdBuffer = null;
        }
        m_Camera = camera;
        this.cameraEvent = cameraEvent;
        this.passIndex = passIndex;
        openEffect();
    }

    private void openEffect()
    {
        if (m_Camera == null || render == null)
        {
            return;
        }

        isOpen = true;
        // The buffer is created and attached once. Later opens reuse it and only rebuild its
        // command.
        if (cmdBuffer == null)
        {
            cmdBuffer = new CommandBuffer();
            m_Camera.AddCommandBuffer(cameraEvent, cmdBuffer);
        }
        RefreshRenderCmd();
    }

    private void closeEffect()
    {
        // Clears the commands but leaves the buffer attached, so re-enabling only needs to refill
        // it.
        isOpen = false;
        if (cmdBuffer != null)
        {
            cmdBuffer.Clear();
        }
    }

    public void RefreshRenderCmd()
    {
        if (!isOpen || render == null)
        {
            return;
        }

        // Clearing first keeps repeated refreshes from stacking draws. The pass must exist: with
        // the default passIndex 1, the material needs at least two passes, or the buffer stays
        // empty.
        cmdBuffer.Clear();
        if (render.sharedMaterial != null && render.sharedMaterial.passCount > passIndex)
            cmdBuffer.DrawRenderer(render, render.sharedMaterial, 0, passIndex);
    }

    private void OnDestroy()
    {
        if (m_Camera != null && cmdBuffer != null)
        {
            m_Camera.RemoveCommandBuffer(cameraEvent, cmdBuffer);
            cmdBuffer.Dispose();
            cmdBuffer = null;
        }
        m_Camera = null;
        if (cmdBuffer != null)
        {
            cmdBuffer.Dispose();
            cmdBuffer = null;
        }
        render = null;

        selfTransform = null;
        selfGameObject = null;
        isOpen = false;
    }
}
