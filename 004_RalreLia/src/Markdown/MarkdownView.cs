/*
 * Renders a markdown string into a stack of Xamarin labels. Markdig parses the text, AddBlock
 * walks the block tree and adds one label per leaf block, and AddInlines turns each block's inline
 * content into formatted spans. Theme colors and size are read during rendering, and setting
 * Markdown or Theme redraws everything from scratch. Link spans carry tap recognizers that raise
 * ClickedUrl with the resolved address and the link text.
 */
using System;
using System.Linq;
using Markdig;
using Markdig.Syntax;
using Markdig.Syntax.Inlines;
using Xamarin.Forms;

namespace RalreLia.Markdown
{
    /// <summary>
    /// Colors and size used to draw a MarkdownView.
    /// </summary>
    public class MarkdownTheme
    {
        /// <summary>
        /// Defaults used when no other theme is set. Spans and plain labels copy these values when
        /// they are created.
        /// </summary>
        public Color TextColor { get; set; } = Color.Black;
        public Color LinkColor { get; set; } = Color.Blue;
        public double FontSize { get; set; } = 14;
    }

    /// <summary>
    /// Light text on the dark informational banner.
    /// </summary>
    public class AlertInformationalMarkdownTheme : MarkdownTheme
    {
        public AlertInformationalMarkdownTheme()
        {
            TextColor = Color.White;
            LinkColor = Color.White;
        }
    }

    /// <summary>
    /// Dark text on the caution-colored warning banner.
    /// </summary>
    public class AlertWarningMarkdownTheme : MarkdownTheme
    {
        public AlertWarningMarkdownTheme()
        {
            // Same text color as the base defaults; only the link color changes from blue.
            TextColor = Color.Black;
            LinkColor = Color.Black;
        }
    }

    /// <summary>
    /// Light text on the severe banner.
    /// </summary>
    public class AlertCriticalMarkdownTheme : MarkdownTheme
    {
        public AlertCriticalMarkdownTheme()
        {
            TextColor = Color.White;
            LinkColor = Color.White;
        }
    }

    /// <summary>
    /// A tapped link: Link is its address, Key its text.
    /// </summary>
    public class MarkdownLinkEventArgs : EventArgs
    {
        public string Link { get; set; }
        public string Key { get; set; }
    }

    /// <summary>
    /// Shows markdown text as labels, one per block; links are tappable spans that raise ClickedUrl.
    /// </summary>
    public class MarkdownView : ContentView
    {
        /// <summary>
        /// Any change to Markdown, including one from a binding, calls Render.
        /// </summary>
        public static readonly BindableProperty MarkdownProperty =
            BindableProperty.Create(nameof(Markdown), typeof(string), typeof(MarkdownView), null, propertyChanged: (b, o, n) => ((MarkdownView)b).Render());

        public string Markdown
        {
            get => (string)GetValue(MarkdownProperty);
            set => SetValue(MarkdownProperty, value);
        }

        /// <summary>
        /// Put in front of links that are not absolute addresses.
        /// </summary>
        public string RelativeUrlHost { get; set; } = string.Empty;

        /// <summary>
        /// Never null, because the Theme setter replaces null with a default theme.
        /// </summary>
        private MarkdownTheme _theme = new MarkdownTheme();

        public MarkdownTheme Theme
        {
            get => _theme;
            set
            {
                // Redraws at once because the existing spans still hold the old colors.
                _theme = value ?? new MarkdownTheme();
                Render();
            }
        }

        public event EventHandler<MarkdownLinkEventArgs> ClickedUrl;

        private readonly StackLayout _blocks = new StackLayout { Spacing = 4 };

        public MarkdownView()
        {
            Content = _blocks;
        }

        private void Render()
        {
            // Cleared first, so each render replaces the previous output, and null or empty
            // markdown leaves the view blank.
            _blocks.Children.Clear();
            if (string.IsNullOrEmpty(Markdown))
            {
                return;
            }
            foreach (var block in Markdig.Markdown.Parse(Markdown))
            {
                AddBlock(block, string.Empty);
            }
        }

