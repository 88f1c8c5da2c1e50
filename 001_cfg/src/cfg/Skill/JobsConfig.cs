// Config row written for the config runtime replacement from what its callers read.
using System;
using System.Collections.Generic;

namespace cfg.Skill
{
public sealed class JobsConfig :  Bright.Config.BeanBase 
{
    /// <summary>
    /// Reads JOBSID as an int, then JOBSNAME and JOBFLG as strings. The order must match the
    /// buffer's layout, since each read starts where the previous one stopped.
    /// </summary>
    public JobsConfig(Bright.Serialization.ByteBuf _buf) 
    {
        JOBSID = _buf.ReadInt();
        JOBSNAME = _buf.ReadString();
        JOBFLG = _buf.ReadString();
    }

    public static JobsConfig DeserializeJobsConfig(Bright.Serialization.ByteBuf _buf)
    {
        return new JobsConfig(_buf);
    }

    public int JOBSID { get; private set; }
    public string JOBSNAME { get; private set; }
    public string JOBFLG { get; private set; }

    public const int __ID__ = -165383297;
    public override int GetTypeId() => __ID__;

    /// <summary>
    /// Empty, as is TranslateText, so calling either one leaves the row as it was read.
    /// </summary>
    public void Resolve(Dictionary<string, object> _tables)
    {
    }

    public void TranslateText(Func<string, string, string> translator)
    {
    }

    /// <summary>
    /// JOBSID 3, JOBSNAME "a" and JOBFLG "b" print as { JOBSID:3,JOBSNAME:a,JOBFLG:b,}.
    /// </summary>
    public override string ToString()
    {
        return "{ "
        + "JOBSID:" + JOBSID + ","
        + "JOBSNAME:" + JOBSNAME + ","
        + "JOBFLG:" + JOBFLG + ","
        + "}";
    }
}

}
