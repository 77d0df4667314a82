/*
 * Outcomes of checking a sheet selection; every member except none carries a Description text,
 * which code can read back through reflection.
 */
using System.ComponentModel;

namespace ViewRenumbering.revitCommands
{
    public enum renumberDetailViewsUserSelectionError
    {
        /// <summary>
        /// Default value zero, and the only member without a Description attribute.
        /// </summary>
        none,
        [Description("Active View is not a Sheet")]
        activeViewIsNotASheet,
        [Description("No Sheets Selected")]
        noSheetsSelected,
        [Description("Multiple Sheets Selected")]
        multipleSheetsSelected,
        [Description("Sheet does not contain any Views")]
        sheetContainsNoViews,
        [Description("Sheet contain no Views that can be renumbered")]
        sheetContainsNoValidViews,
        [Description("Unknown Sheet Selection Error")]
        unknownError
    }
}
