using PRIBEZA.App.DependencyServices;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using PRIBEZA.App.Views.Common;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultView : BaseContentPage<ResultViewModel>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Result page bound to ResultViewModel through BaseContentPage.
        /// </summary>
        public ResultView()
        {
            // Builds the controls declared in the XAML; nothing may touch them before this.
            InitializeComponent();
        }

        #endregion
    }
}
