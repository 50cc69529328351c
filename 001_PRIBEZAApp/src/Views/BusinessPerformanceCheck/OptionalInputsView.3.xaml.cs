using PRIBEZA.App.ViewModels;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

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

    }
}
