// Engine stand-in (not Unity): cameras, canvases, renderers and colliders: data only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).gameObject.CompareTag("MainCamera")) return (Camera)o;
                return null;
            }
        }

        public RenderTexture targetTexture { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
        public void Render() { }
        public void AddCommandBuffer(Rendering.CameraEvent evt, Rendering.CommandBuffer buffer) { }
        public void RemoveCommandBuffer(Rendering.CameraEvent evt, Rendering.CommandBuffer buffer) { }

        /// <summary>Orthographic mapping: the screen spans 2 * orthographicSize world units in height.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 local = new Vector3((p.x / Math.Max(1, pixelWidth) * 2f - 1f) * w, (p.y / Math.Max(1, pixelHeight) * 2f - 1f) * h, p.z);
            return transform.TransformPoint(local);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p);
            float h = orthographicSize, w = h * aspect;
            return new Vector3((l.x / w + 1f) * 0.5f * pixelWidth, (l.y / h + 1f) * 0.5f * pixelHeight, l.z);
        }
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
    }

    public sealed class CanvasRenderer : Component { }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
        public Material material { get { return m_Material; } set { m_Material = value; } }
        public Material[] sharedMaterials { get { return m_Material == null ? new Material[0] : new[] { m_Material }; } set { m_Material = value != null && value.Length > 0 ? value[0] : null; } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_FlipX;
        [SerializeField] private Vector2 m_Size;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds
        {
            get
            {
                Vector2 s = sprite != null ? new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit) : Vector2.zero;
                return new Bounds(transform.position, Vector3.Scale(s, transform.lossyScale));
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class BoxCollider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Offset;
        [SerializeField] private Vector2 m_Size = Vector2.one;
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
        /// <summary>Without a camera screen points are world points (overlay canvas).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint); }
    }
}

namespace UnityEngine.Rendering
{
    public enum CameraEvent { BeforeForwardAlpha = 16, AfterForwardAlpha = 17, BeforeImageEffects = 18, AfterImageEffects = 19 }

    public class CommandBuffer : IDisposable
    {
        public void Clear() { }
        public void Dispose() { }
        public void DrawRenderer(Renderer renderer, Material material, int submeshIndex, int shaderPass) { }
    }

    public readonly struct LocalKeyword
    {
        public LocalKeyword(Shader shader, string name) { this.name = name; }
        public string name { get; }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        internal SpriteAtlas() { }
        /// <summary>Art is blank: every sprite asked for is a placeholder of that name.</summary>
        public Sprite GetSprite(string name) { return Sprite.Blank(name); }
        internal static SpriteAtlas Blank(string name) { return new SpriteAtlas { m_Name = name }; }
    }

    public class PixelPerfectCamera : MonoBehaviour
    {
        public int assetsPPU { get; set; } = 100;
        public int refResolutionX { get; set; } = 320;
        public int refResolutionY { get; set; } = 180;
        public void RefreshCinemachineOrthoSize(int width, int height) { }
    }
}
