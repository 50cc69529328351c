/*
 * Shows one group of optional business figures (expenses, assets or liabilities) on a page that
 * shares its FinancialInputViewModel with the main figures page. The parameterless constructor
 * builds the fields of all three sections. The second constructor then binds the shared view
 * model, records the current values as the old values, sets the help conditions and leaves only
 * the chosen section visible. On back, if the shown group has changed, a dialog decides whether
 * that group goes back to the recorded old values before the page closes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.CustomExceptions;
using PRIBEZA.App.Views.Common;

namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    /// <summary>
    /// OptionalInputsView.
    /// Implements the <see cref="BaseContentPage{FinancialInputViewModel}" />
    /// </summary>
    /// <seealso cref="BaseContentPage{FinancialInputViewModel}" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionalInputsView : BaseContentPage<FinancialInputViewModel>
    {
        /// <summary>
        /// Backing field for DisplayOptionType; the second constructor sets it through the
        /// property.
        /// </summary>
        OptionalInputType _displayOptionType;
        /// <summary>
        /// Chosen by DisplayOptionType; a value outside the three cases gives an empty screen name.
        /// </summary>
        public override string AnalyticsScreenName {
            get {
                switch (DisplayOptionType)
                {
                    case OptionalInputType.Expenses:
                        return "Business Performance Check Expense Details";
                    case OptionalInputType.Assets:
                        return "Business Performance Check Asset Details";
                    case OptionalInputType.Liabilities:
                        return "Business Performance Check Liability Details";
                }
                return string.Empty;
            }
        }

        public override FeatureName AnalyticsFeatureName => FeatureName.BusinessPerformanceCheck;

        public override string HelpScreenName => "Business Performance Check Details";

        public static string PageTitle => "Business performance check";

        /// <summary>
        /// Raises PropertyChanged only when the value really changes, so assigning the same type
        /// again notifies nothing.
        /// </summary>
        public OptionalInputType DisplayOptionType
        {
            get => _displayOptionType;
            set
            {
                if(_displayOptionType != value)
                {
                    _displayOptionType = value;
                    OnPropertyChanged(nameof(DisplayOptionType));
                }
            }
        }

       /// <summary>
       /// Fills all three sections, whatever is later shown. Any failure, including one from
       /// InitializeComponent, is logged and rethrown as an InitializationException that carries
       /// the original as its inner exception.
       /// </summary>
       public OptionalInputsView()
        {
            try
            {
                InitializeComponent();

                AddOptionalInputs();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // Failures are logged before wrapping, so the original exception survives even if
                // the wrapper is caught without logging.
                throw new InitializationException(PRIBEZA.App.Common.Constants.ErrorMessages.InitializationError, innerException: ex);
            }
        }

        /// <summary>
        /// Chaining to this() first means the XAML sections exist and hold their fields before the
        /// switch below sets their visibility.
        /// </summary>
        public OptionalInputsView(FinancialInputViewModel viewModel, OptionalInputType displayOptionType) : this()
        {
            Title = PageTitle;
            BindingContext = ViewModel = viewModel;
            DisplayOptionType = displayOptionType;

            // A new list replaces any conditions already on the shared view model;
            // FinancialInputView.OnAppearing clears them to null when that page shows again.
            viewModel.HelpScreenConditions = new List<string>() { "optional" };
            // Must run before any edit on this page, because OnBack's HasOptionalInputUpdated and
            // the Reset methods work against the values recorded here.
            ViewModel.SetOptionalInputOldValues();
            // Exactly one section ends up visible for each of the three types. For example, Assets
            // gives the help conditions "optional" and "assets" and shows only AssetsSection. Any
            // other value leaves the sections as the XAML sets them, with only "optional" added.
            switch (displayOptionType)
            {
                case OptionalInputType.Expenses:
                    viewModel.HelpScreenConditions.Add("expenses");
                    ExpensesSection.IsVisible = true;
                    AssetsSection.IsVisible = false;
                    LiabilitiesSection.IsVisible = false;
                    break;
                case OptionalInputType.Assets:
                    viewModel.HelpScreenConditions.Add("assets");
                    ExpensesSection.IsVisible = false;
                    AssetsSection.IsVisible = true;
                    LiabilitiesSection.IsVisible = false;
                    break;
                case OptionalInputType.Liabilities:
                    viewModel.HelpScreenConditions.Add("liabilities");
                    ExpensesSection.IsVisible = false;
                    AssetsSection.IsVisible = false;
                    LiabilitiesSection.IsVisible = true;
                    break;
            }
        }

        /// <summary>
        /// The requested style is ignored, so this page always gets the padding for a page with a
        /// button.
        /// </summary>
        public override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            return base.GetPagePadding(PageStyle.PageWithButton);
        }

        /// <summary>
        /// The bindings are path strings resolved against BindingContext later, so this can run
        /// inside this(), before any view model is assigned.
        /// </summary>
        private void AddOptionalInputs()
        {
            var purchaseContainer = new StackLayout
            {
                Children = { CreateValidatableInput(nameof(FinancialInputViewModel.Purchase), "Purchases") }
            };
            // Purchase sits in its own container so the whole field, error label included, hides
            // unless IsManufacturerOrRetail is true.
            purchaseContainer.SetBinding(VisualElement.IsVisibleProperty, nameof(FinancialInputViewModel.IsManufacturerOrRetail));

            // Opening stock and stock on hand, like purchases, are asked only of manufacturers and retailers.
            var stockContainer = new StackLayout
            {
                Children =
                {
                    CreateValidatableInput(nameof(FinancialInputViewModel.OpeningStock), "Opening stock"),
                    CreateValidatableInput(nameof(FinancialInputViewModel.CurrentStockOnHand), "Current stock on hand")
                }
            };
            stockContainer.SetBinding(VisualElement.IsVisibleProperty, nameof(FinancialInputViewModel.IsManufacturerOrRetail));

            // Children are added in this order, which is the on-screen order of the fields.
            ExpensesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.WageAmount), "Wages"));
            ExpensesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.VehicleExpense), "Motor vehicle expenses"));
            ExpensesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.InterestExpense), "Interest expenses"));
            ExpensesSection.Children.Add(purchaseContainer);
            ExpensesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.OtherExpense), "Other expenses"));

            AssetsSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.CashAmount), "Cash"));
            AssetsSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.AmountOwedByClient), "Amount owed to you by clients"));
            AssetsSection.Children.Add(stockContainer);

            LiabilitiesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.AmountOwedByYou), "Amount you owe"));
            LiabilitiesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.BankOverDraft), "Bank overdraft"));
        }

        /// <summary>
        /// Each field is an entry with a numeric keyboard stacked above its error label, so hiding
        /// the returned layout hides both.
        /// </summary>
        private static View CreateValidatableInput(string propertyName, string placeholder)
        {
            var entry = new Entry { Placeholder = placeholder, Keyboard = Keyboard.Numeric };
            // Bindings are path strings built from the property name, so each view-model property
            // must expose Value, ErrorText and IsValid or the binding fails silently at runtime.
            entry.SetBinding(Entry.TextProperty, $"{propertyName}.Value");

            var errorLabel = new Label { IsVisible = false };
            errorLabel.SetBinding(Label.TextProperty, $"{propertyName}.ErrorText");
            // The label starts hidden and this trigger shows it only while IsValid is false; when
            // IsValid turns true again the trigger's setter is undone, so the label returns to
            // hidden.
            errorLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding($"{propertyName}.IsValid"),
                Value = false,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });

            return new StackLayout { Children = { entry, errorLabel } };
        }

        /// <summary>
        /// Only the group on show is checked and reset; the other two groups of the shared view
        /// model are left as they are.
        /// </summary>
        public async override Task OnBack()
        {
            try
            {
                // With no change, the page closes at once without asking.
                if (ViewModel.HasOptionalInputUpdated(DisplayOptionType))
                {
                    // When the dialog returns false, nothing happens: the page stays open with the
                    // edits in place.
                    if (await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0088.GetMessage(), true))
                    {
                        // The reset matches the shown group, so a cancelled Expenses page restores
                        // only the expense fields.
                        switch (DisplayOptionType)
                        {
                            case OptionalInputType.Expenses:
                                ViewModel.ResetExpenseFieldsToOldValues();
                                break;
                            case OptionalInputType.Assets:
                                ViewModel.ResetAssetFieldsToOldValues();
                                break;
                            case OptionalInputType.Liabilities:
                                ViewModel.ResetLiabilityFieldsToOldValues();
                                break;
                        }
                        // The page closes after the reset, so the figures page, which shares this
                        // view model, shows the old values.
                        await AppNavigation.PopCurrentPage();
                    }
                }
                else
                {
                    await AppNavigation.PopCurrentPage();
                }
            }
            catch(Exception ex)
            {
                // Errors from the dialog or from navigation are logged and not rethrown, so a
                // failed back press leaves the user on this page.
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }
    }
}
