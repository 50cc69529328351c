/*
 * Supplies fixed title and message text for the onboarding page about capturing records; it holds
 * no state, and its constructor only passes the analytics context on.
 */
using System;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.Deductions.OnBoarding
{
    /// <summary>
    /// The onboarding page about capturing records.
    /// </summary>
    public class RecordOnboardingViewModel : BaseViewModel<RecordOnboardingViewModel>
    {
        public RecordOnboardingViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        public string Title => "Capture your records";

        public string Message => "Record expenses with a photo of the receipt, log car trips and note your business income as they happen.";
    }
}
