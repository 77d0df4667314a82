/*
 * Shows the update prompt with a title and text lines, substituting one placeholder line for null
 * contents, and sets its view model before building the XAML content.
 */
using System.Collections.Generic;
using System.Windows;

namespace ViewRenumbering.userControls
{
    /// <summary>
    /// Interaction logic for uiWindow_update_view.xaml
    /// </summary>
    public partial class uiWindow_update_view : Window
    {
        public uiWindow_update_view(string title = "title", List<string> contents = null)
        {
            if (contents == null)
                contents = new List<string> { "Add Content Here!" };
            DataContext = new uiWindow_update_viewModel(title, contents);

            InitializeComponent();
        }
    }
}
