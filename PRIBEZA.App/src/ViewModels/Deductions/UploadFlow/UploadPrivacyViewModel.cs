using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Views.Deductions.UploadFlow;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    /// <summary>
    /// The privacy notice of the upload; agreeing goes on to upload the year's records.
    /// </summary>
    public class UploadPrivacyViewModel : BaseUploadViewModel<UploadPrivacyViewModel>
    {
        public UploadPrivacyViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
        {
        }

        public ICommand AgreeCommand => new Command(async () => await Agree());

        /// <summary>
        /// A year with business records first asks about GST registration; then the records are
        /// reviewed before the upload.
        /// </summary>
        private async Task Agree()
        {
            if (DeductionYearsManager.ValidYearForBusinessRecords(ModelData.FinancialYear) && ClientTypeManager.Instance.GetClientType(ClientType.SoleTrader)?.IsActive == true)
            {
                await AppNavigation.PushPage(new UploadGstRegistrationView(ModelData));
                return;
            }

            await AppNavigation.PushPage(new UploadSummaryView(ModelData));
        }
    }
}
