/// <summary>
/// Progress of the in-game resource download (HotfixUpdateManager.curState), sent with each
/// StateChangeEvent.
/// </summary>
public class HotfixUpdateState
{
    public EInnerUpdateState State = EInnerUpdateState.WaitDownLoad;
    /// <summary>
    /// 0..1.
    /// </summary>
    public float CurProgress;
    public float TotalUpdateFileSize;
    public float TotalWaitUpdateFileSize;
    /// <summary>
    /// MB downloaded so far.
    /// </summary>
    public float CurFinishFileSize;
    /// <summary>
    /// Bytes downloaded in the last second.
    /// </summary>
    public long LoadSpeed;
    public string CurMsg = "";
}
