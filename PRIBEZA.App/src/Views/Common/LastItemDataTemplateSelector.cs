/*
 * Picks LastItemTemplate for the item that equals the last element of the container's bindable
 * layout items source, and DefaultTemplate for every other item.
 */
using System.Linq;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Common
{
    public class LastItemDataTemplateSelector<T> : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }

        public DataTemplate LastItemTemplate { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var items = BindableLayout.GetItemsSource(container).Cast<T>();
            var itemObject = (T)item;
            // Matching uses Equals, so any item equal to the last one also gets LastItemTemplate.
            var isLast = itemObject.Equals(items.LastOrDefault());

            if (!isLast)
            {
                return DefaultTemplate;
            }

            return LastItemTemplate;
        }
    }

}
