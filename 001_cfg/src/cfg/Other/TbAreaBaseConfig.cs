/*
 * Wraps the single AreaBaseConfig row of a one-row table and exposes its fields as read-through
 * properties. Construction and both passes deal with exactly one row, so there is no lookup by
 * key.
 */
namespace cfg.Other
{
/// <summary>
/// 地图系统基础表
/// </summary>
public class TbAreaBaseConfig
{
    private readonly AreaBaseConfig _data;

    public TbAreaBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        // Throws SerializationException unless the stored count is exactly 1.
        if (_buf.ReadSize() != 1)
            throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = AreaBaseConfig.DeserializeAreaBaseConfig(_buf);
    }

    public int OpenLevel => _data.OpenLevel;
    public string OpenLevelTip => _data.OpenLevelTip;
    public System.Collections.Generic.Dictionary<int, int> JobMax => _data.JobMax;
    public int WorkTimeMax => _data.WorkTimeMax;
    public System.Collections.Generic.Dictionary<int, double> TakeMoney => _data.TakeMoney;
    public System.Collections.Generic.List<int> Skills => _data.Skills;
    public int Hour1sec => _data.Hour1sec;

    /// <summary>
    /// Resolve and TranslateText forward to the single row, because there is no list to walk.
    /// </summary>
    public void Resolve(System.Collections.Generic.Dictionary<string, object> _tables)
    {
        _data.Resolve(_tables);
    }

    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}
}
