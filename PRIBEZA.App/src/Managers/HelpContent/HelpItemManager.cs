/*
 * Builds Xamarin.Forms views from HelpItemModel trees: inline alerts, labels, and nested bulleted
 * or numbered lists. Each ContentItemModel entry becomes a Span. Its style sets colour and size,
 * and its attributes OR in underline, bold and italic. CreateListItems walks nested HelpItemModel
 * entries and drops those that fail the supplied conditions. It recurses into sub-lists one
 * nesting level deeper and turns list items into bullet rows through CreateBulletpoint. An item
 * with a Link gets a tap gesture that opens it in the in-app browser, and AccessibilityText
 * replaces what screen readers announce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Components;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Accessibility;
using PRIBEZA.App.Models.Services;
using static PRIBEZA.App.Models.Services.HelpContentModel;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Managers.HelpContent
{
    using Attributes = PRIBEZA.App.Models.Services.Attributes;
    using Styles = PRIBEZA.App.Models.Services.Styles;

    public class HelpItemManager
    {
        /// <summary>
        /// The bullet glyph depends on nesting depth. Level 1 uses _bullet2, level 2 uses _bullet3,
        /// and level 0 or deeper than 2 uses _bullet1. The latter two glyphs are chosen per
        /// platform through OnPlatform.
        /// </summary>
        static string _bullet1 = "•";
        static string _bullet2 = DeviceUtilities.OnPlatform<string>("◦", "○");
        static string _bullet3 = DeviceUtilities.OnPlatform<string>("•", "▪");

        public static InlineAlertComponent CreateAlert(HelpItemModel item)
        {
            // Item types other than the four alert kinds leave the level at None.
            var alertType = AlertLevel.None;
            var header = string.Empty;
            var body = new FormattedString();

            switch (item.ItemType)
            {
                case ItemType.InformationAlert:
                    alertType = AlertLevel.Information;
                    break;
                case ItemType.SuccessAlert:
                    alertType = AlertLevel.Success;
                    break;
                case ItemType.WarningAlert:
                    alertType = AlertLevel.Warning;
                    break;
                case ItemType.ErrorAlert:
                    alertType = AlertLevel.Error;
                    break;
            }

            foreach (var i in item.Content)
            {
                // Entries that are not ContentItemModel, such as nested help items, add nothing to
                // an alert.
                if (i is ContentItemModel contentItem)
                {
                    var span = new Span();
                    // Attributes are OR-ed in before the style switch, so several can combine on
                    // one span.
                    foreach (var attribute in contentItem.Attributes)
                    {
                        switch (attribute)
                        {
                            case Attributes.Underline:
                                span.TextDecorations |= TextDecorations.Underline;
                                break;
                            case Attributes.Bold:
                                span.FontAttributes |= FontAttributes.Bold;
                                break;
                            case Attributes.Italic:
                                span.FontAttributes |= FontAttributes.Italic;
                                break;
                        }
                    }

                    switch (contentItem.Style)
                    {
                        // A Heading entry becomes the alert header instead of a span, so its
                        // attributes are dropped. If there are several headings, the last one
                        // wins. If there are none, the header stays empty.
                        case Styles.Heading:
                            header = contentItem.Text;
                            break;
                        case Styles.Link:
                            span.Text = contentItem.Text;
                            span.TextColor = Color.FromHex("#002341");
                            body.Spans.Add(span);
                            break;
                        default:
                            span.Text = contentItem.Text;
                            span.TextColor = Color.FromHex("#333333");
                            body.Spans.Add(span);
                            break;
                    }
                }
            }

            var alert = new InlineAlertComponent(header, body, alertType);

            // AccessibilityText is set only when given, so otherwise the component's own value is
            // kept.
            if (!item.AccessibilityText.IsNullOrEmpty())
            {
                alert.AccessibilityText = item.AccessibilityText;
            }

            if (!item.Link.IsNullOrEmpty())
            {
                alert.AddTapGestureRecognizer(new Command(async () =>
                   {
                       await AppNavigation.OpenInAppBrowser(item.Link, null);
                   }));
            }

            return alert;
        }

        public static StackLayout CreateListItems(HelpItemModel item, List<string> conditions, int nestedLevel = 0, bool isOrdered = false)
        {
            // The counter is local to this call. Each ordered list restarts at 1, and a nested
            // sub-list does not advance its parent's count.
            var alphaCounter = 0;
            var layout = new StackLayout();

            foreach (var listItem in item.Content)
            {
                if (listItem is HelpItemModel helpItem)
                {
                    // An item that fails its conditions is skipped along with all of its children,
                    // and it does not advance the numbering.
                    if (helpItem.MeetsConditions(conditions))
                    {
                        // Entries of any other item type inside a list produce nothing.
                        switch (helpItem.ItemType)
                        {
                            case ItemType.OrderedList:
                                // For example, a top-level call at level 0 passes level 1 here, so
                                // that sub-list's items show _bullet2 or, if the sub-list is
                                // ordered, numbers.
                                layout.Children.Add(CreateListItems(helpItem, conditions, nestedLevel + 1, true));

                                break;
                            case ItemType.UnorderedList:
                                layout.Children.Add(CreateListItems(helpItem, conditions, nestedLevel + 1));
                                break;
                            case ItemType.ListItem:
                                {
                                    if (isOrdered)
                                    {
                                        // The pre-increment makes the first ordered item 1. A
                                        // number of 0 would make CreateBulletpoint draw a plain
                                        // bullet.
                                        layout.Children.Add(CreateBulletpoint(helpItem, nestedLevel, ++alphaCounter));
                                    }
                                    else
                                    {
                                        layout.Children.Add(CreateBulletpoint(helpItem, nestedLevel));
                                    }

                                    break;
                                }
                        }
                    }
                }
            }

            return layout;
        }

        public static CustomLabel CreateLabel(HelpItemModel item)
        {
            var label = new CustomLabel();
            if (item.Content.Count > 0)
            {
                // The cast assumes the first content entry is a ContentItemModel. A Heading makes
                // the label an accessibility header; a Subheading changes only its margin.
                if (((ContentItemModel)item.Content.FirstOrDefault()).Style is Styles.Heading)
                {
                    label.IsAccessibilityHeader = true;
                }
                else if (((ContentItemModel)item.Content.FirstOrDefault()).Style == Styles.Subheading)
                {
                    // The negative bottom margin pulls the next view 15 units up under a
                    // subheading.
                    label.Margin = new Thickness(0, 0, 0, -15);
                }
            }

            label.FormattedText = CreateFormattedString(item);

            if (!item.Link.IsNullOrEmpty())
            {
                label.AddTapGestureRecognizer(new Command(async () =>
                   {
                       await AppNavigation.OpenInAppBrowser(item.Link, null);
                   }));
            }

            if (!item.AccessibilityText.IsNullOrEmpty())
            {
                // The readout replacement maps the label's visible text (Text, or the formatted
                // text's string when Text is empty) to the item's AccessibilityText.
                label.AccessibilitySettings = new AccessibilitySettingsItem
                {
                    ReplaceReadoutTextSettings = new List<ReplaceReadoutTextSettingsItem>
                    {
                        new ReplaceReadoutTextSettingsItem((label.Text.IsNullOrEmpty() ? label.FormattedText.ToString() : label.Text), item.AccessibilityText, null)
                    }
                };
            }

            return label;
        }

        public static Grid CreateBulletpoint(HelpItemModel item, int nestedLevel, int number = 0)
        {
            const double spacing = 10;
            CustomLabel bullet = new CustomLabel();
            CustomLabel contentLabel = new CustomLabel();

            StackLayout contentLayout = new StackLayout();

            // A non-zero number shows as, for example, "3." instead of a glyph.
            if (number != 0)
            {
                bullet.Text = $"{number}.";
            }
            else
            {
                switch (nestedLevel)
                {
                    case 1:
                        bullet.Text = _bullet2;
                        break;
                    case 2:
                        bullet.Text = _bullet3;
                        break;
                    default:
                        bullet.Text = _bullet1;
                        break;
                }
            }

            bullet.FontAttributes = FontAttributes.Bold;
            // By operator precedence this is spacing * nestedLevel, plus 1. Level 2 gives a left
            // padding of 21, and the right padding is always 10.
            bullet.Padding = new Thickness(spacing * nestedLevel + 1, 0, spacing, 0);
            bullet.TextColor = Color.FromHex("#333333");

            // The bullet and the text share the medium named size, so the bullet matches the line
            // it marks.
            contentLabel.FontSize = bullet.FontSize = FontService.GetNamedSize(NamedSize.Medium);
            contentLabel.FormattedText = CreateFormattedString(item);

            contentLayout.Children.Add(contentLabel);

            // The first column sizes itself to the bullet, and the second takes the remaining
            // width so long text wraps beside it.
            var listItemLayout = new Grid
            {
                RowDefinitions = { new RowDefinition() },
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }, new ColumnDefinition() }
            };

            listItemLayout.Children.Add(bullet, 0, 0);
            listItemLayout.Children.Add(contentLayout, 1, 0);

            if (!item.Link.IsNullOrEmpty())
            {
                listItemLayout.AddTapGestureRecognizer(new Command(async () =>
                   {
                       await AppNavigation.OpenInAppBrowser(item.Link, null);
                   }));
            }

            if (!item.AccessibilityText.IsNullOrEmpty())
            {
                // For number 2 and text "Pay slips" the name is "Bulletpoint 2, Pay slips". An
                // unnumbered item gives "Bulletpoint , Pay slips".
                AutomationProperties.SetName(listItemLayout, $"Bulletpoint {(number > 0 ? number.ToString() : string.Empty)}, {item.AccessibilityText}");
            }
            else
            {
                AutomationProperties.SetName(listItemLayout, $"Bulletpoint {(number > 0 ? number.ToString() : string.Empty)}, {(contentLabel.Text.IsNullOrEmpty() ? contentLabel.FormattedText : contentLabel.Text)}");
            }

            // Only the grid stays in the accessibility tree, so a screen reader announces each row
            // once by its name and does not read the bullet and text separately.
            AutomationProperties.SetIsInAccessibleTree(listItemLayout, true);
            AutomationProperties.SetIsInAccessibleTree(contentLabel, false);
            AutomationProperties.SetIsInAccessibleTree(bullet, false);

            return listItemLayout;
        }

        /// <summary>
        /// Unlike CreateAlert, Heading entries stay in the string as large bold spans. The style is
        /// applied first, and attributes are OR-ed on top of it.
        /// </summary>
        static FormattedString CreateFormattedString(HelpItemModel item)
        {
            var formattedString = new FormattedString();

            foreach (var i in item.Content)
            {
                if (i is ContentItemModel contentItem)
                {
                    var span = new Span();
                    span.Text = contentItem.Text;

                    switch (contentItem.Style)
                    {
                        case Styles.Heading:
                            span.TextColor = Color.FromHex("#002341");
                            // Font sizes by style are Large for Heading, Header for Subheading,
                            // and Medium for Link and all other styles.
                            span.FontSize = Utilities.ServiceUtilities.FontService.GetNamedSize(NamedSize.Large);
                            span.FontAttributes |= FontAttributes.Bold;
                            break;
                        case Styles.Subheading:
                            span.TextColor = Color.FromHex("#002341");
                            span.FontSize = Utilities.ServiceUtilities.FontService.GetNamedSize(NamedSize.Header);
                            span.FontAttributes |= FontAttributes.Bold;
                            break;
                        case Styles.Link:
                            span.TextColor = Color.FromHex("#002341");
                            span.FontSize = Utilities.ServiceUtilities.FontService.GetNamedSize(NamedSize.Medium);
                            break;
                        default:
                            span.TextColor = Color.FromHex("#333333");
                            span.FontSize = Utilities.ServiceUtilities.FontService.GetNamedSize(NamedSize.Medium);
                            break;
                    }

                    foreach (var attribute in contentItem.Attributes)
                    {
                        switch (attribute)
                        {
                            case Attributes.Underline:
                                span.TextDecorations |= TextDecorations.Underline;
                                break;
                            case Attributes.Bold:
                                span.FontAttributes |= FontAttributes.Bold;
                                break;
                            case Attributes.Italic:
                                span.FontAttributes |= FontAttributes.Italic;
                                break;
                        }
                    }

                    formattedString.Spans.Add(span);
                }
            }

            return formattedString;
        }
    }
}
