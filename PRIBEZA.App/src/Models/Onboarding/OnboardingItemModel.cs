/*
 * Data for one onboarding screen: a source, a title and up to two labelled commands. Title
 * defaults to an empty string rather than null.
 */
using System.Windows.Input;

namespace PRIBEZA.App.Models.Onboarding
{
    public class OnboardingItemModel
    {
        public string Source { get; set; }

        public string Title { get; set; } = "";

        public string PrimaryCommandText { get; set; }

        public ICommand PrimaryCommand { get; set; }

        public string SecondaryCommandText { get; set; }

        public ICommand SecondaryCommand { get; set; }
    }
}
