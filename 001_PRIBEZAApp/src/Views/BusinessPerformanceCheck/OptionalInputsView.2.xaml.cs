using PRIBEZA.App.CustomExceptions;
using PRIBEZA.App.CustomRenderers;
using PRIBEZA.App.Helpers;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using PRIBEZA.App.Views.Common;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionalInputsView : BaseContentPage<FinancialInputViewModel>
    {
       public OptionalInputsView()
        {
            try
            {
                InitializeComponent();

                AddOptionalInputs();
            }
            catch (Exception ex)
            {
                ExceptionHelpers.LogException(ex);
                // Failures are logged before wrapping, so the original exception survives even if
                // the wrapper is caught without logging.
                throw new InitializationException(Constants.ErrorMessages.InitializationError, innerException: ex);
            }
        }

        private void AddOptionalInputs()
        {
            var purchaseContainer = new StackLayout
            {
                Children = { CreateValidatableInput(nameof(FinancialInputViewModel.Purchase)) }
            };
            // Purchase sits in its own container so the whole field, error label included, hides
            // unless IsManufacturerOrRetail is true.
            purchaseContainer.SetBinding(VisualElement.IsVisibleProperty, nameof(FinancialInputViewModel.IsManufacturerOrRetail));

            // Children are added in this order, which is the on-screen order of the fields.
            ExpensesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.WageAmount)));
            ExpensesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.VehicleExpense)));
            ExpensesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.InterestExpense)));
            ExpensesSection.Children.Add(purchaseContainer);
            ExpensesSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.OtherExpense)));

            AssetsSection.Children.Add(CreateValidatableInput(nameof(FinancialInputViewModel.CashAmount)));
        }

        private static View CreateValidatableInput(string propertyName)
        {
            var entry = new Entry();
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
    }
}
