using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRIBEZA.App.ViewModels.Accounts;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Exceptions;
using PRIBEZA.App.Models.AccountsService;
using PRIBEZA.App.ViewModels.Base;
using PRIBEZA.App.Views.Common;

namespace PRIBEZA.App.Views.Accounts
{
    [RemoteConfiguration(RemoteConfigurationFeature.Accounts)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LandingView : BaseContentPage<LandingViewModel>, IDataInitialisation
    {

    }
}
