// Config enum written for the config runtime replacement from what its callers read.
namespace cfg
{
public enum SKILLACTION_CONFIG
{
    SHADOW = 1,
    STEAL = 2,
    SUMMON = 3,
}

}