        /// <summary>
        /// prefix is the list marker or indent placed before a block's text; it is empty at the top
        /// level.
        /// </summary>
        private void AddBlock(Block block, string prefix)
        {
            switch (block)
            {
                // Paragraphs and headings become one label of spans, with the prefix as a plain
                // first span and headings drawn in bold.
                case LeafBlock leaf when leaf.Inline != null:
                    var text = new FormattedString();
                    if (prefix.Length > 0)
                    {
                        text.Spans.Add(NewSpan(prefix, FontAttributes.None));
                    }
                    AddInlines(text, leaf.Inline, leaf is HeadingBlock ? FontAttributes.Bold : FontAttributes.None);
                    _blocks.Children.Add(new Label { FormattedText = text });
                    break;
                // Leaf blocks without inlines, such as code blocks, show their raw lines. The line
                // array can be longer than its Count, so only the first Count entries are joined.
                case LeafBlock leaf:
                    var lines = string.Join("\n", leaf.Lines.Lines.Take(leaf.Lines.Count).Select(l => l.ToString()));
                    _blocks.Children.Add(new Label { Text = prefix + lines, TextColor = Theme.TextColor, FontSize = Theme.FontSize });
                    break;
                case ListBlock list:
                    // Numbering always starts at 1 here, whatever number the markdown list starts
                    // with.
                    int number = 1;
                    foreach (var item in list.OfType<ListItemBlock>())
                    {
                        // For an ordered list with items a and b, the first block of each item
                        // gets "1. " and "2. ". Later blocks of the same item get three spaces
                        // instead.
                        var marker = list.IsOrdered ? $"{number++}. " : "\u2022 ";
                        foreach (var child in item)
                        {
                            AddBlock(child, marker);
                            marker = "   ";
                        }
                    }
                    break;
                // Other containers, such as quotes, are flattened into their children with the
                // same prefix. Blocks of any other kind add nothing.
                case ContainerBlock container:
                    foreach (var child in container)
                    {
                        AddBlock(child, prefix);
                    }
                    break;
            }
        }

        private void AddInlines(FormattedString text, ContainerInline container, FontAttributes attributes)
        {
            foreach (var inline in container)
            {
                switch (inline)
                {
                    case LiteralInline literal:
                        text.Spans.Add(NewSpan(literal.Content.ToString(), attributes));
                        break;
                    case CodeInline code:
                        text.Spans.Add(NewSpan(code.Content, attributes));
                        break;
                    case LineBreakInline _:
                        text.Spans.Add(NewSpan("\n", attributes));
                        break;
                    case EmphasisInline emphasis:
                        // Two or more delimiters mean bold and one means italic. The flags add up
                        // through nesting, so italic text inside bold text is drawn both bold and
                        // italic.
                        AddInlines(text, emphasis, attributes | (emphasis.DelimiterCount >= 2 ? FontAttributes.Bold : FontAttributes.Italic));
                        break;
                    // Images fail this guard and fall to the ContainerInline case, which shows
                    // their alt text as plain spans.
                    case LinkInline link when !link.IsImage:
                        var linkText = new FormattedString();
                        // The link text is rendered into a scratch string only to build its key.
                        // The link itself shows as one span in the outer attributes.
                        AddInlines(linkText, link, attributes);
                        var key = string.Concat(linkText.Spans.Select(s => s.Text));
                        // Relative links get RelativeUrlHost in front: host "H" and link "/help"
                        // give "H/help".
                        var address = Uri.IsWellFormedUriString(link.Url, UriKind.Absolute) ? link.Url : RelativeUrlHost + link.Url;
                        // A link with no text shows its address instead.
                        var span = NewSpan(key.Length > 0 ? key : address, attributes);
                        span.TextColor = Theme.LinkColor;
                        span.TextDecorations = TextDecorations.Underline;
                        var tap = new TapGestureRecognizer();
                        tap.Tapped += (s, e) => ClickedUrl?.Invoke(this, new MarkdownLinkEventArgs { Link = address, Key = key });
                        span.GestureRecognizers.Add(tap);
                        text.Spans.Add(span);
                        break;
                    // Autolinks are used as written, with no host added, and the address serves as
                    // both Link and Key.
                    case AutolinkInline autolink:
                        var autoSpan = NewSpan(autolink.Url, attributes);
                        autoSpan.TextColor = Theme.LinkColor;
                        autoSpan.TextDecorations = TextDecorations.Underline;
                        var autoTap = new TapGestureRecognizer();
                        autoTap.Tapped += (s, e) => ClickedUrl?.Invoke(this, new MarkdownLinkEventArgs { Link = autolink.Url, Key = autolink.Url });
                        autoSpan.GestureRecognizers.Add(autoTap);
                        text.Spans.Add(autoSpan);
                        break;
                    case ContainerInline inner:
                        AddInlines(text, inner, attributes);
                        break;
                }
            }
        }

        /// <summary>
        /// Every span takes its color and size from the current theme at the moment it is created.
        /// </summary>
        private Span NewSpan(string text, FontAttributes attributes)
        {
            return new Span { Text = text, FontAttributes = attributes, TextColor = Theme.TextColor, FontSize = Theme.FontSize };
        }
    }
}
