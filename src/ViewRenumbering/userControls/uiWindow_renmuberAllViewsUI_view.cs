/*
 * Opens a window for renumbering the views on one sheet, building its view model from the title
 * and sheet before the XAML content loads.
 */
using System.Windows;
using Autodesk.Revit.DB;

namespace ViewRenumbering.userControls
{
    /// <summary>
    /// Interaction logic for uiWindow_renmuberAllViewsUI_view.xaml
    /// </summary>
    public partial class uiWindow_renmuberAllViewsUI_view : Window
    {
        public uiWindow_renmuberAllViewsUI_view(string title , ViewSheet sheetWithViewsToRenumber)
        {
            DataContext = new uiWindow_renmuberAllViewsUI_viewModel(title,sheetWithViewsToRenumber);

            InitializeComponent();
        }
    }
}
