// Config runtime replacement (not the original library): the base class of every config row.
namespace Bright.Config
{
    public abstract class BeanBase
    {
        public abstract int GetTypeId();
    }
}
