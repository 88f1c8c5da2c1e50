// Namespace named by the using directive of DelegateFactory.cs; nothing in it is used.
namespace Elravex
{
}
