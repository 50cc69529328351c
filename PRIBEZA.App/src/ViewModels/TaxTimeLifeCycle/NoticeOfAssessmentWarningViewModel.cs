using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    public class NoticeOfAssessmentWarningViewModel : BaseTaxTimeLifeCycleViewModel<NoticeOfAssessmentWarningViewModel>, IPopup
    {
        /// <summary>
        /// Path of the PDF handed to the export service on confirm; set once in the constructor.
        /// </summary>
        private readonly string _filePath;
    
        public ICommand ConfirmCommand { get; set; }
        public IAsyncCommand CloseCommand { get; set; }
        /// <summary>
        /// Fixed at false, so this popup never reports itself as navigating.
        /// </summary>
        public bool IsNavigating => false;

        public NoticeOfAssessmentWarningViewModel(Func<AnalyticsContext> analyticsContext, int financialYear, string filePath)
            : base(analyticsContext, financialYear)
        {
            try
            {
                _filePath = filePath;
                ConfirmCommand = new Command(HandleConfirmPlanCommand);
                CloseCommand = new AsyncCommand(async () => await HandleCloseCommand());
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        private void HandleConfirmPlanCommand()
        {
            try
            {
                AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.Share, new Dictionary<ParameterName, object> { { ParameterName.Type, "Notice Of Assessment" } });
                // The popup is closed from this callback, when the export service invokes it,
                // rather than right after the open call.
                ServiceUtilities.Export.Open(_filePath, "application/pdf", "I understand", async () =>
                {
                    await HandleCloseCommand();
                });
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        private async Task HandleCloseCommand()
        {
            try
            {
                // Failures while removing the popup are logged and swallowed, so neither the
                // confirm callback nor the close command throws.
                await AppNavigation.PopPopup();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }
    }
}
