using System.Diagnostics;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Options;
using PRIBEZA.App.Views.Common;
using PRIBEZA.App.Views.Deductions.Options;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Personalisation
{
    /// <summary>
    /// The first profile setup of myDeductions: the options' client type choices with a continue
    /// button, which saves them and opens myDeductions' home in its place.
    /// </summary>
    public class PersonalisationInitialiseView : BaseContentPage<OptionsViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Personalisation";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public PersonalisationInitialiseView(Stopwatch analyticsScreenTimer) : base(analyticsScreenTimer)
        {
            Title = "Personalise";
            BindingContext = ViewModel = new OptionsViewModel(AnalyticsContext);
            var content = (ScrollView)OptionsView.CreateContent(new Label { Text = "Tell us which records you keep, so myDeductions shows what applies to you." });
            ((StackLayout)content.Content).Children.Add(DeductionViews.CommandButton("Continue", nameof(OptionsViewModel.ContinueCommand)));
            Content = content;
        }
    }
}
