/*
 * Defines deserialization result codes and an interface that exposes an integer type id.
 */
namespace Bright.Serialization
{
    public enum EDeserializeError
    {
        OK = 0,
        NOT_ENOUGH = 1,
        EXCEED_SIZE = 2,
    }

    public interface ITypeId
    {
        int GetTypeId();
    }
}
