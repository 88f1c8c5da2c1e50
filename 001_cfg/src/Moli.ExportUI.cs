namespace Moli
{
    /// <summary>
    /// ExportUI under its qualified name: prefab views name this type where a panel casts to
    /// Moli.ExportUI.
    /// </summary>
    public class ExportUI : global::ExportUI
    {
    }
}
