using UnityEngine;

/// <summary>
/// A prefab-bound view: its prefab path and the binding of the prefab's ReferenceCollector slots to
/// its fields.
/// </summary>
public interface IUIGeneral
{
    string GetResPath();

    void InitGeneralObjects(GameObject collectorObj);

    void InitGeneralObjects(ReferenceCollector collector);

    void ClearGeneralObjects();
}
