// Stands in for the device's screen and touch: prints the page on top as numbered text and carries
// out typed commands as taps and input. It knows no page of the app, only Xamarin.Forms' views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PRIBEZA.App.Linux
{
    /// <summary>
    /// The app's screen as text; call it on the main thread.
    /// </summary>
    public sealed class TextScreen
    {
        private readonly List<object> _prompts = new List<object>();
        private readonly List<Line> _lines = new List<Line>();
        private readonly List<ToolbarItem> _toolbar = new List<ToolbarItem>();
        private Page _shown;

        /// <summary>
        /// Listens for the alerts, action sheets and prompts the app's pages raise.
        /// </summary>
        public TextScreen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => _prompts.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => _prompts.Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => _prompts.Add(args));
        }

        /// <summary>
        /// What the device's back button does when no prompt is open; by default the top popup
        /// closes, or the top page handles it as Forms' Android platform lets it.
        /// </summary>
        public Func<Task> Back { get; set; }

        private static Application App => Application.Current;

        /// <summary>
        /// A loading overlay's text, shown over the page while set.
        /// </summary>
        public string Overlay { get; set; }

        /// <summary>
        /// The page on top: a popup, else the top modal page, else the main page; inside
        /// navigation, tabbed and flyout pages, the page they show.
        /// </summary>
        public Page TopPage
        {
            get
            {
                var popups = PopupNavigation.Instance.PopupStack;
                if (popups.Count > 0)
                {
                    return popups[popups.Count - 1];
                }
                var modals = App.NavigationProxy.ModalStack;
                return Shown(modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage);
            }
        }

        /// <summary>
        /// Lets the page on top know it is shown, as the platform does when a page comes into view,
        /// and the page it replaced that it is gone. Returns whether the page changed.
        /// </summary>
        public bool Present()
        {
            var modals = App.NavigationProxy.ModalStack;
            var root = modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage;
            var page = Shown(root);
            if (page == _shown || page == null)
            {
                return false;
            }
            _shown?.SendDisappearing();
            _shown = page;
            for (Element e = page; e is Page p; e = e.Parent)
            {
                p.IsPlatformEnabled = true;
            }
            App.MainPage.IsPlatformEnabled = true;
            root.SendAppearing();
            page.SendAppearing();
            return true;
        }

        /// <summary>
        /// The open prompt, or the top page: title, toolbar and a numbered list of what is on it.
        /// </summary>
        public string Render()
        {
            var text = new StringBuilder();
            _lines.Clear();
            _toolbar.Clear();
            if (_prompts.Count > 0)
            {
                // Only the oldest open prompt is shown and answered here; on the device a dialog
                // raised later lies on top of the earlier ones.
                RenderPrompt(_prompts[0], text);
                return text.ToString();
            }
            var page = TopPage;
            if (page == null)
            {
                return "(no page)\n";
            }
            page.IsPlatformEnabled = true;
            text.Append("== ").Append(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title).Append(" ==\n");
            for (Element e = page; e is Page p; e = e.Parent)
            {
                _toolbar.AddRange(p.ToolbarItems.Where(x => !_toolbar.Contains(x)));
            }
            if (Overlay != null)
            {
                text.Append("(loading: ").Append(Overlay).Append(")\n");
            }
            if (_toolbar.Count > 0)
            {
                text.Append("toolbar: ").Append(string.Join("  ", _toolbar.Select((x, i) => $"{i + 1}) {x.Text}{(x.IsEnabled ? "" : " (disabled)")}"))).Append('\n');
            }
            var lines = new List<string>();
            // Every element whose IsVisible is true is listed, whatever its size, clipping or
            // scroll position, since nothing here lays the page out; the device's screen shows
            // only what fits.
            Walk(page is ContentPage content ? content.Content : page, lines, false);
            for (int i = 0; i < lines.Count; i++)
            {
                text.Append(i + 1).Append(". ").Append(lines[i]).Append('\n');
            }
            return text.ToString();
        }

        /// <summary>
        /// Carries out one command; returns what went wrong, or null.
        /// </summary>
        public async Task<string> Execute(string command)
        {
            var parts = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0] == "show")
            {
                return null;
            }
            if (parts[0] == "answer")
            {
                return _prompts.Count == 0 ? "no prompt is open" : Answer(_prompts[0], command.Trim().Substring(6).Trim());
            }
            if (parts[0] == "back")
            {
                if (_prompts.Count > 0)
                {
                    return Answer(_prompts[0], null);
                }
                await (Back ?? PressBack)();
                return null;
            }
            if (_prompts.Count > 0)
            {
                return "answer the prompt first";
            }
            if (parts.Length < 2 || !int.TryParse(parts[1], out var number) || number < 1)
            {
                return "usage: tap|type|pick|toggle|date|toolbar N [value], back, answer <text>, show, quit";
            }
            if (parts[0] == "toolbar")
            {
                if (number > _toolbar.Count)
                {
                    return "no such toolbar item";
                }
                if (!_toolbar[number - 1].IsEnabled)
                {
                    return "it is disabled";
                }
                ((IMenuItemController)_toolbar[number - 1]).Activate();
                return null;
            }
            if (number > _lines.Count)
            {
                return "no such line";
            }
            var line = _lines[number - 1];
            var value = parts.Length > 2 ? parts[2] : string.Empty;
            if (line.Disabled)
            {
                return "it is disabled";
            }
            switch (parts[0])
            {
                case "tap":
                    return line.Tap == null ? "nothing happens on tap" : line.Tap();
                case "toggle":
                    return line.Toggle == null ? "it has no switch" : line.Toggle();
                case "type":
                    return line.Type == null ? "it takes no text" : line.Type(value);
                case "pick":
                    return line.Element is Picker picker && int.TryParse(value, out var index) && index >= 0 && index < picker.Items.Count
                        ? Set(picker, Picker.SelectedIndexProperty, index)
                        : "pick N <index of the option>";
                case "date":
                    return line.Element is DatePicker datePicker && DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                        ? Set(datePicker, DatePicker.DateProperty, date)
                        : "date N yyyy-mm-dd";
                default:
                    return $"unknown command {parts[0]}";
            }
        }

        /// <summary>
        /// The back button as Forms' Android platform handles it: the top popup closes, else the top
        /// modal page or the main page handles it.
        /// </summary>
        public Task PressBack()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                // A popup closes unless its own page overrides the back button and keeps it open.
                var popup = popups[popups.Count - 1];
                var handles = popup.GetType().GetMethod("OnBackButtonPressed", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType.IsSubclassOf(typeof(PopupPage));
                return handles && popup.SendBackButtonPressed() ? Task.CompletedTask : PopupNavigation.Instance.PopAsync();
            }
            var modals = App.NavigationProxy.ModalStack;
            if (modals.Count > 0)
            {
                return modals[modals.Count - 1].SendBackButtonPressed() ? Task.CompletedTask : App.NavigationProxy.PopModalAsync();
            }
            // A back press the main page does not handle does nothing here; on Android, Forms
            // passes it on to the activity, which then finishes.
            App.MainPage?.SendBackButtonPressed();
            return Task.CompletedTask;
        }

        private static Page Shown(Page page)
        {
            switch (page)
            {
                case NavigationPage navigationPage:
                    return Shown(navigationPage.CurrentPage);
                case TabbedPage tabbedPage:
                    return Shown(tabbedPage.CurrentPage);
                case FlyoutPage flyoutPage:
                    return Shown(flyoutPage.IsPresented ? flyoutPage.Flyout : flyoutPage.Detail);
                default:
                    return page;
            }
        }

        private static void RenderPrompt(object prompt, StringBuilder text)
        {
            switch (prompt)
            {
                case AlertArguments alert:
                    text.Append("== alert: ").Append(alert.Title).Append(" ==\n").Append(alert.Message).Append('\n');
                    text.Append("answer: ").Append(string.Join(" | ", new[] { alert.Accept, alert.Cancel }.Where(x => x != null))).Append('\n');
                    break;
                case ActionSheetArguments sheet:
                    text.Append("== choose: ").Append(sheet.Title).Append(" ==\n");
                    text.Append("answer: ").Append(string.Join(" | ", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(x => x != null))).Append('\n');
                    break;
                case PromptArguments input:
                    text.Append("== prompt: ").Append(input.Title).Append(" ==\n").Append(input.Message).Append('\n');
                    text.Append("answer: <text> | ").Append(input.Cancel).Append('\n');
                    break;
            }
        }

        private string Answer(object prompt, string answer)
        {
            bool Is(string label) => label != null && string.Equals(label, answer, StringComparison.OrdinalIgnoreCase);
            switch (prompt)
            {
                case AlertArguments alert when answer == null || Is(alert.Cancel) || Is(alert.Accept):
                    _prompts.RemoveAt(0);
                    alert.SetResult(answer != null && Is(alert.Accept));
                    return null;
                case ActionSheetArguments sheet when answer == null || sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Any(Is):
                    _prompts.RemoveAt(0);
                    sheet.SetResult(answer == null ? sheet.Cancel : sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).First(Is));
                    return null;
                case PromptArguments input:
                    _prompts.RemoveAt(0);
                    // Text equal to the Cancel label, in any case, counts as Cancel and gives
                    // null, and MaxLength is not applied. On the device any text can be accepted,
                    // and the field stops at MaxLength characters.
                    input.SetResult(answer == null || Is(input.Cancel) ? null : answer);
                    return null;
                default:
                    return "answer with one of the listed choices";
            }
        }

        /// <summary>
        /// Lists what the element shows; inside a list item or a tappable area, whose text is
        /// already on its own line, only the controls are listed.
        /// </summary>
        private void Walk(Element element, List<string> lines, bool controlsOnly)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var taps = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            var line = new Line { Element = element, Disabled = element is VisualElement v && !v.IsEnabled };
            switch (element)
            {
                case Label label:
                    if (taps.Count > 0)
                    {
                        Add(lines, line, $"({LabelText(label)})", Tapper(label, taps));
                    }
                    else if (!controlsOnly && !string.IsNullOrWhiteSpace(LabelText(label)))
                    {
                        Add(lines, line, LabelText(label));
                    }
                    foreach (var span in label.FormattedText?.Spans.Where(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? Enumerable.Empty<Span>())
                    {
                        Add(lines, new Line { Element = span }, $"({span.Text})", Tapper(label, span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()));
                    }
                    return;
                case Button button:
                    // Only Clicked is raised here, with no Pressed or Released, whereas a touch on
                    // the device's button raises all three.
                    Add(lines, line, $"[ {button.Text} ]", () => Run(() => ((IButtonController)button).SendClicked()));
                    return;
                case ImageButton imageButton:
                    Add(lines, line, $"[ {AutomationProperties.GetName(imageButton) ?? imageButton.Source?.ToString() ?? "image"} ]", () => Run(() => ((IButtonController)imageButton).SendClicked()));
                    return;
                case SearchBar searchBar:
                    line.Type = text => Input(searchBar, SearchBar.TextProperty, text, () => ((ISearchBarController)searchBar).OnSearchButtonPressed());
                    Add(lines, line, $"search '{searchBar.Placeholder}': {searchBar.Text}");
                    return;
                case InputView input:
                    var kind = input is Editor ? "editor" : "entry";
                    var shown = input is Entry secret && secret.IsPassword ? new string('*', input.Text?.Length ?? 0) : input.Text;
                    line.Type = text => Input(input, InputView.TextProperty, text, () =>
                    {
                        (input as IEntryController)?.SendCompleted();
                        (input as IEditorController)?.SendCompleted();
                    });
                    Add(lines, line, $"{kind} '{input.Placeholder}': {shown}");
                    return;
                case Switch toggle:
                    line.Toggle = () => Set(toggle, Switch.IsToggledProperty, !toggle.IsToggled);
                    Add(lines, line, $"switch: {(toggle.IsToggled ? "on" : "off")}", line.Toggle);
                    return;
                case CheckBox checkBox:
                    line.Toggle = () => Set(checkBox, CheckBox.IsCheckedProperty, !checkBox.IsChecked);
                    Add(lines, line, $"checkbox: [{(checkBox.IsChecked ? "x" : " ")}]", line.Toggle);
                    return;
                case RadioButton radio:
                    line.Toggle = () => Set(radio, RadioButton.IsCheckedProperty, true);
                    Add(lines, line, $"({(radio.IsChecked ? "o" : " ")}) {radio.Content}", line.Toggle);
                    return;
                case Picker picker:
                    Add(lines, line, $"picker '{picker.Title}': {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")}  [{string.Join(" | ", picker.Items.Select((x, i) => $"{i} {x}"))}]");
                    return;
                case DatePicker datePicker:
                    Add(lines, line, $"date: {datePicker.Date:yyyy-MM-dd}");
                    return;
                case Slider slider:
                    // The typed number is set in one step, so ValueChanged fires once, whereas
                    // dragging the device's slider raises it for many values on the way.
                    line.Type = text => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? Set(slider, Slider.ValueProperty, number) : "type N <number>";
                    Add(lines, line, $"slider: {slider.Value} ({slider.Minimum}..{slider.Maximum})");
                    return;
                case Stepper stepper:
                    // Any number is set at once, whereas the device's stepper moves only by
                    // Increment, one press at a time.
                    line.Type = text => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? Set(stepper, Stepper.ValueProperty, number) : "type N <number>";
                    Add(lines, line, $"stepper: {stepper.Value}");
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning && !controlsOnly)
                    {
                        Add(lines, line, "(busy)");
                    }
                    return;
                case WebView web:
                    Add(lines, line, $"web: {(web.Source as UrlWebViewSource)?.Url ?? "page"}");
                    return;
                case ListView listView:
                    WalkList(listView, lines);
                    return;
                case ItemsView itemsView:
                    WalkItems(itemsView, lines);
                    return;
            }
            if (taps?.Count > 0)
            {
                Add(lines, line, $"({Summary(element)})", Tapper((View)element, taps));
                controlsOnly = true;
            }
            foreach (var child in element.LogicalChildren)
            {
                Walk(child, lines, controlsOnly);
            }
        }

        private void WalkList(ListView listView, List<string> lines)
        {
            WalkHeader(listView.HeaderElement, lines);
            var cells = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            var groups = listView.IsGroupingEnabled ? Enumerable.Range(0, cells.Count).Select(g => cells.GetGroup(g)).ToList() : new List<ITemplatedItemsList<Cell>> { cells };
            for (int g = 0; g < groups.Count; g++)
            {
                if (listView.IsGroupingEnabled && groups[g].HeaderContent != null)
                {
                    Add(lines, new Line(), $"-- {CellText(groups[g].HeaderContent)} --");
                }
                for (int i = 0; i < groups[g].Count; i++)
                {
                    var cell = groups[g][i];
                    int group = g, index = i;
                    Add(lines, new Line { Element = cell, Disabled = !cell.IsEnabled }, $"item: {CellText(cell)}", () => Run(() =>
                    {
                        if (listView.IsGroupingEnabled)
                        {
                            listView.NotifyRowTapped(group, index, cell);
                        }
                        else
                        {
                            listView.NotifyRowTapped(index, cell);
                        }
                    }));
                    if (cell is ViewCell viewCell)
                    {
                        Walk(viewCell.View, lines, true);
                    }
                }
            }
            WalkHeader(listView.FooterElement, lines);
        }

        private void WalkItems(ItemsView itemsView, List<string> lines)
        {
            var structured = itemsView as StructuredItemsView;
            WalkHeader(Realise(structured?.Header, structured?.HeaderTemplate, itemsView), lines);
            var items = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (itemsView is CarouselView carousel)
            {
                // a carousel shows one item at a time: the one at its position
                if (carousel.Position >= 0 && carousel.Position < items.Count)
                {
                    Walk(Realise(items[carousel.Position], carousel.ItemTemplate, carousel), lines, false);
                }
                return;
            }
            if (items.Count == 0)
            {
                WalkHeader(Realise(itemsView.EmptyView, itemsView.EmptyViewTemplate, itemsView), lines);
            }
            foreach (var item in items)
            {
                // A new view is built from the template for each item at every render. A value
                // typed into it that is not bound to the item is gone at the next render, unlike
                // the device's CollectionView, which keeps an item's view while it stays on
                // screen.
                var view = Realise(item, itemsView.ItemTemplate, itemsView);
                var taps = (view as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? new List<TapGestureRecognizer>();
                Func<string> tap = null;
                if (taps.Count > 0)
                {
                    tap = Tapper((View)view, taps);
                }
                else if (itemsView is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                {
                    tap = () => Run(() =>
                    {
                        if (selectable.SelectionMode == SelectionMode.Multiple)
                        {
                            // In Multiple mode a tap only adds the item, so tapping a selected
                            // item again adds it a second time; on the device such a tap removes
                            // it from SelectedItems.
                            selectable.SelectedItems.Add(item);
                        }
                        else
                        {
                            // Clearing first makes every tap raise SelectionChanged twice, first
                            // to null and then to the item, even for the item already selected. On
                            // the device a tap raises it once, with the earlier item as the
                            // previous selection.
                            selectable.SelectedItem = null;
                            selectable.SelectedItem = item;
                        }
                    });
                }
                Add(lines, new Line { Element = view }, $"item: {Summary(view)}", tap);
                Walk(view, lines, true);
            }
            WalkHeader(Realise(structured?.Footer, structured?.FooterTemplate, itemsView), lines);
        }

        private void WalkHeader(Element header, List<string> lines)
        {
            if (header is View)
            {
                Walk(header, lines, false);
            }
            else if (header != null)
            {
                Add(lines, new Line(), Summary(header));
            }
        }

        /// <summary>
        /// Builds the view a list shows for an item: the item itself when it is a view, else its
        /// template's content bound to it, else a label with its text.
        /// </summary>
        private static Element Realise(object item, DataTemplate template, Element list)
        {
            if (item == null || item is Element)
            {
                return item as Element;
            }
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, list);
            }
            var content = template?.CreateContent() ?? new Label { Text = item.ToString() };
            var view = content is ViewCell cell ? cell.View : (Element)content;
            view.BindingContext = item;
            view.Parent = list;
            return view;
        }

        private static string LabelText(Label label) => label.FormattedText != null
            ? string.Concat(label.FormattedText.Spans.Select(x => x.Text))
            : label.Text;

        private static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell:
                    return string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(x => !string.IsNullOrEmpty(x)));
                case SwitchCell switchCell:
                    return $"{switchCell.Text}: {(switchCell.On ? "on" : "off")}";
                case EntryCell entryCell:
                    return $"{entryCell.Label}: {entryCell.Text}";
                case ViewCell viewCell:
                    return Summary(viewCell.View);
                default:
                    return cell?.ToString();
            }
        }

        /// <summary>
        /// The visible text inside an element, joined.
        /// </summary>
        private static string Summary(Element element)
        {
            var texts = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement v && !v.IsVisible)
                {
                    return;
                }
                if (e is Label label && !string.IsNullOrWhiteSpace(LabelText(label)))
                {
                    texts.Add(LabelText(label).Trim());
                }
                else if (e is Button button)
                {
                    texts.Add(button.Text);
                }
                foreach (var child in e.LogicalChildren)
                {
                    Collect(child);
                }
            }
            Collect(element);
            return texts.Count > 0 ? string.Join(" | ", texts) : (AutomationProperties.GetName(element) ?? element.BindingContext?.ToString() ?? element.GetType().Name);
        }

        private void Add(List<string> lines, Line line, string text, Func<string> tap = null)
        {
            line.Tap = line.Tap ?? tap;
            _lines.Add(line);
            lines.Add(text + (line.Disabled ? " (disabled)" : string.Empty));
        }

        /// <summary>
        /// Every tap recognizer on the view fires on one tap, whatever its NumberOfTapsRequired; on
        /// the device a recognizer that needs two taps fires only on a double tap.
        /// </summary>
        private static Func<string> Tapper(View view, List<TapGestureRecognizer> taps) => () => Run(() => taps.ForEach(x => x.SendTapped(view)));

        private static string Run(Action action)
        {
            action();
            return null;
        }

        private static string Set(BindableObject element, BindableProperty property, object value)
        {
            ((IElementController)element).SetValueFromRenderer(property, value);
            return null;
        }

        /// <summary>
        /// Types as the keyboard does: focus, the text, the return key, then focus leaves.
        /// </summary>
        private static string Input(VisualElement input, BindableProperty property, string text, Action complete)
        {
            ((IElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            Set(input, property, text);
            complete();
            ((IElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            return null;
        }

        /// <summary>
        /// One numbered line and what its commands do.
        /// </summary>
        private sealed class Line
        {
            public Element Element;
            public bool Disabled;
            public Func<string> Tap;
            public Func<string> Toggle;
            public Func<string, string> Type;
        }
    }
}
