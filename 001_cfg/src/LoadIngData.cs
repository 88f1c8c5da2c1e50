using System;

/// <summary>
/// A loading request passed with LOGIN_TYPE_EVENT.LOADING while the loading panel cannot open itself.
/// </summary>
public class LoadIngData
{
    public float delay;
    public string message;
    public Action _callback;
}
