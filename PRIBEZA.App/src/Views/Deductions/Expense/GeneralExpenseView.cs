/*
 * Builds the add-or-edit form for one expense and binds each field to a GeneralExpenseViewModel
 * made from the given list item. Tapping the category or photo label runs the view model's
 * commands, and the toolbar's Save runs SaveCommand. Going back runs CancelCommand, so the view
 * model decides what happens to the record in each case.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Expense;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Expense
{
    /// <summary>
    /// The expense form: date, category, description, cost, claim, GST and receipt photo.
    /// </summary>
    public class GeneralExpenseView : BaseContentPage<GeneralExpenseViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Expense";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GeneralExpenseView(GeneralExpenseListItemModel model)
        {
            // A model whose GeneralExpenseID has a value opens as "Edit expense"; a null ID means
            // a new record and "Add expense".
            Title = model.GeneralExpenseID.HasValue ? "Edit expense" : "Add expense";
            BindingContext = ViewModel = new GeneralExpenseViewModel(AnalyticsContext, model);
            AddToolbarItem(ToolbarItemType.Save, ViewModel.SaveCommand, null, false);

            var category = DeductionViews.BoundLabel(nameof(GeneralExpenseViewModel.CategoryText));
            // The label itself is the tap target for choosing a category, so it needs no separate
            // button.
            category.GestureRecognizers.Add(new TapGestureRecognizer { Command = ViewModel.SelectCategoryCommand });
            var photo = DeductionViews.BoundLabel(nameof(GeneralExpenseViewModel.PhotoText));
            photo.GestureRecognizers.Add(new TapGestureRecognizer { Command = ViewModel.PhotoCommand });
            var gstAmount = DeductionViews.EntryField("GST amount", nameof(GeneralExpenseViewModel.GstAmount), Keyboard.Numeric);
            // The GST amount field shows only while the GST included switch is on.
            gstAmount.SetBinding(IsVisibleProperty, nameof(GeneralExpenseViewModel.GstIncluded));
            var delete = DeductionViews.CommandButton("Delete expense", nameof(GeneralExpenseViewModel.DeleteCommand));
            // This is set once here, not bound: the button shows or hides by IsExistingExpense as
            // read when the page is built.
            delete.IsVisible = ViewModel.IsExistingExpense;

            Content = DeductionViews.FormContent(
                DeductionViews.DateField("Date", nameof(GeneralExpenseViewModel.Date)),
                new Label { Text = "Category" },
                category,
                DeductionViews.EntryField("Description", nameof(GeneralExpenseViewModel.Description)),
                DeductionViews.EntryField("Cost", nameof(GeneralExpenseViewModel.Cost), Keyboard.Numeric),
                DeductionViews.EntryField("Claim amount", nameof(GeneralExpenseViewModel.ClaimAmount), Keyboard.Numeric),
                DeductionViews.SwitchRow("GST included", nameof(GeneralExpenseViewModel.GstIncluded)),
                gstAmount,
                photo,
                delete);
        }

        /// <summary>
        /// Back leaves the form without saving.
        /// </summary>
        public override Task OnBack()
        {
            // The command gets no parameter, and the completed task is returned at once rather
            // than waiting for anything the command starts.
            ViewModel.CancelCommand.Execute(null);
            return Task.CompletedTask;
        }
    }
}
