using System.Windows.Input;

namespace PRIBEZA.App.ViewModels.ToolsAndCalculators
{
    /// <summary>
    /// A card of text with one action and a footer saying where the action leads.
    /// </summary>
    public class InfoCardViewModel
    {
        public string IconImageSource { get; set; }

        public string ArticleHeadline { get; set; }

        public string ArticleBody { get; set; }

        public string ActionCommandText { get; set; }

        public ICommand ActionCommand { get; set; }

        public string FooterText { get; set; }

        /// <summary>
        /// The footer as a screen reader says it.
        /// </summary>
        public string FooterHelpText { get; set; }
    }
}
