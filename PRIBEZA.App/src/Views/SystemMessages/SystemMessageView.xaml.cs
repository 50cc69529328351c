using System;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.SystemMessages;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.SystemMessages
{
    /// <summary>
    /// One system message: an update, or the end of support for the device, with its action and,
    /// where it may be skipped, Skip.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemMessageView : BaseContentPage<SystemMessageViewModel>, INavigationProperties
    {
        public override string AnalyticsScreenName => ViewModel?.Description;
        public override FeatureName AnalyticsFeatureName => FeatureName.SystemMessages;

        /// <summary>
        /// dismissAction runs when the message is dismissed; with none, the message stays.
        /// </summary>
        public SystemMessageView(SystemMessage message, Action dismissAction)
        {
            InitializeComponent();
            BindingContext = ViewModel = new SystemMessageViewModel(AnalyticsContext, message, dismissAction);
            Title = ViewModel.Heading;
            NavigationPage.SetHasBackButton(this, false);
        }

        /// <summary>
        /// A message is left through its buttons, not by going back.
        /// </summary>
        public bool CanNavigateBack => false;
    }
}
