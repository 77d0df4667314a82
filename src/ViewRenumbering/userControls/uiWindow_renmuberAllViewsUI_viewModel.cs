/*
 * Backs the renumber-all dialog: it shows the sheet's title, a starting detail number and a choice
 * between two view ordering methods named in StaticRefs. The starting number's setter keeps only
 * values that evolve.doesStringHaveAnyAlphanumChars accepts; a rejected value shows a message box
 * and leaves the previous number in place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Autodesk.Revit.DB;
using evleVex;
using PropertyChanged;

namespace ViewRenumbering.userControls
{
    [AddINotifyPropertyChangedInterface]
    public class uiWindow_renmuberAllViewsUI_viewModel
    {
        private string newDetailNumber;

        public string title { get; internal set; }
        public string sheetName { get; internal set; }

        public string NewStartingDetailNumber
        {
            get => newDetailNumber;
            set
            {
                // Re-entering the same text returns early, so it is neither checked nor reported
                // again.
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
        public List<string> Options { get; internal set; } = new List<string> { StaticRefs.ViewOrderingMethod_alphaNum, StaticRefs.ViewOrderingMethod_custom };
        /// <summary>
        /// Left null until the user picks an option; the constructor sets no default.
        /// </summary>
        public string SelectedOption { get; set; }

        public uiWindow_renmuberAllViewsUI_viewModel(string title, ViewSheet sheetWithViewsToRenumber)
        {
            this.title = title;
            sheetName = sheetWithViewsToRenumber.Title;
            // Seeded through the property rather than the field, so the default "1" passes the
            // same check as typed input.
            NewStartingDetailNumber = "1";

            buttonCommand = new relayCommand(x => closeWindow(true));
        }

        private void closeWindow(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }
    }
}
