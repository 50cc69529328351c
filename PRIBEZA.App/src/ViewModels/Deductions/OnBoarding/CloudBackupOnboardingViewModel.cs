/*
 * Supplies the cloud backup onboarding page's fixed title and a message picked once, in the
 * constructor, by whether the user already has records.
 */
using System;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.Deductions.OnBoarding
{
    /// <summary>
    /// The onboarding page about backing records up to the cloud.
    /// </summary>
    public class CloudBackupOnboardingViewModel : BaseViewModel<CloudBackupOnboardingViewModel>
    {
        public CloudBackupOnboardingViewModel(Func<AnalyticsContext> analyticsContext, bool hasRecords) : base(analyticsContext)
        {
            // hasRecords only changes the wording: with records, the message speaks of backing up
            // the ones already there.
            Message = hasRecords
                ? "Connect your cloud drive to back up the records you already have, so they are safe if you change or lose your device."
                : "Connect your cloud drive to back up your records, so they are safe if you change or lose your device.";
        }

        public string Title => "Back up your records";

        public string Message { get; }
    }
}
