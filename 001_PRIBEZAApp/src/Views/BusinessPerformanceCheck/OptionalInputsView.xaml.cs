using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Views.Common;

namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionalInputsView : BaseContentPage<FinancialInputViewModel>
    {
        OptionalInputType _displayOptionType;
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

        public OptionalInputsView(FinancialInputViewModel viewModel, OptionalInputType displayOptionType) : base(null)
        {
            InitializeComponent();
            Title = PageTitle;
            BindingContext = ViewModel = viewModel;
            DisplayOptionType = displayOptionType;

            viewModel.HelpScreenConditions = new List<string>() { "optional" };
            ViewModel.SetOptionalInputOldValues();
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

        public override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            return base.GetPagePadding(PageStyle.PageWithButton);
        }

        public async override Task OnBack()
        {
            try
            {
                if (ViewModel.HasOptionalInputUpdated(DisplayOptionType))
                {
                    if (await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0088.GetMessage(), true))
                    {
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
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }
    }
}
