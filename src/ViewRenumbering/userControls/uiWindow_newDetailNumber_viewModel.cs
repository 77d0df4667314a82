/*
 * Backs the detail-number dialog: the constructor reads the view's name and current detail number
 * from its Revit parameters and seeds the editable number with the current value. The
 * NewDetailNumber setter filters edits, storing a value only when
 * evolve.doesStringHaveAnyAlphanumChars accepts it and otherwise showing a message and keeping the
 * previous value.
 */
using System;
using System.Windows.Input;
using evleVex;
using Autodesk.Revit.DB;
using PropertyChanged;

namespace ViewRenumbering.userControls
{
    [AddINotifyPropertyChangedInterface]
    public class uiWindow_newDetailNumber_viewModel
    {
        private string newDetailNumber;

        public string title { get; internal set; }
        public string viewName { get; internal set; }
        public string oldDetailNumber { get; internal set; }

        public string NewDetailNumber
        {
            get => newDetailNumber;
            set
            {
                // Identical text returns early. Because the field starts null, assigning a null
                // detail number during construction returns here, with no check and no message.
                if (string.Equals(newDetailNumber, value, StringComparison.Ordinal)) return;

                if (evolve.doesStringHaveAnyAlphanumChars(value))
                {
                    newDetailNumber = value;
                }
                else
                {
                    var title = "RalveZo - Re-Number Views:  Invalid Input";
                    var message = "The Detail Number: " + value + " is invalid." +
                        evolve.doubleLineBreak() + "The new Detail Number must containg at least one letter or number";

                    evolve.showMessage(title, message);
                }
            }
        }
        public bool? DialogResult { get; internal set; }

        public ICommand buttonCommand { get; internal set; }


        public uiWindow_newDetailNumber_viewModel(string title, View viewToChangeDetailNumberOf)
        {
            this.title = title;
            viewName = viewToChangeDetailNumberOf.get_Parameter(BuiltInParameter.VIEW_NAME).AsString();
            oldDetailNumber = viewToChangeDetailNumberOf.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            NewDetailNumber = oldDetailNumber;

            // Pressing the button always records true; the command parameter is unused.
            buttonCommand = new relayCommand(x => closeWindow(true));
        }

        private void closeWindow(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }
    }
}
