/*
 * Backs the financial input screen of a business performance check. Each figure the user types is
 * held as validated text, copied into a FinancialModel, and sent to
 * BusinessPerformanceCheckManager to be scored against the benchmark looked up for the business
 * type. Optional expenses, assets and liabilities are edited in a modal pop-up that shares this
 * view model. SetOptionalInputOldValues snapshots those fields so the Reset...ToOldValues methods
 * can roll them back and HasOptionalInputUpdated can detect edits. The Has... and CanSave... flags
 * are recomputed on every read, so bindings only refresh when UpdateExpensesAssetsOrLiabilities or
 * OnPropertyChanged raises them. Partial input is saved through the manager when the pop-up
 * closes, while Clear and Reset wipe the saved state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.BusinessPerformanceCheck;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.BusinessPerformanceCheck;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Validations;
using PRIBEZA.App.Views.BusinessPerformanceCheck;
using FluentValidation;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.BusinessPerformanceCheck
{
  public class FinancialInputViewModel : BaseViewModel<FinancialInputViewModel>
  {
    public override List<string> HelpScreenConditions { get; set; }

    #region validatable object

    /// <summary>
    /// Holds a whole number rather than text; its changes drive DisplayFinancialInput,
    /// NumberOfMonthsDescription and the model's month count in OnPropertyChanged.
    /// </summary>
    public ValidatableObject<FinancialInputViewModel, int> NumberOfMonthsFinancialData { get; set; }

    /// <summary>
    /// Income is the only field with a required rule, so it is the one figure that must be present
    /// and non-zero for ValidateAllValidatableObjects to pass.
    /// </summary>
    public ValidatableObject<FinancialInputViewModel, string> Income { get; set; }
    public ValidatableObject<FinancialInputViewModel, string> WageAmount { get; set; }
    public ValidatableObject<FinancialInputViewModel, string> VehicleExpense { get; set; }
    /// <summary>
    /// DebtRepayment is validated like the optional figures but sits outside the pop-up lists, so
    /// it is neither snapshotted, reset nor counted in CanSaveOptionalInputs.
    /// </summary>
    public ValidatableObject<FinancialInputViewModel, string> DebtRepayment { get; set; }
    public ValidatableObject<FinancialInputViewModel, string> InterestExpense { get; set; }
    public ValidatableObject<FinancialInputViewModel, string> OtherExpense { get; set; }
    public ValidatableObject<FinancialInputViewModel, string> Purchase { get; set; }

    public ValidatableObject<FinancialInputViewModel, string> CashAmount { get; set; }
    public ValidatableObject<FinancialInputViewModel, string> AmountOwedByClient { get; set; }
    public ValidatableObject<FinancialInputViewModel, string> OpeningStock { get; set; }
    public ValidatableObject<FinancialInputViewModel, string> CurrentStockOnHand { get; set; }

    public ValidatableObject<FinancialInputViewModel, string> AmountOwedByYou { get; set; }
    public ValidatableObject<FinancialInputViewModel, string> BankOverDraft { get; set; }

    #endregion

    /// <summary>
    /// Replaced by a fresh instance on Clear; PopulateFinancialModel overwrites its figures from
    /// the text fields before each calculation or save.
    /// </summary>
    public FinancialModel FinancialModel { get; set; }
    /// <summary>
    /// Set only by CalculateResult and then handed to the result page; no change notification is
    /// raised for it.
    /// </summary>
    public ResultModel ResultModel { get; set; }


    #region Commands

    public ICommand ClearCommand { get; set; }
    public ICommand ClearAdditionalInputCommand { get; set; }

    public IAsyncCommand CalculateCommand { get; set; }
    public ICommand ResetCommand { get; set; }
    public IAsyncCommand CaptureOptionalInputsCommand { get; set; }
    public ICommand CloseOptionalInputsCapture { get; set; }

    #endregion


    #region For visibility

    /// <summary>
    /// Builds a new array on every read and keeps only the expense fields whose text passes
    /// IsStringDecimalNumber, so an empty field drops out of the list.
    /// </summary>
    public List<ValidatableObject<FinancialInputViewModel, string>> ExpensesWithValues =>
      new ValidatableObject<FinancialInputViewModel, string>[]
      {
        InterestExpense, WageAmount, VehicleExpense, Purchase, OtherExpense
      }
      .Where(item => item.Value.IsStringDecimalNumber()).ToList();

    public List<ValidatableObject<FinancialInputViewModel, string>> AssetsWithValues =>
      new ValidatableObject<FinancialInputViewModel, string>[]
      {
        CashAmount, AmountOwedByClient, OpeningStock, CurrentStockOnHand
      }
      .Where(item => item.Value.IsStringDecimalNumber()).ToList();

    public List<ValidatableObject<FinancialInputViewModel, string>> LiabilitiesWithValues =>
      new ValidatableObject<FinancialInputViewModel, string>[]
      {
        AmountOwedByYou, BankOverDraft
      }
      .Where(item => item.Value.IsStringDecimalNumber()).ToList();

    /// <summary>
    /// Unlike the three filtered lists above, this holds all eleven optional fields whether empty
    /// or not; Income and DebtRepayment are not among them.
    /// </summary>
    public List<ValidatableObject<FinancialInputViewModel, string>> AllOptionalInputsWithValues =>
      new[]
      {
        WageAmount, InterestExpense, VehicleExpense, Purchase, OtherExpense, CashAmount, AmountOwedByClient,
        OpeningStock,
        CurrentStockOnHand,
        AmountOwedByYou, BankOverDraft
      }.ToList();

    /// <summary>
    /// True when at least one expense field holds text that passes IsStringDecimalNumber; the
    /// pop-up's summary visibility follows this only when the change is raised.
    /// </summary>
    public bool HasExpenses => ExpensesWithValues.Any();

    public bool HasAssets => AssetsWithValues.Any();

    public bool HasLiabilities => LiabilitiesWithValues.Any();

    private bool _displayFinancialInput;

    public bool DisplayFinancialInput
    {
      get => _displayFinancialInput;
      set
      {
        _displayFinancialInput = value;
        TriggerPropertyChanged(nameof(DisplayFinancialInput));
      }
    }

    /// <summary>
    /// Upper bound in every MustBeLessThanOrEqualToDecimalValue rule and the value formatted into
    /// the VAL0048 message.
    /// </summary>
    public const decimal MAX_AMOUNT = 9_999_999;
    /// <summary>
    /// Optional callback supplied by the creator; it may be null, hence the null-conditional invoke
    /// wherever it is called.
    /// </summary>
    private readonly Action _optionalInputsChangedAction;
    /// <summary>
    /// Filled by FormatWith with the month count, e.g. 6 gives "Enter your financial data for 6
    /// months."
    /// </summary>
    public const string MONTH_DESCRIPTION = "Enter your financial data for {0} months.";

    private string _numberOfMonthsDescription;

    public string NumberOfMonthsDescription
    {
      get => _numberOfMonthsDescription;
      set
      {
        _numberOfMonthsDescription = value;
        TriggerPropertyChanged(nameof(NumberOfMonthsDescription));
      }
    }

    /// <summary>
    /// Reads each field's IsValid as last set by Validate, so it is only current after
    /// OnPropertyChanged has re-run the pop-up's validation.
    /// </summary>
    public bool CanSaveOptionalInputs => AllOptionalInputsWithValues.TrueForAll(x => x.IsValid);

    #endregion

    #region Properties for Analytics

    public string IndustryDescription { get; set; }
    public string BusinessDescription { get; set; }
    /// <summary>
    /// Copied from the benchmark in InitialiseProperties and used by the restoring constructor to
    /// decide whether purchase and stock figures are loaded.
    /// </summary>
    public bool IsManufacturerOrRetail { get; set; }

    #endregion

    /// <summary>
    /// Looked up once from the business code and reused for the calculation and for the result
    /// page.
    /// </summary>
    private IndustryBenchmark _benchmark;

    /// <summary>
    /// Starts an empty check for a business type; the model carries only that type until fields are
    /// filled.
    /// </summary>
    public FinancialInputViewModel(Func<AnalyticsContext> analyticsContext,
      Func<string, Task> announceAccessibilityErrors, BusinessCode businessTypeCode,
      Action optionalInputsChangedAction = null) : base(analyticsContext, announceAccessibilityErrors)
    {
      // The model must exist before InitialiseProperties, which reads its BusinessType to find the
      // business and benchmark.
      FinancialModel = new FinancialModel {BusinessType = businessTypeCode};
      _optionalInputsChangedAction = optionalInputsChangedAction;
      InitialiseProperties();
      InitialiseValidation();
    }

    /// <summary>
    /// Restores a previously saved model into the text fields.
    /// </summary>
    public FinancialInputViewModel(Func<AnalyticsContext> analyticsContext,
      Func<string, Task> announceAccessibilityErrors, FinancialModel financialModel,
      Action optionalInputsChangedAction = null) : base(analyticsContext, announceAccessibilityErrors)
    {
      FinancialModel = financialModel;
      _optionalInputsChangedAction = optionalInputsChangedAction;
      // Fields are created and their rules registered before any value is assigned, since the
      // assignments below need the ValidatableObjects to exist.
      InitialiseProperties();
      InitialiseValidation();
      NumberOfMonthsFinancialData.Value = FinancialModel.NumberOfMonthsFinancialData;

      Income.Value = FinancialModel.Income.ToString();
      WageAmount.Value = FinancialModel.WageAmount.ToString();
      VehicleExpense.Value = FinancialModel.VehicleExpense.ToString();
      InterestExpense.Value = FinancialModel.InterestExpense.ToString();
      OtherExpense.Value = FinancialModel.OtherExpense.ToString();
      DebtRepayment.Value = FinancialModel.DebtRepayment.ToString();

      CashAmount.Value = FinancialModel.CashAmount.ToString();
      AmountOwedByClient.Value = FinancialModel.AmountOwedByClient.ToString();

      AmountOwedByYou.Value = FinancialModel.AmountOwedByYou.ToString();
      BankOverDraft.Value = FinancialModel.BankOverDraft.ToString();

      // Purchase, OpeningStock and CurrentStockOnHand are loaded only for manufacturer or retail
      // benchmarks; for other businesses they keep their initial state.
      if (IsManufacturerOrRetail)
      {
        Purchase.Value = FinancialModel.Purchase.ToString();
        OpeningStock.Value = FinancialModel.OpeningStock.ToString();
        CurrentStockOnHand.Value = FinancialModel.CurrentStockOnHand.ToString();
      }
    }

    /// <summary>
    /// Looks up the business by the model's type code, reads its benchmark and descriptions, wires
    /// every command, and creates one ValidatableObject per field named after its property.
    /// </summary>
    private void InitialiseProperties()
    {
      var business = BusinessPerformanceCheckManager.BusinessTypes.Value.Find(x =>
        x.BusinessCode == FinancialModel.BusinessType);
      // The benchmark is keyed by the code of the business found above, so that lookup has to run
      // first.
      _benchmark = BusinessPerformanceCheckManager.Instance.GetBenchmark(business.BusinessCode);
      BusinessDescription = FinancialModel.BusinessType.GetDescription();
      IndustryDescription = business.IndustryCode.GetDescription();
      IsManufacturerOrRetail = _benchmark.IsManufacturerOrRetail;

      CalculateCommand = new AsyncCommand(async () => { await HandleCalculateCommand(); });
      ClearCommand = new Command(HandleClearCommand);
      ResetCommand = new Command(async () => { await HandleResetCommand(); });
      // The command parameter arrives as an object and is passed through untouched; the handler
      // casts it to OptionalInputType.
      CaptureOptionalInputsCommand = new AsyncCommand(async optionalInputType =>
      {
        await HandleCaptureOptionalInputsCommand(optionalInputType);
      });
      ClearAdditionalInputCommand = new Command(HandleClearSpecificOptionalInputsCommand);
      CloseOptionalInputsCapture = new Command(HandleCloseOptionalInputsCaptureCommand);
      // Each field is tied to this view model and its own property name, which is how its changes
      // reach OnPropertyChanged as "Name.Value".
      DebtRepayment = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(DebtRepayment));
      NumberOfMonthsFinancialData = new ValidatableObject<FinancialInputViewModel, int>(this, nameof(NumberOfMonthsFinancialData));
      Income = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(Income));
      WageAmount = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(WageAmount));
      VehicleExpense = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(VehicleExpense));
      InterestExpense = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(InterestExpense));
      OtherExpense = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(OtherExpense));
      Purchase = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(Purchase));
      CashAmount = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(CashAmount));
      AmountOwedByClient = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(AmountOwedByClient));
      OpeningStock = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(OpeningStock));
      CurrentStockOnHand = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(CurrentStockOnHand));
      AmountOwedByYou = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(AmountOwedByYou));
      BankOverDraft = new ValidatableObject<FinancialInputViewModel, string>(this, nameof(BankOverDraft));
    }

    /// <summary>
    /// Registers the validation rules for every figure; all figures must be whole numbers no larger
    /// than MAX_AMOUNT, and only Income is also required.
    /// </summary>
    private void InitialiseValidation()
    {
      // Formatted once and reused in every over-limit message below.
      var currentFormattedValue = DecimalExtensions.FormatCurrencyWholeDollar(MAX_AMOUNT);

      // DebtRepayment, like the optional figures, gets only the whole-number and MAX_AMOUNT rules.
      RuleFor(x => x.DebtRepayment).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.DebtRepayment).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      // Income carries four rules; the required and non-zero checks share VAL0049, so an empty
      // field and a value of 0 show the same message.
      RuleFor(x => x.Income).MustBeNotNullOrEmpty()
        .WithMessage(AppText.VAL0049);
      RuleFor(x => x.Income).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.Income).MustBeNotIntegerValue(0)
        .WithMessage(AppText.VAL0049);
      RuleFor(x => x.Income).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      // The remaining fields each repeat the same pair: a whole-number check with VAL0047 and the
      // MAX_AMOUNT limit with VAL0048.
      RuleFor(x => x.WageAmount).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.WageAmount).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.VehicleExpense).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.VehicleExpense).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.InterestExpense).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.InterestExpense).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.Purchase).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.Purchase).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.OtherExpense).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.OtherExpense).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.CashAmount).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.CashAmount).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.AmountOwedByClient).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.AmountOwedByClient).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.OpeningStock).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.OpeningStock).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.CurrentStockOnHand).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.CurrentStockOnHand).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.AmountOwedByYou).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.AmountOwedByYou).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));

      RuleFor(x => x.BankOverDraft).MustBeNullableInteger(true)
        .WithMessage(AppText.VAL0047);
      RuleFor(x => x.BankOverDraft).MustBeLessThanOrEqualToDecimalValue(MAX_AMOUNT, true)
        .WithMessage(AppText.VAL0048.FormatWith(currentFormattedValue));
    }

    /// <summary>
    /// Property names arrive as "Field.Value". A months change updates visibility, the description
    /// and the model, then returns. Any other field's value change validates the pop-up's inputs and
    /// re-raises CanSaveOptionalInputs, so the pop-up's save state follows each keystroke.
    /// </summary>
    protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        base.OnPropertyChanged(sender, e);
        // nameof yields "Value", the suffix every field change carries after the field's name.
        const string value = nameof(ValidatableObject<FinancialInputViewModel, string>.Value);
        if (e.PropertyName == $"{nameof(NumberOfMonthsFinancialData)}.{value}")
        {
          DisplayFinancialInput = NumberOfMonthsFinancialData.Value > 0;
          NumberOfMonthsDescription = MONTH_DESCRIPTION.FormatWith(NumberOfMonthsFinancialData.Value);
          // An invalid month count is stored as 0 rather than the typed value.
          FinancialModel.NumberOfMonthsFinancialData =
            NumberOfMonthsFinancialData.IsValid ? NumberOfMonthsFinancialData.Value : 0;
          // Returning here keeps a month change from re-validating the optional fields.
          return;
        }

        // Every validatable field, Income included, passes this test, not only the optional ones.
        // The pop-up's inputs are checked against their rules, so a field shows its error and Save
        // stays disabled while any of them is invalid.
        if (e.PropertyName.EndsWith($".{value}"))
        {
          AllOptionalInputsWithValues.ForEach(x => x.Validate());
          TriggerPropertyChanged(nameof(CanSaveOptionalInputs));
        }
      }
      catch (Exception ex)
      {
        // Errors are logged and swallowed so a binding update never throws back into the UI.
        ServiceUtilities.Logging.LogError(ex);
      }
    }

    /// <summary>
    /// Compares each field of the chosen group with the snapshot taken by
    /// SetOptionalInputOldValues; the comparison is on the raw text, so "100" and "0100" count as
    /// changed.
    /// </summary>
    public bool HasOptionalInputUpdated(OptionalInputType optionalInputType)
    {
      switch (optionalInputType)
      {
        case OptionalInputType.Expenses:
          return WageAmount.Value != WageAmount.OldValue ||
                 VehicleExpense.Value != VehicleExpense.OldValue ||
                 InterestExpense.Value != InterestExpense.OldValue ||
                 Purchase.Value != Purchase.OldValue ||
                 OtherExpense.Value != OtherExpense.OldValue;
        case OptionalInputType.Assets:
          return CashAmount.Value != CashAmount.OldValue ||
                 AmountOwedByClient.Value != AmountOwedByClient.OldValue ||
                 OpeningStock.Value != OpeningStock.OldValue ||
                 CurrentStockOnHand.Value != CurrentStockOnHand.OldValue;
        case OptionalInputType.Liabilities:
          return AmountOwedByYou.Value != AmountOwedByYou.OldValue ||
                 BankOverDraft.Value != BankOverDraft.OldValue;
        // Any other type reports no change.
        default:
          return false;
      }
    }

    /// <summary>
    /// Snapshots the eleven optional fields so later edits can be detected or rolled back;
    /// DebtRepayment and Income are not included.
    /// </summary>
    public void SetOptionalInputOldValues()
    {
      WageAmount.OldValue = WageAmount.Value;
      VehicleExpense.OldValue = VehicleExpense.Value;
      InterestExpense.OldValue = InterestExpense.Value;
      Purchase.OldValue = Purchase.Value;
      OtherExpense.OldValue = OtherExpense.Value;

      CashAmount.OldValue = CashAmount.Value;
      AmountOwedByClient.OldValue = AmountOwedByClient.Value;
      OpeningStock.OldValue = OpeningStock.Value;
      CurrentStockOnHand.OldValue = CurrentStockOnHand.Value;

      AmountOwedByYou.OldValue = AmountOwedByYou.Value;
      BankOverDraft.OldValue = BankOverDraft.Value;
    }

    /// <summary>
    /// Puts the expense fields back to their snapshot and refreshes the dependent flags; the asset
    /// and liability versions below do the same for their groups.
    /// </summary>
    public void ResetExpenseFieldsToOldValues()
    {
      WageAmount.Value = WageAmount.OldValue;
      VehicleExpense.Value = VehicleExpense.OldValue;
      InterestExpense.Value = InterestExpense.OldValue;
      OtherExpense.Value = OtherExpense.OldValue;
      Purchase.Value = Purchase.OldValue;
      UpdateExpensesAssetsOrLiabilities();
    }

    public void ResetAssetFieldsToOldValues()
    {
      CashAmount.Value = CashAmount.OldValue;
      AmountOwedByClient.Value = AmountOwedByClient.OldValue;
      OpeningStock.Value = OpeningStock.OldValue;
      CurrentStockOnHand.Value = CurrentStockOnHand.OldValue;
      UpdateExpensesAssetsOrLiabilities();
    }

    public void ResetLiabilityFieldsToOldValues()
    {
      AmountOwedByYou.Value = AmountOwedByYou.OldValue;
      BankOverDraft.Value = BankOverDraft.OldValue;
      UpdateExpensesAssetsOrLiabilities();
    }

    /// <summary>
    /// The manager computes the result from the benchmark and the model, so the model has to be
    /// populated first.
    /// </summary>
    private void CalculateResult()
    {
      ResultModel = BusinessPerformanceCheckManager.Instance.CalculateResult(_benchmark, FinancialModel);
    }

    /// <summary>
    /// Validates every field, copies the figures into the model, calculates, records analytics and
    /// opens the result page, in that order.
    /// </summary>
    private async Task HandleCalculateCommand()
    {
      try
      {
        // On failure the method returns before the model is touched, so earlier saved figures stay
        // as they were.
        var isValid = await ValidateAllValidatableObjects("Unable to calculate.");
        if (!isValid)
        {
          return;
        }

        // Must run before CalculateResult, which reads only FinancialModel and not the text
        // fields.
        PopulateFinancialModel();
        CalculateResult();
        ReportCalculateAnalyticsEvent();
        // ClearInput is passed to the result page as a callback along with the benchmark and
        // result.
        await AppNavigation.PushPage(new ResultView(_benchmark, ResultModel, ClearInput));
      }
      catch (Exception ex)
      {
        ServiceUtilities.Logging.LogError(ex);
      }
    }

    /// <summary>
    /// Sends the calculate event with the industry and business descriptions worked out in
    /// InitialiseProperties and a fixed type label.
    /// </summary>
    private void ReportCalculateAnalyticsEvent()
    {
      AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.Calculate,
        new Dictionary<ParameterName, object>
        {
          {ParameterName.IndustryType, IndustryDescription}, {ParameterName.BusinessType, BusinessDescription},
          {ParameterName.Type, "Business Performance"}
        });
    }

    /// <summary>
    /// Copies the month state and every figure from the text fields into the model without
    /// validating; the month handling repeats the months branch of OnPropertyChanged.
    /// </summary>
    private void PopulateFinancialModel()
    {
      // Re-deriving these here keeps the visibility flag and description in step with the model
      // even when no month change was handled.
      DisplayFinancialInput = NumberOfMonthsFinancialData.Value > 0;
      NumberOfMonthsDescription = MONTH_DESCRIPTION.FormatWith(NumberOfMonthsFinancialData.Value);
      FinancialModel.NumberOfMonthsFinancialData =
        NumberOfMonthsFinancialData.IsValid ? NumberOfMonthsFinancialData.Value : 0;
      FinancialModel.Income = Income.Value.ToNullableInteger();
      FinancialModel.WageAmount = WageAmount.Value.ToNullableInteger();
      FinancialModel.VehicleExpense = VehicleExpense.Value.ToNullableInteger();
      FinancialModel.InterestExpense = InterestExpense.Value.ToNullableInteger();
      FinancialModel.OtherExpense = OtherExpense.Value.ToNullableInteger();
      // Unlike the restoring constructor, purchase and stock figures are copied whatever
      // IsManufacturerOrRetail says.
      FinancialModel.Purchase = Purchase.Value.ToNullableInteger();
      FinancialModel.DebtRepayment = DebtRepayment.Value.ToNullableInteger();

      FinancialModel.CashAmount = CashAmount.Value.ToNullableInteger();
      FinancialModel.AmountOwedByClient = AmountOwedByClient.Value.ToNullableInteger();
      FinancialModel.OpeningStock = OpeningStock.Value.ToNullableInteger();
      FinancialModel.CurrentStockOnHand = CurrentStockOnHand.Value.ToNullableInteger();

      FinancialModel.AmountOwedByYou = AmountOwedByYou.Value.ToNullableInteger();
      FinancialModel.BankOverDraft = BankOverDraft.Value.ToNullableInteger();
    }

    /// <summary>
    /// Empties every field; setting the month count to 0 leads OnPropertyChanged to turn
    /// DisplayFinancialInput off.
    /// </summary>
    private void ClearInput()
    {
      // NumberOfMonthsFinancialData holds a number, so it is reset to 0 rather than to an empty
      // string.
      NumberOfMonthsFinancialData.Value = 0;
      Income.Value = string.Empty;
      DebtRepayment.Value = string.Empty;

      ClearExpenseFields();
      ClearAssetFields();
      ClearLiabilityFields();
    }

    /// <summary>
    /// Each group clear refreshes the flags and calls the callback, so ClearInput raises these
    /// notifications three times.
    /// </summary>
    private void ClearExpenseFields()
    {
      WageAmount.Value = string.Empty;
      VehicleExpense.Value = string.Empty;
      InterestExpense.Value = string.Empty;
      OtherExpense.Value = string.Empty;
      Purchase.Value = string.Empty;
      UpdateExpensesAssetsOrLiabilities();
    }

    private void ClearAssetFields()
    {
      CashAmount.Value = string.Empty;
      AmountOwedByClient.Value = string.Empty;
      OpeningStock.Value = string.Empty;
      CurrentStockOnHand.Value = string.Empty;
      UpdateExpensesAssetsOrLiabilities();
    }

    private void ClearLiabilityFields()
    {
      AmountOwedByYou.Value = string.Empty;
      BankOverDraft.Value = string.Empty;
      UpdateExpensesAssetsOrLiabilities();
    }

    /// <summary>
    /// Has... and CanSave... are computed properties, so bindings see new values only when they are
    /// raised here.
    /// </summary>
    private void UpdateExpensesAssetsOrLiabilities()
    {
      TriggerPropertyChanged(nameof(HasExpenses));
      TriggerPropertyChanged(nameof(HasAssets));
      TriggerPropertyChanged(nameof(HasLiabilities));
      TriggerPropertyChanged(nameof(CanSaveOptionalInputs));
      // Lets the creator react to optional input changes; nothing happens when no callback was
      // given.
      _optionalInputsChangedAction?.Invoke();
    }

    /// <summary>
    /// Persists the current figures without validation, so partially filled or invalid text is
    /// saved as ToNullableInteger reads it.
    /// </summary>
    public void SaveIncompleteInput()
    {
      PopulateFinancialModel();
      BusinessPerformanceCheckManager.Instance.SaveFinancialInput(FinancialModel);
    }

    /// <summary>
    /// Clears the fields, then saves a fresh model that keeps only the business type, so the stored
    /// input is wiped too.
    /// </summary>
    private void HandleClearCommand()
    {
      try
      {
        ClearInput();
        // The business type is read before the model is replaced, because the new model needs it.
        var businessTypeCode = FinancialModel.BusinessType;
        FinancialModel = new FinancialModel {BusinessType = businessTypeCode};
        // Saving the empty model overwrites any earlier saved partial input.
        BusinessPerformanceCheckManager.Instance.SaveFinancialInput(FinancialModel);
      }
      catch (Exception ex)
      {
        ServiceUtilities.Logging.LogError(ex);
      }
    }

    /// <summary>
    /// Asks for confirmation, then clears the manager's state and rebuilds the navigation stack
    /// from a new industry page.
    /// </summary>
    private async Task HandleResetCommand()
    {
      // The dialog call sits outside the try, and a declined dialog leaves everything untouched.
      var isResetConfirmed = await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0158.GetMessage(), true);
      if (isResetConfirmed)
      {
        try
        {
          // The manager's stored data is cleared before any page is removed.
          BusinessPerformanceCheckManager.Instance.CleanAll();
          // The earlier industry and business pages go first, so back from the new industry page
          // returns to where the check started.
          AppNavigation.PopTargetPage(typeof(IndustryView));
          AppNavigation.PopTargetPage(typeof(BusinessView));
          await AppNavigation.PushPage(new IndustryView());
          // After the new industry page is pushed, the financial input page is taken off the
          // stack.
          AppNavigation.PopTargetPage(typeof(FinancialInputView));

        }
        catch (Exception ex)
        {
          ServiceUtilities.Logging.LogError(ex);
        }
      }
    }

    /// <summary>
    /// Opens the optional inputs pop-up for the chosen group, sharing this view model so the pop-up
    /// edits these same fields.
    /// </summary>
    private async Task HandleCaptureOptionalInputsCommand(object optionalInputType)
    {
      try
      {
        // A parameter that is not an OptionalInputType makes the cast throw; the error is logged
        // and no pop-up opens.
        var type = (OptionalInputType) optionalInputType;
        // The pop-up binds to this instance, so its edits change the fields here directly.
        await AppNavigation.PushModal(new OptionalInputsView(this, type));
      }
      catch (Exception ex)
      {
        ServiceUtilities.Logging.LogError(ex);
      }
    }

    /// <summary>
    /// Empties just the group named by the command parameter; an unlisted type leaves all fields as
    /// they are.
    /// </summary>
    private void HandleClearSpecificOptionalInputsCommand(object optionalInputType)
    {
      try
      {
        var type = (OptionalInputType) optionalInputType;
        // Each clear method also refreshes the flags and calls the callback.
        switch (type)
        {
          case OptionalInputType.Expenses:
            ClearExpenseFields();
            break;
          case OptionalInputType.Assets:
            ClearAssetFields();
            break;
          case OptionalInputType.Liabilities:
            ClearLiabilityFields();
            break;
        }

      }
      catch (Exception ex)
      {
        ServiceUtilities.Logging.LogError(ex);
      }
    }

    /// <summary>
    /// async void because Command takes a plain action; the try keeps any exception from escaping
    /// where no caller could observe it.
    /// </summary>
    private async void HandleCloseOptionalInputsCaptureCommand()
    {
      try
      {
        // The pop-up is closed first, then the flags are refreshed for the underlying page.
        await AppNavigation.PopCurrentPage();
        UpdateExpensesAssetsOrLiabilities();
        _optionalInputsChangedAction?.Invoke();
        // Whatever the pop-up left in the fields is saved without validation.
        SaveIncompleteInput();
      }
      catch (Exception ex)
      {
        ServiceUtilities.Logging.LogError(ex);
      }
    }
  }
}
