/*
 * Builds the add-or-edit form for one income record, binding each field to a
 * GeneralIncomeViewModel made from the given list item. Save, photo, delete and back all run the
 * view model's commands, so the page itself holds no record state.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Income;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Income
{
    /// <summary>
    /// The income form: date, amount, GST, description, payment method and receipt photo.
    /// </summary>
    public class GeneralIncomeView : BaseContentPage<GeneralIncomeViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Income";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GeneralIncomeView(GeneralIncomeListItemModel model)
        {
            // A GeneralIncomeID with a value means an existing record and "Edit income"; null
            // means "Add income".
            Title = model.GeneralIncomeID.HasValue ? "Edit income" : "Add income";
            BindingContext = ViewModel = new GeneralIncomeViewModel(AnalyticsContext, model);
            AddToolbarItem(ToolbarItemType.Save, ViewModel.SaveCommand, null, false);

            var paymentMethod = new Picker { Title = "Payment method", ItemsSource = ViewModel.PaymentMethods };
            // The selected index, a position in PaymentMethods, is bound to PaymentMethodIndex, so
            // choosing a method goes back to the view model.
            paymentMethod.SetBinding(Picker.SelectedIndexProperty, nameof(GeneralIncomeViewModel.PaymentMethodIndex));
            var photo = DeductionViews.BoundLabel(nameof(GeneralIncomeViewModel.PhotoText));
            photo.GestureRecognizers.Add(new TapGestureRecognizer { Command = ViewModel.PhotoCommand });
            var gstAmount = DeductionViews.EntryField("GST amount", nameof(GeneralIncomeViewModel.GstAmount), Keyboard.Numeric);
            // The GST amount field shows only while GstIncluded is on.
            gstAmount.SetBinding(IsVisibleProperty, nameof(GeneralIncomeViewModel.GstIncluded));
            var delete = DeductionViews.CommandButton("Delete income", nameof(GeneralIncomeViewModel.DeleteCommand));
            // This is read once when the page is built, not bound, so the delete button shows only
            // for an income that already existed then.
            delete.IsVisible = ViewModel.IsExistingIncome;

            Content = DeductionViews.FormContent(
                DeductionViews.DateField("Date", nameof(GeneralIncomeViewModel.TransactionDate)),
                DeductionViews.EntryField("Amount", nameof(GeneralIncomeViewModel.Amount), Keyboard.Numeric),
                DeductionViews.SwitchRow("GST included", nameof(GeneralIncomeViewModel.GstIncluded)),
                gstAmount,
                DeductionViews.EntryField("Description", nameof(GeneralIncomeViewModel.Description)),
                paymentMethod,
                photo,
                delete);
        }

        /// <summary>
        /// Back leaves the form without saving.
        /// </summary>
        public override Task OnBack()
        {
            // No parameter is passed, and back completes at once without waiting on the command.
            ViewModel.CancelCommand.Execute(null);
            return Task.CompletedTask;
        }
    }
}
