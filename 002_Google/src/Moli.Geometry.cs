namespace Moli.Geometry
{
}
