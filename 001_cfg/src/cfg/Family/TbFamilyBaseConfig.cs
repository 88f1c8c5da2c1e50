// Config table written for the config runtime replacement from what its callers read.
namespace cfg.Family
{

public class TbFamilyBaseConfig
{
    private readonly FamilyBaseConfig _data;

    public TbFamilyBaseConfig(Bright.Serialization.ByteBuf _buf)
    {
        if(_buf.ReadSize() != 1) throw new Bright.Serialization.SerializationException("table mode=one, but size != 1");
        _data = FamilyBaseConfig.DeserializeFamilyBaseConfig(_buf);
    }


    public void TranslateText(System.Func<string, string, string> translator)
    {
        _data.TranslateText(translator);
    }
}

}
