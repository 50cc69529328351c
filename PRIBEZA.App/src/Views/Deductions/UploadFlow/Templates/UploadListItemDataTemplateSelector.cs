using System;
using System.Collections.Generic;
using PRIBEZA.App.Models.Deductions;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow.Templates
{
    /// <summary>
    /// Picks the row for a ListItemTemplateModel: rows with a Tapped action show their title,
    /// descriptions and value and run the action when tapped; rows without one are headings, in
    /// bold.
    /// </summary>
    public class UploadListItemDataTemplateSelector : DataTemplateSelector
    {
        private readonly Func<Binding> _pagePadding;
        private readonly Dictionary<bool, DataTemplate> _templates = new Dictionary<bool, DataTemplate>();

        /// <summary>
        /// The padding binding gives each row the page's padding; rows need no safe area of their own.
        /// </summary>
        public UploadListItemDataTemplateSelector(Func<Binding> pagePadding = null, Func<Binding> hasSafeArea = null)
        {
            _pagePadding = pagePadding;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A row with no action is a heading of the rows under it.
            var isHeader = (item as ListItemTemplateModel)?.Tapped == null;
            if (!_templates.TryGetValue(isHeader, out var template))
            {
                template = new DataTemplate(() => CreateRow(isHeader));
                _templates[isHeader] = template;
            }

            return template;
        }

        private View CreateRow(bool isHeader)
        {
            var fontAttributes = isHeader ? FontAttributes.Bold : FontAttributes.None;
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(0, 8) };
            var texts = new StackLayout { Spacing = 2, HorizontalOptions = LayoutOptions.FillAndExpand };
            foreach (var path in new[] { nameof(ListItemTemplateModel.Title), nameof(ListItemTemplateModel.Description), nameof(ListItemTemplateModel.Description1) })
            {
                var label = new Label { FontAttributes = fontAttributes };
                label.SetBinding(Label.TextProperty, path);
                label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: new Converters.NotNullOrWhiteSpaceConverter()));
                texts.Children.Add(label);
            }

            var value = new Label { FontAttributes = fontAttributes, HorizontalTextAlignment = TextAlignment.End };
            value.SetBinding(Label.TextProperty, nameof(ListItemTemplateModel.DisplayValue));
            value.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ListItemTemplateModel.DisplayValue), converter: new Converters.NotNullOrWhiteSpaceConverter()));
            row.Children.Add(texts);
            row.Children.Add(value);

            if (_pagePadding != null)
            {
                row.SetBinding(Layout.PaddingProperty, _pagePadding());
            }

            if (!isHeader)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => ((sender as View)?.BindingContext as ListItemTemplateModel)?.Tapped?.Invoke();
                row.GestureRecognizers.Add(tap);
            }

            return row;
        }
    }
}
