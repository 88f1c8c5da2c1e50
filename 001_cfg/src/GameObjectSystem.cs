using UnityEngine;

/// <summary>
/// The GameObject an entity draws with: its position, rotation and scale. originalLocalScale is
/// the scale the object had when the system was made.
/// </summary>
public class GameObjectSystem : ECSSystem
{
    public GameObject gameObject { get; private set; }
    public Transform transform { get; private set; }
    public Vector3 originalLocalScale { get; private set; }

    public static GameObjectSystem Create(GameObject gameObject)
    {
        GameObjectSystem sys = new GameObjectSystem();
        sys.gameObject = gameObject;
        sys.transform = gameObject.transform;
        sys.originalLocalScale = gameObject.transform.localScale;
        return sys;
    }

    public void SetLocalPosition(float x, float y, float z)
    {
        transform.localPosition = new Vector3(x, y, z);
    }

    public void SetLocalPosition(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    /// <summary>
    /// Sets x and y and keeps the depth.
    /// </summary>
    public void Set2DLocalPosition(float x, float y)
    {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }

    /// <summary>
    /// UI objects move by their anchored position, others by their local position.
    /// </summary>
    public void SetAnchoredPosition(float x, float y)
    {
        RectTransform rect = transform as RectTransform;
        if (rect != null)
        {
            rect.anchoredPosition = new Vector2(x, y);
        }
        else
        {
            Set2DLocalPosition(x, y);
        }
    }

    public void SetLocalRotation(Quaternion rotation)
    {
        transform.localRotation = rotation;
    }

    public void SetScale(Vector3 scale)
    {
        transform.localScale = scale;
    }

    protected override void OnDestroy()
    {
        gameObject = null;
        transform = null;
    }
}
