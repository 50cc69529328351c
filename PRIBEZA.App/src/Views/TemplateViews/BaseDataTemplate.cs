using Xamarin.Forms;

namespace PRIBEZA.App.Views.TemplateViews
{
    /// <summary>
    /// Base of the views that lists show per item. Each time an item is bound, the template sets
    /// the automation ids its children need.
    /// </summary>
    public class BaseDataTemplate : ContentView
    {
        /// <summary>
        /// Sets the automation ids of the template's children; templates override it as needed.
        /// </summary>
        public virtual void InitialiseAutomation()
        {
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            InitialiseAutomation();
        }
    }
}
