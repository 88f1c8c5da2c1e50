/// <summary>
/// Buttons of a message box: Confirm shows confirm and cancel, Hint only confirm.
/// </summary>
public enum MessageBoxType
{
    Confirm,
    Hint,
}
