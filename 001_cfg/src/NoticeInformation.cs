/// <summary>
/// Plain data for a notice list response: a state code, a message, and notice entries with type,
/// title, banner name, information and content.
/// </summary>
public class NoticeInfomation
{
    public int type { get; set; }
    public string title { get; set; }
    public string bannerName  { get; set; } 
    public string information { get; set; }
    public string content { get; set; }
}

public class NoticeList
{
    public int state;
    public string msg;
    public NoticeInfomation[] noticeVOList { get; set; }
}
