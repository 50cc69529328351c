/*
 * Builds a help page from a screen's help content. The constructor keeps the screen's analytics
 * context and the condition list, has HelpViewModel parse the json, and then walks the resulting
 * items into one stack. The walk drops every item that fails its conditions, recurses into nested
 * views, and turns lists, alerts and labels into controls through HelpItemManager. A Title item
 * replaces the default page title "Help". The analytics names come from the screen being helped,
 * so help views appear under that screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Components;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.HelpContent;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Help;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using static PRIBEZA.App.Models.Services.HelpContentModel;

namespace PRIBEZA.App.Views.Help
{
    /// <summary>
    /// The help for a screen, built from its help content: a title, text, lists and alerts, each
    /// shown only where it meets the screen's conditions.
    /// </summary>
    public class HelpView : BaseContentPage<HelpViewModel>
    {
        private readonly List<string> _conditions;
        private readonly Func<AnalyticsContext> _screenAnalyticsContext;

        /// <summary>
        /// For example, a ScreenName of "Settings" gives "Settings Help". With no context or no
        /// name, the result is " Help".
        /// </summary>
        public override string AnalyticsScreenName => $"{_screenAnalyticsContext?.Invoke()?.ScreenName} Help";
        public override FeatureName AnalyticsFeatureName => _screenAnalyticsContext?.Invoke()?.FeatureName ?? FeatureName.Default;

        /// <summary>
        /// analyticsContext is the context of the screen the help is for; json is its help content.
        /// </summary>
        public HelpView(Func<AnalyticsContext> analyticsContext, string json, List<string> conditions)
        {
            _screenAnalyticsContext = analyticsContext;
            // A null list becomes empty. The same list instance goes to the view model and to
            // every filter in AddItems.
            _conditions = conditions ?? new List<string>();
            BindingContext = ViewModel = new HelpViewModel(AnalyticsContext, json, _conditions);
            Title = "Help";

            var body = new StackLayout { Spacing = BaseSpacing };
            AddItems(body, ViewModel.HelpItems);
            Content = new ScrollViewComponent { BodyContent = body };
        }

        private void AddItems(StackLayout layout, IEnumerable<HelpItemModel> items)
        {
            // A failing item is skipped together with all its nested content.
            foreach (var item in items.Where(x => x.MeetsConditions(_conditions)))
            {
                // Item types not matched here add nothing.
                switch (item.ItemType)
                {
                    case ItemType.Title:
                        // Joins the text of the ContentItemModel children with no separator and
                        // ignores other child types. If several Title items pass, the last one
                        // wins.
                        Title = string.Concat(item.Content.OfType<ContentItemModel>().Select(x => x.Text));
                        break;
                    case ItemType.View:
                        // Recursing into the same layout flattens nested views, and each child is
                        // checked against the conditions again.
                        AddItems(layout, item.Content.OfType<HelpItemModel>());
                        break;
                    case ItemType.OrderedList:
                        // Ordered lists pass 0 and true to CreateListItems, while unordered lists
                        // take its defaults.
                        layout.Children.Add(HelpItemManager.CreateListItems(item, _conditions, 0, true));
                        break;
                    case ItemType.UnorderedList:
                        layout.Children.Add(HelpItemManager.CreateListItems(item, _conditions));
                        break;
                    case ItemType.InformationAlert:
                    case ItemType.SuccessAlert:
                    case ItemType.WarningAlert:
                    case ItemType.ErrorAlert:
                        // All four alert kinds share one builder, which receives the item and
                        // therefore its type.
                        layout.Children.Add(HelpItemManager.CreateAlert(item));
                        break;
                    case ItemType.Label:
                        layout.Children.Add(HelpItemManager.CreateLabel(item));
                        break;
                }
            }
        }
    }
}
