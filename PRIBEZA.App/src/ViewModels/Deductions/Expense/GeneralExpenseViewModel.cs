/*
 * Backs the expense form: the constructor loads the expense named by the list item's
 * GeneralExpenseID, or builds a new one, and copies its values into validatable fields, with
 * amounts held as text. The category lives in SelectionModel, which is handed to the type picker
 * page and read back at Save. A GeneralExpenseTypeUpdatedMessage carrying that same model
 * refreshes CategoryText. Save runs the rules, writes the fields back onto the same model, stores
 * it through GeneralExpenseManager and closes the form, and Close drops the message subscription
 * taken in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FluentValidation;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Validations;
using PRIBEZA.App.Validations.Deductions;
using PRIBEZA.App.Views.Deductions.Expense;
using TinyMessenger;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Expense
{
    /// <summary>
    /// The expense form: adds, edits and deletes one expense, with its category from the type
    /// pickers and a receipt photo. An expense may be saved incomplete; the rules only stop values
    /// that cannot be stored.
    /// </summary>
    public class GeneralExpenseViewModel : BaseRecordFormViewModel<GeneralExpenseViewModel>
    {
        private readonly GeneralExpenseModel _expense;
        private readonly TinyMessageSubscriptionToken _typeUpdatedToken;
        private bool _gstIncluded;

        public GeneralExpenseViewModel(Func<AnalyticsContext> analyticsContext, GeneralExpenseListItemModel listItemModel) : base(analyticsContext)
        {
            // Copied from the list item, which is how the opening page hands its callback to the
            // form.
            DataChangedCompletionHandler = listItemModel.DataChangedCompletionHandler;
            // With an ID the stored expense is loaded and edited in place. Without one, a new
            // model is built with today's date, the time dropped by .Date, and with the client
            // type the list was opened for, which ExpenseClientType falls back on.
            _expense = listItemModel.GeneralExpenseID.HasValue
                ? GeneralExpenseManager.Instance.GetExpense(listItemModel.GeneralExpenseID.Value)
                : new GeneralExpenseModel { Date = DateUtilities.DateTime.Now.Date, ClientType = listItemModel.ClientType };

            Date = new ValidatableObject<GeneralExpenseViewModel, DateTime>(this, nameof(Date), _expense.Date);
            Description = new ValidatableObject<GeneralExpenseViewModel, string>(this, nameof(Description), _expense.Description);
            // Amounts become text with two decimals, so 12.5 shows as 12.50; a null amount stays
            // null and the field starts empty, which the rules accept.
            Cost = new ValidatableObject<GeneralExpenseViewModel, string>(this, nameof(Cost), _expense.Cost?.ToString("0.00"));
            ClaimAmount = new ValidatableObject<GeneralExpenseViewModel, string>(this, nameof(ClaimAmount), _expense.ClaimAmount?.ToString("0.00"));
            GstAmount = new ValidatableObject<GeneralExpenseViewModel, string>(this, nameof(GstAmount), _expense.GstAmount?.ToString("0.00"));
            _gstIncluded = _expense.GstIncluded;
            PhotoPath = _expense.PhotoPath;

            // A sole trader expense only offers sole trader categories, and every other form
            // offers employee and general ones; ExpenseClientType later picks between these by the
            // chosen category.
            SelectionModel = new GeneralExpenseTypeSelectionModel
            {
                Date = _expense.Date,
                ClientTypes = _expense.ClientType == ClientType.SoleTrader
                    ? new List<ClientType> { ClientType.SoleTrader }
                    : new List<ClientType> { ClientType.Employee, ClientType.General },
                DrillDown = true,
                DeductionType = _expense.Type,
                DeductionSubType = _expense.SubType
            };

            // The token is kept so that Close can unsubscribe; without that, the handler would
            // stay registered after the form has gone.
            _typeUpdatedToken = ServiceUtilities.Messenger.Subscribe<GeneralExpenseTypeUpdatedMessage>(message =>
            {
                // Only messages carrying this form's own selection model refresh the label, so
                // pickers opened from other expense forms leave this one alone.
                if (message.Model == SelectionModel)
                {
                    TriggerPropertyChanged(nameof(CategoryText));
                }
            });

            // The date is checked against the client type of the chosen category, so changing the
            // category can change whether the same date passes.
            RuleFor(x => x.Date).MustBeValidDateForClientType(x => x.ExpenseClientType)
                .WithMessage("Expenses can't be recorded for that financial year.");
            RuleFor(x => x.Date).MustBeNotInFutureFinancialYear()
                .WithMessage("The date can't be in a future financial year.");
            RuleFor(x => x.Date).MustBeNotInUploadedFinancialYear()
                .WithMessage("That financial year has been uploaded, so it can't be changed.");
            RuleFor(x => x.Description).MustBeEqualToOrShorterThan(200)
                .WithMessage("The description can be at most 200 characters.");
            // A blank cost skips the number check, which is what lets an incomplete expense be
            // saved; a filled-in cost must parse as a decimal.
            RuleFor(x => x.Cost).MustBeDecimalNumber()
                .When(x => !string.IsNullOrWhiteSpace(x.Cost.Value))
                .WithMessage("Enter the cost as an amount, for example 12.50.");
            RuleFor(x => x.Cost).MustBeLessThanOrEqualToDecimalValue(GeneralExpenseManager.ClaimedMaxAmount)
                .WithMessage("The cost is over the largest amount allowed.");
            RuleFor(x => x.ClaimAmount).MustBeValidClaimAmount()
                .When(x => !string.IsNullOrWhiteSpace(x.ClaimAmount.Value))
                .WithMessage("Enter the claim as an amount, for example 12.50.");
            // Claim and GST are held to the cost only when the cost is a non-blank number. For
            // example, cost 10.00 with claim 12 fails, while a blank cost lets any numeric claim
            // through.
            RuleFor(x => x.ClaimAmount).MustBeLessThanOrEqualToDecimalValue(x => x.Cost.Value.StringToDecimal())
                .When(x => x.Cost.Value.IsStringDecimalNumber() && !string.IsNullOrWhiteSpace(x.Cost.Value))
                .WithMessage("The claim can't be more than the cost.");
            RuleFor(x => x.GstAmount).MustBeDecimalNumber()
                .When(x => !string.IsNullOrWhiteSpace(x.GstAmount.Value))
                .WithMessage("Enter the GST as an amount, for example 1.25.");
            RuleFor(x => x.GstAmount).MustBeLessThanOrEqualToDecimalValue(x => x.Cost.Value.StringToDecimal())
                .When(x => x.Cost.Value.IsStringDecimalNumber() && !string.IsNullOrWhiteSpace(x.Cost.Value))
                .WithMessage("The GST can't be more than the cost.");
        }

        #region Properties

        public ValidatableObject<GeneralExpenseViewModel, DateTime> Date { get; }

        public ValidatableObject<GeneralExpenseViewModel, string> Description { get; }

        public ValidatableObject<GeneralExpenseViewModel, string> Cost { get; }

        public ValidatableObject<GeneralExpenseViewModel, string> ClaimAmount { get; }

        public ValidatableObject<GeneralExpenseViewModel, string> GstAmount { get; }

        /// <summary>
        /// The category being chosen, shared with the type pickers.
        /// </summary>
        public GeneralExpenseTypeSelectionModel SelectionModel { get; }

        public bool IsExistingExpense => _expense.PK != Guid.Empty;

        public bool GstIncluded
        {
            get => _gstIncluded;
            set => SetProperty(ref _gstIncluded, value);
        }

        /// <summary>
        /// The type, and the sub-type when there is one, as shown on the form.
        /// </summary>
        public string CategoryText
        {
            get
            {
                if (SelectionModel.DeductionType == DeductionType.Default)
                {
                    return "Choose a category";
                }

                // Descriptions are looked up for the form's date, so the text can depend on it; a
                // sub-type is appended after a dash, giving "Type - Sub-type".
                var text = DeductionTypeManager.MapTypeToDescriptionString(SelectionModel.DeductionType, Date.Value);
                if (SelectionModel.DeductionSubType != DeductionSubType.Default)
                {
                    text += $" - {DeductionTypeManager.MapTypeToDescriptionString(SelectionModel.DeductionSubType, Date.Value)}";
                }

                return text;
            }
        }

        /// <summary>
        /// The client type the chosen category belongs to; with no category it is the one the form
        /// was opened for.
        /// </summary>
        public ClientType ExpenseClientType =>
            SelectionModel.ClientTypes.FirstOrDefault(x => DeductionTypeManager.HasMatchingClientType(SelectionModel.DeductionType, new List<ClientType> { x }))
                is var clientType && clientType != ClientType.All
                ? clientType
                : _expense.ClientType;

        #endregion

        #region Commands

        public ICommand SelectCategoryCommand => new Command(async () =>
        {
            // The picker gets the form's current date, which may have been edited since the form
            // opened, before it is shown.
            SelectionModel.Date = Date.Value;
            await AppNavigation.PushPage(new GeneralExpenseTypeSelectionView(SelectionModel));
        });

        public ICommand SaveCommand => new Command(async () => await Save());

        /// <summary>
        /// The word "expense" and the deletion of this form's model are handed to the base form's
        /// Delete.
        /// </summary>
        public ICommand DeleteCommand => new Command(async () => await Delete("expense", () => GeneralExpenseManager.Instance.DeleteExpense(_expense)));

        #endregion

        #region Methods

        /// <summary>
        /// Validates the form and, when every field holds a storable value, saves the expense.
        /// </summary>
        public async Task<bool> Save()
        {
            // A failed validation returns false before anything is written, so the model keeps its
            // earlier values.
            if (!await ValidateAllValidatableObjects("Unable to save, error is detected."))
            {
                return false;
            }

            _expense.Date = Date.Value;
            // Type, sub-type and client type come from the category choice. The client type goes
            // through ExpenseClientType, so a category matching only General is stored as General
            // even on a form opened for employees.
            _expense.Type = SelectionModel.DeductionType;
            _expense.SubType = SelectionModel.DeductionSubType;
            _expense.ClientType = ExpenseClientType;
            _expense.Description = Description.Value?.Trim();
            _expense.Cost = ToAmount(Cost.Value);
            _expense.ClaimAmount = ToAmount(ClaimAmount.Value);
            _expense.GstIncluded = GstIncluded;
            // Turning GST off clears any GST typed earlier instead of storing it.
            _expense.GstAmount = GstIncluded ? ToAmount(GstAmount.Value) : null;
            _expense.PhotoPath = PhotoPath;

            // The expense is stored before closing, and Close(true) tells the base form the data
            // changed.
            GeneralExpenseManager.Instance.SaveExpense(_expense);
            await Close(true);
            return true;
        }

        protected override Task Close(bool changed)
        {
            // Dropping the category subscription here ties its lifetime to the form's.
            ServiceUtilities.Messenger.Unsubscribe<GeneralExpenseTypeUpdatedMessage>(_typeUpdatedToken);
            return base.Close(changed);
        }

        #endregion
    }
}
