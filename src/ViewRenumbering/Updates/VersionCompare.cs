/*
 * Three-way version comparison result with explicit values: newer 0, same 1, older 2.
 */
namespace ViewRenumbering.Updates
{
    public enum VersionCompare
    {
        newer = 0,
        same = 1,
        older = 2
    }
}
