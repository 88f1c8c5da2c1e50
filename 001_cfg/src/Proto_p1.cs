// Namespace named by a `using Proto_p1;` (CrystalPanel.cs); none of its types is used.
namespace Proto_p1
{
}
