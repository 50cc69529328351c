using System;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.Deductions.OnBoarding
{
    /// <summary>
    /// The onboarding page about uploading records at tax time.
    /// </summary>
    public class UploadOnboardingViewModel : BaseViewModel<UploadOnboardingViewModel>
    {
        public UploadOnboardingViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        public string Title => "Upload at tax time";

        public string Message => "When you are ready, upload your records to prefill your tax return.";
    }
}
