/// <summary>
/// The reference collector of a nested widget inside a panel prefab; widgets bind it through their
/// InitGeneralObjects(ReferenceCollector).
/// </summary>
public class ExportUI : ReferenceCollector
{
}
