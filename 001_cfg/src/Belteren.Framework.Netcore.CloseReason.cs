namespace Belteren.Framework.Netcore
{
    /// <summary>
    /// Close reasons of the line-switch dialog (LineSelectPanel).
    /// </summary>
    public enum CloseReason
    {
        ApplicationQuit,
        ClientReset,
    }
}
