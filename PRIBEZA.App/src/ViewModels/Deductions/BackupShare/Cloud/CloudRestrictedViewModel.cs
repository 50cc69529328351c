/*
 * Backs the screen shown when cloud backup is restricted. Its single action only closes the modal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud
{
    public class CloudRestrictedViewModel : BaseCloudRestrictedViewModel<CloudRestrictedViewModel>
    {
        public override string CloudImageSource => ResourceUtilities.GetResourceValue<string>("ErrorIllustrationImage");

        public override string DescriptionText { get; }

        public override string TitleText { get; }

        public override string ContinueText => AppText.Continue;

        /// <summary>
        /// Title and description come from MSG0053 once, at construction, while the image and
        /// button text are computed on every read.
        /// </summary>
        public CloudRestrictedViewModel(Func<AnalyticsContext> analyticsContex) : base(analyticsContex) 
        {
            var message = MessageResources.MSG0053.GetMessage();
            TitleText = message.Title;
            DescriptionText = message.Description;
        }

        #region testable

        /// <summary>
        /// Continue only pops the modal. On failure the error is logged and the screen stays where
        /// it is.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected override async Task HandleContinue()
        {
            try
            {
                await AppNavigation.PopModal();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion testable
    }
}
