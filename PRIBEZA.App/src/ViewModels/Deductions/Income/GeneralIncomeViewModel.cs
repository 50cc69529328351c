/*
 * Backs the income form for sole trader income. The constructor loads the income named by
 * GeneralIncomeID or builds a new one dated today, copies its values into validatable fields with
 * amounts as text, and maps the stored payment method to a picker index. The rules check the date
 * for the sole trader client type and check the amounts as numbers. Save runs them, writes the
 * fields back onto the same model, stores it through GeneralIncomeManager and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FluentValidation;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Validations;
using PRIBEZA.App.Validations.Deductions;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Income
{
    /// <summary>
    /// The income form: adds, edits and deletes one business income, with its payment method and
    /// a receipt photo. Income may be saved incomplete; the rules only stop values that cannot be
    /// stored.
    /// </summary>
    public class GeneralIncomeViewModel : BaseRecordFormViewModel<GeneralIncomeViewModel>
    {
        private readonly GeneralIncomeModel _income;
        private bool _gstIncluded;
        private int _paymentMethodIndex;

        public GeneralIncomeViewModel(Func<AnalyticsContext> analyticsContext, GeneralIncomeListItemModel listItemModel) : base(analyticsContext)
        {
            DataChangedCompletionHandler = listItemModel.DataChangedCompletionHandler;
            // Without an ID a new model dated today, with the time dropped, is built; with one,
            // the stored income is edited in place.
            _income = listItemModel.GeneralIncomeID.HasValue
                ? GeneralIncomeManager.Instance.GetIncome(listItemModel.GeneralIncomeID.Value)
                : new GeneralIncomeModel { TransactionDate = DateUtilities.DateTime.Now.Date };

            TransactionDate = new ValidatableObject<GeneralIncomeViewModel, DateTime>(this, nameof(TransactionDate), _income.TransactionDate);
            // Amounts show with two decimals, so 120 shows as 120.00; a null amount leaves the
            // field empty.
            Amount = new ValidatableObject<GeneralIncomeViewModel, string>(this, nameof(Amount), _income.Amount?.ToString("0.00"));
            GstAmount = new ValidatableObject<GeneralIncomeViewModel, string>(this, nameof(GstAmount), _income.GstAmount?.ToString("0.00"));
            Description = new ValidatableObject<GeneralIncomeViewModel, string>(this, nameof(Description), _income.Description);
            _gstIncluded = _income.GstIncluded;
            PhotoPath = _income.PhotoPath;
            // The stored int is cast to PaymentMethod and looked up in the offered list; a value
            // not in that list gives -1, so nothing is selected.
            _paymentMethodIndex = Array.IndexOf(PaymentMethodManager.IncomePaymentMethods, (PaymentMethod)_income.PaymentMethod);

            // The date is always checked as sole trader income, whatever else is on the form.
            RuleFor(x => x.TransactionDate).MustBeValidDateForClientType(x => ClientType.SoleTrader)
                .WithMessage("Income can't be recorded for that financial year.");
            RuleFor(x => x.TransactionDate).MustBeNotInFutureFinancialYear()
                .WithMessage("The date can't be in a future financial year.");
            RuleFor(x => x.TransactionDate).MustBeNotInUploadedFinancialYear()
                .WithMessage("That financial year has been uploaded, so it can't be changed.");
            // A blank amount skips the number check, so income can be saved without an amount.
            RuleFor(x => x.Amount).MustBeDecimalNumber()
                .When(x => !string.IsNullOrWhiteSpace(x.Amount.Value))
                .WithMessage("Enter the amount, for example 120.00.");
            RuleFor(x => x.Amount).MustBeLessThanOrEqualToDecimalValue(GeneralExpenseManager.ClaimedMaxAmount)
                .WithMessage("The amount is over the largest amount allowed.");
            RuleFor(x => x.GstAmount).MustBeDecimalNumber()
                .When(x => !string.IsNullOrWhiteSpace(x.GstAmount.Value))
                .WithMessage("Enter the GST as an amount, for example 12.00.");
            // GST is held to the amount whenever the amount parses; for example, amount 100.00
            // with GST 120 fails.
            RuleFor(x => x.GstAmount).MustBeLessThanOrEqualToDecimalValue(x => x.Amount.Value.StringToDecimal())
                .When(x => x.Amount.Value.IsStringDecimalNumber())
                .WithMessage("The GST can't be more than the amount.");
            RuleFor(x => x.Description).MustBeEqualToOrShorterThan(200)
                .WithMessage("The description can be at most 200 characters.");
        }

        #region Properties

        public ValidatableObject<GeneralIncomeViewModel, DateTime> TransactionDate { get; }

        public ValidatableObject<GeneralIncomeViewModel, string> Amount { get; }

        public ValidatableObject<GeneralIncomeViewModel, string> GstAmount { get; }

        public ValidatableObject<GeneralIncomeViewModel, string> Description { get; }

        public bool IsExistingIncome => _income.PK != Guid.Empty;

        public bool GstIncluded
        {
            get => _gstIncluded;
            set => SetProperty(ref _gstIncluded, value);
        }

        /// <summary>
        /// The payment methods offered, as shown.
        /// </summary>
        public List<string> PaymentMethods => PaymentMethodManager.IncomePaymentMethods
            .Select(x => x.MapPaymentMethodToDescriptionString(TransactionDate.Value))
            .ToList();

        /// <summary>
        /// The chosen payment method's place in PaymentMethods; -1 for none.
        /// </summary>
        public int PaymentMethodIndex
        {
            get => _paymentMethodIndex;
            set => SetProperty(ref _paymentMethodIndex, value);
        }

        #endregion

        #region Commands

        public ICommand SaveCommand => new Command(async () => await Save());

        public ICommand DeleteCommand => new Command(async () => await Delete("income", () => GeneralIncomeManager.Instance.DeleteIncome(_income)));

        #endregion

        #region Methods

        /// <summary>
        /// Validates the form and, when every field holds a storable value, saves the income.
        /// </summary>
        public async Task<bool> Save()
        {
            // Nothing is written to the model when validation fails.
            if (!await ValidateAllValidatableObjects("Unable to save, error is detected."))
            {
                return false;
            }

            _income.TransactionDate = TransactionDate.Value;
            _income.Amount = ToAmount(Amount.Value);
            _income.GstIncluded = GstIncluded;
            // With GST switched off, the GST amount is cleared rather than kept.
            _income.GstAmount = GstIncluded ? ToAmount(GstAmount.Value) : null;
            _income.Description = Description.Value?.Trim();
            // Index -1 stores 0. Any other index maps back through the same list, so index 2
            // stores the int value of IncomePaymentMethods[2].
            _income.PaymentMethod = PaymentMethodIndex >= 0 ? (int)PaymentMethodManager.IncomePaymentMethods[PaymentMethodIndex] : 0;
            _income.PhotoPath = PhotoPath;

            // The income is stored before Close(true), which reports the change to the base form.
            GeneralIncomeManager.Instance.SaveIncome(_income);
            await Close(true);
            return true;
        }

        #endregion
    }
}
