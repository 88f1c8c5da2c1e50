/// <summary>
/// One role slot of the signed-in account: its game login key and password and, once created, the
/// character shown in the role list (face 0 = empty slot).
/// </summary>
public class SignInRole
{
    public string cdkey;
    public string pass;
    public string name;
    public int lv;
    public int job;
    public int face;
    public int online;
    /// <summary>
    /// Seconds left before a pending deletion completes; 0 when none is pending.
    /// </summary>
    public int deleteTime;
}
