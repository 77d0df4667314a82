/*
 * Holds the title and text lines for the about window; Fody's PropertyChanged weaving makes the
 * properties raise change notifications, so setting DialogResult from buttonCommand reaches
 * bindings.
 */
using System.Collections.Generic;
using System.Windows.Input;
using PropertyChanged;

namespace ViewRenumbering.userControls
{
    [AddINotifyPropertyChangedInterface]
    public class uiWindow_about_viewModel
    {
        public string title { get; set; }
        public List<string> contents { get; internal set; }
        public bool? DialogResult { get; set; }

        public ICommand buttonCommand { get; set; }

        public uiWindow_about_viewModel(string title, List<string> contents)
        {
            this.title = title;
            this.contents = contents;

            // The command parameter is ignored; pressing always records true.
            buttonCommand = new relayCommand(x => closeWindow(true));
        }

        private void closeWindow(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }
    }
}
