/*
 * Opens a window for changing one Revit view's detail number, building its view model from the
 * title and view before the XAML content loads.
 */
using System.Windows;
using Autodesk.Revit.DB;

namespace ViewRenumbering.userControls
{
    /// <summary>
    /// Interaction logic for uiWindow_newDetailNumber_view.xaml
    /// </summary>
    public partial class uiWindow_newDetailNumber_view : Window
    {
        public uiWindow_newDetailNumber_view(string title , View viewToChangeDetailNumberOf)
        {
            DataContext = new uiWindow_newDetailNumber_viewModel(title, viewToChangeDetailNumberOf);

            InitializeComponent();
        }
    }
}
