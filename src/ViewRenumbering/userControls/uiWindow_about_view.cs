/*
 * Shows a titled window of text lines, substituting one placeholder line when contents is null,
 * and sets its view model as DataContext before building the XAML content.
 */
using System.Collections.Generic;
using System.Windows;

namespace ViewRenumbering.userControls
{
    /// <summary>
    /// Interaction logic for uiWindow_about_view.xaml
    /// </summary>
    public partial class uiWindow_about_view : Window
    {
        public uiWindow_about_view(string title = "title", List<string> contents = null)
        {
            if (contents == null)
                contents = new List<string> { "Add Content Here!" };
            DataContext = new uiWindow_about_viewModel(title, contents);

            InitializeComponent();
        }
    }
}
