/*
 * Supplies the image and text for the screen shown when cloud backup is not connected. The
 * provider name is read from CloudBackupService each time a text property is read, and the button
 * uses the shared Continue label.
 */
using System;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud
{
    public class CloudNotConnectedViewModel : BaseCloudConnectionViewModel<CloudNotConnectedViewModel>
    {
        public CloudNotConnectedViewModel(Func<AnalyticsContext> analyticsContex) : base(analyticsContex) { }

        public override string CloudImageSource => ResourceUtilities.GetResourceValue<string>("ErrorIllustrationImage");

        /// <summary>
        /// With a provider name of Drive, this reads "Your Drive is not connected".
        /// </summary>
        public override string ConnectionTitleText => $"Your {CloudBackupService.ProviderName} is not connected";

        public override string ManageBackupDriveDescription => $"You can connect your {CloudBackupService.ProviderName} by tapping Back up on the myDeductions home screen."; 

        public override string CommandText => AppText.Continue;
    }
}
