// Config enum written for the config runtime replacement from what its callers read.
namespace cfg
{
public enum SKILLFUNC_CONFIG
{
}

}
