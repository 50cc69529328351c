using System.Windows.Input;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.Views.Feedback;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Feedback
{
    /// <summary>
    /// Shown after feedback is sent.
    /// </summary>
    public class FeedbackSuccessViewModel : BaseViewModel<FeedbackSuccessViewModel>
    {
        public FeedbackSuccessViewModel(System.Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }        

        /// <summary>
        /// This page follows a sent feedback only, so its Got it button always shows.
        /// </summary>
        public bool IsSubmitted => true;

        /// <summary>
        /// Pops to the root page, removing both this page and the feedback form from the stack.
        /// </summary>
        public ICommand GotItCommand => new Command(async () =>
        {
            await AppNavigation.PopToRootPage();
        });
    }
}
