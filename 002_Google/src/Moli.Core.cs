namespace Moli.Core
{
}
