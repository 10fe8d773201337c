// Stand-in host: reads the page on the phone's screen as text and finds what a command names
// (the part of a phone's renderers that shows views and passes touches and typing back to them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// One thing on the screen: a printed line, the names it answers to, and what a command can do
    /// with it.
    /// </summary>
    public sealed class ScreenItem
    {
        public string Kind;
        public string Text;
        public List<string> Names = new List<string>();
        public int Depth;
        public Element Element;
        public Action Tap;
        public Action<string> Type;
        public Action Enter;
        public Action Toggle;
        public Func<string, bool> Pick;
        public string Line;
    }

    /// <summary>
    /// Walks the visible views of a page in order, as a screen reader would.
    /// </summary>
    public sealed class PageReader
    {
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        static readonly FieldInfo nameScopeNames = typeof(NameScope).GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic);

        readonly List<ScreenItem> items = new List<ScreenItem>();
        readonly Dictionary<Element, ScreenItem> actionByElement = new Dictionary<Element, ScreenItem>();
        readonly Dictionary<object, string> names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
        readonly HashSet<object> visited = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public IReadOnlyList<ScreenItem> Items => items;

        public PageReader(Page page)
        {
            ReadPage(page, 0);
        }

        public string Text
        {
            get
            {
                var builder = new StringBuilder();
                foreach (ScreenItem item in items.Where(i => i.Line != null))
                {
                    builder.Append(new string(' ', item.Depth * 2)).AppendLine(item.Line);
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// The element that a tap on this item reaches: the item's own action, or the nearest
        /// enclosing view with one (a tappable layout or a list row).
        /// </summary>
        public Action TapActionFor(ScreenItem item)
        {
            if (item.Tap != null)
            {
                return item.Tap;
            }

            for (Element element = item.Element?.Parent; element != null; element = element.Parent)
            {
                if (actionByElement.TryGetValue(element, out ScreenItem owner) && owner.Tap != null)
                {
                    return owner.Tap;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the first item, in screen order, whose text or name matches: exactly, then ignoring
        /// case, then as a part of its text.
        /// </summary>
        public ScreenItem Find(string target, Func<ScreenItem, bool> usable)
        {
            var candidates = items.Where(usable).ToList();
            Func<string, bool>[] tests =
            {
                s => s == target,
                s => string.Equals(s, target, StringComparison.OrdinalIgnoreCase),
                s => s.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0,
            };
            foreach (var test in tests)
            {
                ScreenItem match = candidates.FirstOrDefault(i => i.Names.Concat(new[] { i.Text }).Where(s => !string.IsNullOrEmpty(s)).Any(test));
                if (match != null)
                {
                    return match;
                }
            }

            return null;
        }

        void ReadPage(Page page, int depth)
        {
            AddNames(page);
            string title = string.IsNullOrEmpty(page.Title) ? string.Empty : " \"" + page.Title + "\"";
            Add(new ScreenItem { Kind = "page", Text = page.Title, Element = page, Depth = depth, Line = "== " + page.GetType().Name + title });

            foreach (ToolbarItem toolbarItem in page.ToolbarItems)
            {
                ToolbarItem current = toolbarItem;
                Add(new ScreenItem { Kind = "toolbar", Text = current.Text, Element = current, Depth = depth + 1, Tap = () => ((IMenuItemController)current).Activate(), Line = "toolbar" + Id(current) + ": " + current.Text });
            }

            switch (page)
            {
                case NavigationPage navigation:
                    if (navigation.CurrentPage != null)
                    {
                        ReadPage(navigation.CurrentPage, depth);
                    }

                    return;
                case TabbedPage tabbed:
                    foreach (Page child in tabbed.Children)
                    {
                        Page tab = child;
                        string mark = tab == tabbed.CurrentPage ? " (selected)" : string.Empty;
                        Add(new ScreenItem { Kind = "tab", Text = tab.Title, Element = tab, Depth = depth + 1, Tap = () => tabbed.CurrentPage = tab, Line = "tab: " + tab.Title + mark });
                    }

                    if (tabbed.CurrentPage != null)
                    {
                        ReadPage(tabbed.CurrentPage, depth + 1);
                    }

                    return;
                case CarouselPage carousel:
                    if (carousel.CurrentPage != null)
                    {
                        ReadPage(carousel.CurrentPage, depth + 1);
                    }

                    return;
                case FlyoutPage flyout:
                    ReadFlyout(depth, () => flyout.IsPresented, value => flyout.IsPresented = value, flyout.Flyout, flyout.Detail);
                    return;
            }

            foreach (Element child in page.LogicalChildren)
            {
                Read(child, depth + 1);
            }

            // Views that are not logical children but properties of a page from another library
            // (for example a popup's content).
            ReadViewProperties(page, depth + 1);
        }

        void ReadFlyout(int depth, Func<bool> isPresented, Action<bool> setPresented, Page menu, Page detail)
        {
            if (isPresented())
            {
                Add(new ScreenItem { Kind = "button", Text = "close menu", Depth = depth + 1, Tap = () => setPresented(false), Line = "button: close menu" });
                if (menu != null)
                {
                    ReadPage(menu, depth + 1);
                }
            }
            else
            {
                Add(new ScreenItem { Kind = "button", Text = "menu", Depth = depth + 1, Tap = () => setPresented(true), Line = "button: menu" });
                if (detail != null)
                {
                    ReadPage(detail, depth + 1);
                }
            }
        }

        void Read(Element element, int depth)
        {
            if (element == null || !visited.Add(element))
            {
                return;
            }

            AddNames(element);
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }

            string disabled = element is VisualElement v && !v.IsEnabled ? " (disabled)" : string.Empty;

            switch (element)
            {
                case Page page:
                    ReadPage(page, depth);
                    return;
                case Label label:
                    ReadLabel(label, depth, disabled);
                    return;
                case Button button:
                    bool imageOnly = string.IsNullOrEmpty(button.Text) && button.ImageSource != null;
                    string buttonText = imageOnly ? SourceText(button.ImageSource) : button.Text;
                    Add(new ScreenItem { Kind = "button", Text = buttonText, Element = button, Depth = depth, Tap = Enabled(button, () => { button.SendPressed(); button.SendReleased(); button.SendClicked(); }), Line = "button" + Id(button) + ": " + (imageOnly ? "image " : string.Empty) + buttonText + disabled });
                    return;
                case ImageButton imageButton:
                    Add(new ScreenItem { Kind = "button", Text = SourceText(imageButton.Source), Element = imageButton, Depth = depth, Tap = Enabled(imageButton, () => { imageButton.SendPressed(); imageButton.SendReleased(); imageButton.SendClicked(); }), Line = "button" + Id(imageButton) + ": image " + SourceText(imageButton.Source) + disabled });
                    return;
                case Entry entry:
                    ReadInput(entry, entry.Placeholder, entry.IsPassword, depth, disabled, () => entry.SendCompleted());
                    return;
                case SearchBar searchBar:
                    ReadInput(searchBar, searchBar.Placeholder, false, depth, disabled, () => searchBar.OnSearchButtonPressed());
                    return;
                case Editor editor:
                    ReadInput(editor, editor.Placeholder, false, depth, disabled, () => editor.SendCompleted());
                    return;
                case Switch toggle:
                    Add(new ScreenItem { Kind = "switch", Element = toggle, Depth = depth, Toggle = Enabled(toggle, () => { toggle.IsToggled = !toggle.IsToggled; }), Line = "switch" + Id(toggle) + ": " + (toggle.IsToggled ? "on" : "off") + disabled });
                    return;
                case CheckBox checkBox:
                    Add(new ScreenItem { Kind = "switch", Element = checkBox, Depth = depth, Toggle = Enabled(checkBox, () => { checkBox.IsChecked = !checkBox.IsChecked; }), Line = "checkbox" + Id(checkBox) + ": " + (checkBox.IsChecked ? "checked" : "unchecked") + disabled });
                    return;
                case Picker picker:
                    ReadPicker(picker, depth, disabled);
                    return;
                case DatePicker datePicker:
                    Add(new ScreenItem { Kind = "picker", Element = datePicker, Depth = depth, Pick = Picking(datePicker, text => { datePicker.Date = DateTime.Parse(text).Date; return DialogClosed(datePicker); }), Line = "date" + Id(datePicker) + ": " + datePicker.Date.ToString(string.IsNullOrEmpty(datePicker.Format) ? "d" : datePicker.Format) + disabled });
                    return;
                case TimePicker timePicker:
                    Add(new ScreenItem { Kind = "picker", Element = timePicker, Depth = depth, Pick = Picking(timePicker, text => { timePicker.Time = TimeSpan.Parse(text); return true; }), Line = "time" + Id(timePicker) + ": " + timePicker.Time + disabled });
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                    {
                        Add(new ScreenItem { Kind = "busy", Element = indicator, Depth = depth, Line = "busy..." });
                    }

                    return;
                case WebView webView:
                    // A web view of the app's own that loads its own address property (its renderer does on a phone) shows that address.
                    Add(new ScreenItem { Kind = "web", Element = webView, Depth = depth, Line = "web" + Id(webView) + ": " + (webView.Source == null && webView.GetType().GetProperty("Uri")?.GetValue(webView) is string uri ? uri : WebText(webView.Source)) });
                    return;
                case ListView listView:
                    ReadListView(listView, depth);
                    return;
                case TableView tableView:
                    ReadTableView(tableView, depth);
                    return;
                case ItemsView itemsView:
                    ReadItemsView(itemsView, depth);
                    return;
                case Image image:
                    if (TapGesture(image) != null)
                    {
                        AddTappable(image, "tap image" + Id(image) + ": " + SourceText(image.Source), SourceText(image.Source), depth);
                    }
                    else if (!string.IsNullOrEmpty(image.AutomationId))
                    {
                        // Named, so a tap by its id reaches the tappable view around it (its line hides there like a label's).
                        Add(new ScreenItem { Kind = "label", Element = image, Depth = depth, Line = "image" + Id(image) + ": " + SourceText(image.Source) });
                    }

                    return;
            }

            int childDepth = depth;
            int start = items.Count;
            bool tappable = TapGesture(element) != null;
            if (tappable)
            {
                string texts = string.Join(" | ", TextsIn(element));
                AddTappable((View)element, "tap" + Id(element) + ": " + texts, texts, depth);
                childDepth = depth + 1;
            }
            else if (ReadOtherControl(element, depth, disabled))
            {
                childDepth = depth + 1;
            }

            foreach (Element child in element.LogicalChildren)
            {
                Read(child, childDepth);
            }

            ReadViewProperties(element, childDepth);
            if (tappable)
            {
                // The texts are already on the tappable view's line.
                HideLabels(start + 1);
            }
        }

        void ReadLabel(Label label, int depth, string disabled)
        {
            string text = LabelText(label);
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            if (TapGesture(label) != null)
            {
                AddTappable(label, "tap label" + Id(label) + ": " + text + disabled, text, depth);
            }
            else
            {
                Add(new ScreenItem { Kind = "label", Text = text, Element = label, Depth = depth, Line = "label" + Id(label) + ": " + text });
            }

            object urlContent = UrlContent(label);
            if (urlContent?.GetType().GetProperty("Links")?.GetValue(urlContent) is System.Collections.IEnumerable links)
            {
                foreach (object link in links)
                {
                    object current = link;
                    int start = (int)current.GetType().GetProperty("Start").GetValue(current);
                    int length = (int)current.GetType().GetProperty("Length").GetValue(current);
                    if (start >= 0 && length > 0 && start + length <= text.Length)
                    {
                        string linkText = text.Substring(start, length);
                        Add(new ScreenItem { Kind = "tap", Text = linkText, Element = label, Depth = depth + 1, Tap = () => label.GetType().GetMethod("RaiseClickedUrl").Invoke(label, new[] { current }), Line = "tap link: " + linkText });
                    }
                }
            }

            if (label.FormattedText != null)
            {
                foreach (Span span in label.FormattedText.Spans)
                {
                    Span current = span;
                    TapGestureRecognizer spanTap = current.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (spanTap != null && !string.IsNullOrEmpty(current.Text))
                    {
                        Add(new ScreenItem { Kind = "tap", Text = current.Text, Element = current, Depth = depth + 1, Tap = () => spanTap.SendTapped(label), Line = "tap text: " + current.Text });
                    }
                }
            }
        }

        void ReadInput(InputView input, string placeholder, bool isPassword, int depth, string disabled, Action enter)
        {
            string value = input.Text ?? string.Empty;
            string shown = isPassword ? new string('*', value.Length) : value;
            var item = new ScreenItem
            {
                Kind = "entry",
                Element = input,
                Depth = depth,
                Type = Enabled<Action<string>>(input, text =>
                {
                    // The whole text is set at once, so TextChanged fires once here, where typing
                    // on a phone changes the text once per key.
                    input.Focus();
                    input.Text = text;
                }),
                Enter = Enabled(input, enter),
                Line = "entry" + Id(input) + (string.IsNullOrEmpty(placeholder) ? string.Empty : " \"" + placeholder + "\"") + (isPassword ? " (password)" : string.Empty) + ": " + shown + disabled,
            };
            if (!string.IsNullOrEmpty(placeholder))
            {
                item.Names.Add(placeholder);
            }

            Add(item);
        }

        void ReadPicker(Picker picker, int depth, string disabled)
        {
            List<string> choices = PickerChoices(picker);
            string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < choices.Count ? choices[picker.SelectedIndex] : "(none)";
            var item = new ScreenItem
            {
                Kind = "picker",
                Element = picker,
                Depth = depth,
                Pick = Picking(picker, text =>
                {
                    List<string> current = PickerChoices(picker);
                    int index = current.FindIndex(c => c == text);
                    if (index < 0)
                    {
                        index = current.FindIndex(c => string.Equals(c, text, StringComparison.OrdinalIgnoreCase));
                    }

                    if (index < 0)
                    {
                        return false;
                    }

                    picker.SelectedIndex = index;
                    return true;
                }),
                Line = "picker" + Id(picker) + (string.IsNullOrEmpty(picker.Title) ? string.Empty : " \"" + picker.Title + "\"") + ": " + selected + disabled + "; items: " + string.Join(" | ", choices),
            };
            if (!string.IsNullOrEmpty(picker.Title))
            {
                item.Names.Add(picker.Title);
            }

            Add(item);
        }

        static List<string> PickerChoices(Picker picker)
        {
            if (picker.ItemsSource == null)
            {
                return picker.Items.ToList();
            }

            var choices = new List<string>();
            foreach (object choice in picker.ItemsSource)
            {
                choices.Add(picker.ItemDisplayBinding == null ? choice?.ToString() : BoundText(picker.ItemDisplayBinding, choice));
            }

            return choices;
        }

        /// <summary>
        /// Evaluates a display binding against one item, as the picker's renderer does.
        /// </summary>
        static string BoundText(BindingBase binding, object source)
        {
            var holder = new Label { BindingContext = source };
            holder.SetBinding(Label.TextProperty, binding);
            return holder.Text;
        }

        void ReadListView(ListView listView, int depth)
        {
            Add(new ScreenItem { Kind = "list", Element = listView, Depth = depth, Line = "list" + Id(listView) + ":" });
            // A header given as a data object with a HeaderTemplate is skipped here, unlike
            // Xamarin.Forms, which builds the header view from that template; the same holds for
            // the footer below.
            if (listView.Header is View header)
            {
                Read(header, depth + 1);
            }

            var templated = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            int row = 0;
            if (listView.IsGroupingEnabled)
            {
                for (int group = 0; group < templated.Count; group++)
                {
                    var groupList = templated.GetGroup(group);
                    Add(new ScreenItem { Kind = "group", Element = templated[group], Depth = depth + 1, Line = "group: " + string.Join(" | ", CellTexts(templated[group]).DefaultIfEmpty(groupList.Name)) });
                    for (int index = 0; index < groupList.Count; index++)
                    {
                        int groupIndex = group;
                        int inGroupIndex = index;
                        Cell cell = groupList[index];
                        ReadCell(listView, cell, ++row, depth + 1, () => listView.NotifyRowTapped(groupIndex, inGroupIndex, cell));
                    }
                }
            }
            else
            {
                for (int index = 0; index < templated.Count; index++)
                {
                    int rowIndex = index;
                    Cell cell = templated[index];
                    ReadCell(listView, cell, ++row, depth + 1, () => listView.NotifyRowTapped(rowIndex, cell));
                }
            }

            if (listView.Footer is View footer)
            {
                Read(footer, depth + 1);
            }
        }

        /// <summary>
        /// The sections of a TableView and their cells; a tap selects the cell as the table's renderer does.
        /// </summary>
        void ReadTableView(TableView tableView, int depth)
        {
            Add(new ScreenItem { Kind = "list", Element = tableView, Depth = depth, Line = "table" + Id(tableView) + ":" });
            int row = 0;
            foreach (TableSection section in tableView.Root)
            {
                Add(new ScreenItem { Kind = "group", Depth = depth + 1, Line = "group: " + section.Title });
                foreach (Cell cell in section)
                {
                    ReadCell(tableView, cell, ++row, depth + 1, () => ((ITableViewController)tableView).Model.RowSelected(cell));
                }
            }
        }

        void ReadCell(VisualElement listView, Cell cell, int row, int depth, Action tap)
        {
            var item = new ScreenItem { Kind = "row", Element = cell, Depth = depth, Tap = listView.IsEnabled && cell.IsEnabled ? tap : null };
            item.Names.Add("row " + row);
            item.Text = string.Join(" | ", CellTexts(cell));
            item.Line = "row " + row + ": " + item.Text;
            Add(item);
            switch (cell)
            {
                case ViewCell viewCell when viewCell.View != null:
                    ReadRowContent(viewCell.View, depth + 1);
                    break;
                case SwitchCell switchCell:
                    item.Toggle = () => switchCell.On = !switchCell.On;
                    item.Line += switchCell.On ? " (on)" : " (off)";
                    break;
                case EntryCell entryCell:
                    item.Type = text => entryCell.Text = text;
                    item.Enter = () => entryCell.SendCompleted();
                    if (!string.IsNullOrEmpty(entryCell.Placeholder))
                    {
                        item.Names.Add(entryCell.Placeholder);
                    }

                    break;
            }
        }

        IEnumerable<string> CellTexts(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell:
                    return new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrWhiteSpace(t));
                case SwitchCell switchCell:
                    return new[] { switchCell.Text };
                case EntryCell entryCell:
                    return new[] { entryCell.Label, entryCell.Text }.Where(t => !string.IsNullOrWhiteSpace(t));
                case ViewCell viewCell when viewCell.View != null:
                    return TextsIn(viewCell.View);
                default:
                    return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// The rows of a CollectionView or CarouselView: each item's template made into a view
        /// bound to the item, kept while the item stays in the list.
        /// </summary>
        void ReadItemsView(ItemsView itemsView, int depth)
        {
            Add(new ScreenItem { Kind = "list", Element = itemsView, Depth = depth, Line = "list" + Id(itemsView) + ":" });
            // Only a header that is itself a View is read; Xamarin.Forms also shows a header
            // object through HeaderTemplate, or as its text, and this code does neither.
            if (itemsView is StructuredItemsView structured && structured.Header is View header)
            {
                Read(header, depth + 1);
            }

            Dictionary<object, View> views = itemViews.GetOrCreateValue(itemsView);
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            int row = 0;
            if (itemsView.ItemsSource != null)
            {
                // Each entry of ItemsSource becomes one row even when the view is grouped, unlike
                // a Xamarin.Forms CollectionView with IsGrouped set, which shows a header for each
                // group and then that group's items.
                foreach (object source in itemsView.ItemsSource)
                {
                    object rowItem = source;
                    seen.Add(rowItem);
                    if (!views.TryGetValue(rowItem, out View view))
                    {
                        DataTemplate template = itemsView.ItemTemplate;
                        if (template is DataTemplateSelector selector)
                        {
                            template = selector.SelectTemplate(rowItem, itemsView);
                        }

                        view = template?.CreateContent() as View ?? new Label { Text = rowItem?.ToString() };
                        view.BindingContext = rowItem;
                        view.Parent = itemsView;
                        views[rowItem] = view;
                    }

                    var item = new ScreenItem { Kind = "row", Element = view, Depth = depth + 1, Text = string.Join(" | ", TextsIn(view)) };
                    item.Names.Add("row " + (++row));
                    item.Line = "row " + row + ": " + item.Text;
                    if (itemsView is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None && selectable.IsEnabled)
                    {
                        item.Tap = () => Select(selectable, rowItem);
                        if (selectable.SelectedItem == rowItem || (selectable.SelectedItems?.Contains(rowItem) ?? false))
                        {
                            item.Line += " (selected)";
                        }
                    }

                    Add(item);
                    actionByElement[view] = item;
                    ReadRowContent(view, depth + 2);
                }
            }

            foreach (object gone in views.Keys.Where(k => !seen.Contains(k)).ToList())
            {
                views.Remove(gone);
            }

            if (row == 0 && itemsView.EmptyView != null)
            {
                if (itemsView.EmptyView is View emptyView)
                {
                    Read(emptyView, depth + 1);
                }
                else
                {
                    Add(new ScreenItem { Kind = "label", Text = itemsView.EmptyView.ToString(), Depth = depth + 1, Line = "label: " + itemsView.EmptyView });
                }
            }
        }

        static void Select(SelectableItemsView selectable, object rowItem)
        {
            if (selectable.SelectionMode == SelectionMode.Multiple)
            {
                if (selectable.SelectedItems.Contains(rowItem))
                {
                    selectable.SelectedItems.Remove(rowItem);
                }
                else
                {
                    selectable.SelectedItems.Add(rowItem);
                }
            }
            else
            {
                selectable.SelectedItem = rowItem;
            }
        }

        /// <summary>
        /// Inside a row the texts are already on the row's line: only what can be tapped, typed or
        /// switched is listed, and the labels are kept for finding the row.
        /// </summary>
        void ReadRowContent(View view, int depth)
        {
            int start = items.Count;
            Read(view, depth);
            HideLabels(start);
        }

        void HideLabels(int start)
        {
            for (int index = start; index < items.Count; index++)
            {
                if (items[index].Kind == "label")
                {
                    items[index].Line = null;
                }
            }
        }

        /// <summary>
        /// Controls from other libraries (buttons, switches, borders, drawers) known by their
        /// members: a Text, an on/off value, a Clicked event or Command, and views held in properties.
        /// </summary>
        bool ReadOtherControl(Element element, int depth, string disabled)
        {
            if (element.GetType().Assembly == typeof(View).Assembly)
            {
                return false;
            }

            Type type = element.GetType();
            PropertyInfo textProperty = type.GetProperty("Text", typeof(string));
            PropertyInfo onProperty = new[] { "IsOn", "IsToggled", "IsChecked" }.Select(n => type.GetProperty(n)).FirstOrDefault(p => p != null && (p.PropertyType == typeof(bool) || p.PropertyType == typeof(bool?)) && p.CanWrite);
            EventInfo clicked = type.GetEvent("Clicked");
            PropertyInfo command = type.GetProperty("Command", typeof(System.Windows.Input.ICommand));
            if (onProperty != null)
            {
                object value = onProperty.GetValue(element);
                string text = textProperty?.GetValue(element) as string;
                Add(new ScreenItem { Kind = "switch", Text = text, Element = element, Depth = depth, Toggle = Enabled(element as VisualElement, () => onProperty.SetValue(element, !(value as bool? ?? false))), Line = "switch" + Id(element) + ": " + (value as bool? == true ? "on" : "off") + (string.IsNullOrEmpty(text) ? string.Empty : " " + text) + disabled });
                return true;
            }

            if (clicked != null || command != null)
            {
                string text = textProperty?.GetValue(element) as string;
                string texts = string.IsNullOrEmpty(text) ? string.Join(" | ", TextsIn(element)) : text;
                Add(new ScreenItem { Kind = "button", Text = texts, Element = element, Depth = depth, Tap = Enabled(element as VisualElement, () => Click(element, clicked, command)), Line = "button" + Id(element) + ": " + texts + disabled });
                return true;
            }

            if (textProperty != null && textProperty.GetValue(element) is string label && !string.IsNullOrWhiteSpace(label))
            {
                Add(new ScreenItem { Kind = "label", Text = label, Element = element, Depth = depth, Line = "label" + Id(element) + ": " + label });
                return false;
            }

            // A view of the app's own that loads an address (its renderer does on a phone): its type and that address.
            if (element is View && !(element is Layout) && type.GetProperty("Uri")?.GetValue(element) is string address && !string.IsNullOrEmpty(address))
            {
                Add(new ScreenItem { Kind = "view", Text = type.Name, Element = element, Depth = depth, Line = type.Name + Id(element) + ": " + address });
                return false;
            }

            // A drawn control of another library (a chart, a document viewer; not an image): named by its type.
            if (element is View && !(element is Layout) && type.GetProperty("Source") == null && type.Assembly != Application.Current?.GetType().Assembly)
            {
                Add(new ScreenItem { Kind = "view", Text = type.Name, Element = element, Depth = depth, Line = type.Name + Id(element) });
            }

            return false;
        }

        static void Click(Element element, EventInfo clicked, PropertyInfo commandProperty)
        {
            if (clicked != null)
            {
                FieldInfo field = null;
                for (Type type = element.GetType(); type != null && field == null; type = type.BaseType)
                {
                    field = type.GetField(clicked.Name, BindingFlags.Instance | BindingFlags.NonPublic);
                }

                (field?.GetValue(element) as Delegate)?.DynamicInvoke(element, EventArgs.Empty);
            }

            var command = commandProperty?.GetValue(element) as System.Windows.Input.ICommand;
            object parameter = element.GetType().GetProperty("CommandParameter")?.GetValue(element);
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        /// <summary>
        /// Views held in properties rather than as logical children (content of a control from
        /// another library). A drawer's views show only while it is open.
        /// </summary>
        void ReadViewProperties(Element element, int depth)
        {
            Type type = element.GetType();
            if (type.Assembly == typeof(View).Assembly)
            {
                return;
            }

            bool closed = type.GetProperty("IsOpen")?.GetValue(element) as bool? == false;
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!typeof(View).IsAssignableFrom(property.PropertyType) || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                if (closed && property.Name.StartsWith("Drawer", StringComparison.Ordinal))
                {
                    continue;
                }

                if (ValueOf(property, element) is View view)
                {
                    Read(view, depth);
                }
            }
        }

        /// <summary>
        /// A property's value, or null when the control cannot give it now.
        /// </summary>
        static object ValueOf(PropertyInfo property, object owner)
        {
            try
            {
                return property.GetValue(owner);
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        void AddTappable(View view, string line, string text, int depth)
        {
            TapGestureRecognizer tap = TapGesture(view);
            var item = new ScreenItem { Kind = "tap", Text = text, Element = view, Depth = depth, Tap = Enabled(view, () => tap.SendTapped(view)), Line = line };
            Add(item);
        }

        static TapGestureRecognizer TapGesture(Element element)
        {
            return (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
        }

        static T Enabled<T>(VisualElement element, T action) where T : Delegate
        {
            return element == null || element.IsEnabled ? action : null;
        }

        /// <summary>
        /// The date dialog held the focus while it was open and gives it back on closing, so the
        /// picker reports Focused and Unfocused as on the phone, even when the date stays the same.
        /// </summary>
        static bool DialogClosed(VisualElement element)
        {
            var controller = (IVisualElementController)element;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            return true;
        }

        static Func<string, bool> Picking(VisualElement element, Func<string, bool> pick)
        {
            return Enabled(element, pick);
        }

        void Add(ScreenItem item)
        {
            if (item.Element != null)
            {
                if (!string.IsNullOrEmpty(item.Element.AutomationId))
                {
                    item.Names.Add(item.Element.AutomationId);
                }

                if (names.TryGetValue(item.Element, out string name))
                {
                    item.Names.Add(name);
                }

                if (item.Tap != null || item.Toggle != null || item.Type != null || item.Pick != null)
                {
                    actionByElement[item.Element] = item;
                }
            }

            items.Add(item);
        }

        /// <summary>
        /// Learns the x:Name of the views in a page or template, so commands can name them.
        /// </summary>
        void AddNames(Element element)
        {
            if (NameScope.GetNameScope(element) is NameScope scope && nameScopeNames?.GetValue(scope) is Dictionary<string, object> scoped)
            {
                foreach (KeyValuePair<string, object> pair in scoped)
                {
                    if (pair.Value != null && !names.ContainsKey(pair.Value))
                    {
                        names[pair.Value] = pair.Key;
                    }
                }
            }
        }

        string Id(Element element)
        {
            if (!string.IsNullOrEmpty(element.AutomationId))
            {
                return " [" + element.AutomationId + "]";
            }

            return names.TryGetValue(element, out string name) ? " [#" + name + "]" : string.Empty;
        }

        static string LabelText(Label label)
        {
            if (label.FormattedText != null && label.FormattedText.Spans.Count > 0)
            {
                return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
            }

            object urlContent = UrlContent(label);
            return string.IsNullOrEmpty(label.Text) ? urlContent?.GetType().GetProperty("Content")?.GetValue(urlContent) as string : label.Text;
        }

        /// <summary>
        /// The text with links that the app's URL label carries in its UrlContent (its renderer draws
        /// that text and makes each link range tappable); null for other labels.
        /// </summary>
        static object UrlContent(Label label) => label.GetType().GetProperty("UrlContent")?.GetValue(label);

        /// <summary>
        /// The texts shown inside a view, in order: labels, button texts and entry values.
        /// </summary>
        static List<string> TextsIn(Element element)
        {
            var texts = new List<string>();
            CollectTexts(element, texts, new HashSet<object>(ReferenceEqualityComparer.Instance));
            return texts;
        }

        static void CollectTexts(Element element, List<string> texts, HashSet<object> seen)
        {
            if (element == null || !seen.Add(element) || (element is VisualElement visual && !visual.IsVisible))
            {
                return;
            }

            string text = null;
            switch (element)
            {
                case Label label:
                    text = LabelText(label);
                    break;
                case Button button:
                    text = button.Text;
                    break;
                case InputView input:
                    text = input.Text;
                    break;
                default:
                    if (element.GetType().Assembly != typeof(View).Assembly)
                    {
                        text = element.GetType().GetProperty("Text", typeof(string))?.GetValue(element) as string;
                    }

                    break;
            }

            if (!string.IsNullOrWhiteSpace(text))
            {
                texts.Add(text.Trim());
            }

            foreach (Element child in element.LogicalChildren)
            {
                CollectTexts(child, texts, seen);
            }

            if (element.GetType().Assembly != typeof(View).Assembly)
            {
                foreach (PropertyInfo property in element.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (typeof(View).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
                    {
                        CollectTexts(ValueOf(property, element) as View, texts, seen);
                    }
                }
            }
        }

        static string SourceText(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FontImageSource font:
                    return "glyph " + font.Glyph;
                case null:
                    return "(none)";
                default:
                    return source.GetType().Name;
            }
        }

        static string WebText(WebViewSource source)
        {
            switch (source)
            {
                case UrlWebViewSource url:
                    return url.Url;
                case HtmlWebViewSource html:
                    string text = System.Text.RegularExpressions.Regex.Replace(html.Html ?? string.Empty, "<[^>]*>", " ");
                    text = System.Text.RegularExpressions.Regex.Replace(text, "\\s+", " ").Trim();
                    return text.Length > 200 ? text.Substring(0, 200) + "..." : text;
                default:
                    return "(none)";
            }
        }
    }
}
