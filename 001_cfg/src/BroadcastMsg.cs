/// <summary>
/// 广播数据
/// </summary>
public struct BroadcastMsg
{
    //发言者
    public string talker;
    //发言消息
    public string talkmsg;
    //消息类型
    public int talktype;
    //广播次数
    public int talkCount;
    //目前状态
    public int status;

    /// <summary>
    /// Copies each argument into its field; TextMove reads talkCount as the number of times the
    /// message scrolls across.
    /// </summary>
    public BroadcastMsg(string _talker, string _talkmsg, int _talktype,int _talkcount, int _status)
    {
        talker = _talker;
        talkmsg = _talkmsg;
        talktype = _talktype;
        talkCount = _talkcount;  
        status = _status;
    }
}
