/*
 * Mirrors hotfix update progress on a slider and text, subscribing to HotfixUpdateManager state
 * changes while shown and closing itself when the update reports Complete.
 */
using Hotfix.Core;

public partial class UpdateMissingResPanel
{
    public UpdateMissingResPanel() : base(EUILayer.Middle, EUIRepelType.None, EUIRepelType.None)
    {
    }

    /// <summary>
    /// Kept so OnDestroy can remove exactly this subscription.
    /// </summary>
    private MEventHandle m_UpdataEvent;
    
    protected override void OnShow()
    {
        m_UpdataEvent = Manager<HotfixUpdateManager>.Instance.StateChangeEvent.Add(OnUpdataResource);
    }

    protected override void OnDestroy()
    {
        Manager<HotfixUpdateManager>.Instance.StateChangeEvent.Remove(m_UpdataEvent);
        m_UpdataEvent = null;
    }

    private void OnUpdataResource(HotfixUpdateState state)
    {
        if (state.State == EInnerUpdateState.Complete)
        {
            Close();
            return;
        }

        m_USld_Updating.value = state.CurProgress;
        // Progress is a 0 to 1 fraction shown as a percent with two decimals; for example, 0.4567
        // becomes 45.67%.
        m_Txt_Progress.text = (state.CurProgress * 100).ToString("F2") + "%";
        m_Txt_Tip.text = state.CurMsg;
    }
}
