/*
 * Outcomes of checking a single-view selection; none comes first, so it is the enum's default
 * value, zero.
 */
namespace ViewRenumbering.revitCommands
{
    public enum renumberDetailViewUserSelectionError
    {
        none,
        nothingSelected,
        multipleElementsSelected,
        incorrectElementTypeSelected,
        selectedViewNotPlacedOnSheet,
        selectedViewTypeNotSupported
    }
}
