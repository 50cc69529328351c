/*
 * Builds a row in code from three stacked labels bound by path name to the Title, Value and
 * Description of the item that becomes the binding context. The paths are plain strings, so a
 * renamed item property goes unnoticed at compile time.
 */
using Xamarin.Forms;
using TemplateView = PRIBEZA.App.Views.TemplateViews.BaseDataTemplate;

namespace PRIBEZA.App.Views.AgentDetails
{
    /// <summary>
    /// A row of a title over its value and a description.
    /// </summary>
    public class TitleValueDescriptionTemplate : TemplateView
    {
        public TitleValueDescriptionTemplate()
        {
            // Only the title is bold, and the order of the Children initializer is the order from
            // top to bottom on screen.
            var title = new Label { FontAttributes = FontAttributes.Bold };
            title.SetBinding(Label.TextProperty, "Title");
            var value = new Label();
            value.SetBinding(Label.TextProperty, "Value");
            var description = new Label();
            description.SetBinding(Label.TextProperty, "Description");
            Content = new StackLayout { Children = { title, value, description } };
        }
    }
}
