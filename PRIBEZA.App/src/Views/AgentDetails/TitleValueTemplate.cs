/*
 * Builds a two-label row in code, with a bold title over its value, each bound by path name to the
 * item's Title and Value.
 */
using Xamarin.Forms;
using TemplateView = PRIBEZA.App.Views.TemplateViews.BaseDataTemplate;

namespace PRIBEZA.App.Views.AgentDetails
{
    /// <summary>
    /// A row of a title over its value.
    /// </summary>
    public class TitleValueTemplate : TemplateView
    {
        public TitleValueTemplate()
        {
            var title = new Label { FontAttributes = FontAttributes.Bold };
            title.SetBinding(Label.TextProperty, "Title");
            var value = new Label();
            value.SetBinding(Label.TextProperty, "Value");
            // Children are laid out top to bottom in the order given, so the title always sits
            // above the value.
            Content = new StackLayout { Children = { title, value } };
        }
    }
}
