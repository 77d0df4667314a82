using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ViewRenumbering.userControls;
using Xunit;

namespace ViewRenumbering.Tests
{
    /// <summary>
    /// The renumbering behind the two windows, called as the commands call it.
    /// </summary>
    public class RenumberingTests
    {
        private static string DetailNumber(View view) => view.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();

        [Fact]
        public void NewDetailNumberViewModel_RefusesTextWithNoLetterOrDigit_AndKeepsTheLastGoodNumber()
        {
            StartedAddIn addIn = new StartedAddIn();
            var viewModel = new uiWindow_newDetailNumber_viewModel("title", addIn.Get<View>(1102849));
            Assert.Equal("Level 3 green plan view", viewModel.viewName);
            Assert.Equal("1", viewModel.NewDetailNumber);

            viewModel.NewDetailNumber = "A-3";
            string output = Output.Of(() => viewModel.NewDetailNumber = "-+");

            Assert.Contains("Invalid Input", output);
            Assert.Equal("A-3", viewModel.NewDetailNumber);
            viewModel.buttonCommand.Execute(null);
            Assert.True(viewModel.DialogResult);
        }

        [Fact]
        public void UpdateDetailNumberRecursive_PushesTheViewsThatHoldTheNumberAlongTheSheet()
        {
            StartedAddIn addIn = new StartedAddIn();
            View moved = addIn.Get<View>(1103111);
            ViewSheet sheet = addIn.Get<ViewSheet>(1102955);

            // As updateDetailNumber does: free the view's own number, then set the new one.
            Assert.Throws<InvalidOperationException>(() => StaticRefs.updateDetailNumberRecursive(addIn.Doc, moved, sheet, "6"));
            using (Transaction t = new Transaction(addIn.Doc))
            {
                t.Start("Change Detail Number(s)");
                moved.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).Set("asdlfkujh48h");
                StaticRefs.updateDetailNumberRecursive(addIn.Doc, moved, sheet, "6");
                t.Commit();
            }

            Assert.Equal(new[] { "5", "7", "8", "9", "6" }, new[] { 1103075, 1103084, 1103093, 1103102, 1103111 }.Select(id => DetailNumber(addIn.Get<View>(id))));
        }

        [Fact]
        public void UpdateAllDetailNumbersIncrimentally_NumbersTheViewsFromTheStart_EvenOverNumbersTheyHold()
        {
            StartedAddIn addIn = new StartedAddIn();
            List<View> views = new[] { 1102849, 1102860, 1102865 }.Select(id => addIn.Get<View>(id)).ToList();

            // "2" is held by the last view until the first pass moves every view out of the way.
            StaticRefs.updateAllDetailNumbersIncrimentally(addIn.Doc, views, "2");

            Assert.Equal(new[] { "2", "3", "4" }, views.Select(DetailNumber));
            Assert.False(addIn.Doc.IsModifiable);

            // "4" is held by a view left out of the list: the set is refused, and every transaction
            // is closed with the numbers as they were.
            Assert.Throws<ArgumentException>(() => StaticRefs.updateAllDetailNumbersIncrimentally(addIn.Doc, views.Take(2).ToList(), "4"));
            Assert.False(addIn.Doc.IsModifiable);
            Assert.Equal(new[] { "2", "3", "4" }, views.Select(DetailNumber));
        }

        [Fact]
        public void UseCurrentOrder_OrdersTheSheetsViewsByTheirDetailNumbersNaturally()
        {
            StartedAddIn addIn = new StartedAddIn();
            ViewSheet sheet = addIn.Get<ViewSheet>(1102932);
            var viewModel = new uiWindow_renmuberAllViewsUI_viewModel("title", sheet);
            Assert.Equal(StaticRefs.ViewOrderingMethod_alphaNum, viewModel.Options[0]);

            // As updateAllDetailNumbers orders them for "Use Current Order".
            List<View> ordered = evleVex.evolve.getAllViewsOnSheet(addIn.Doc, sheet)
                .Where(v => !StaticRefs.invalidViewTypes.Contains(v.ViewType))
                .OrderBy(v => v.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString(), new evleVex.AlphanumComparator.AlphanumComparator())
                .ToList();

            Assert.Equal(new[] { "1", "2", "10" }, ordered.Select(DetailNumber));
        }
    }
}
