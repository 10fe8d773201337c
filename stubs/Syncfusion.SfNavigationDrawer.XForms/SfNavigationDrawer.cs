// Stand-in for the vendor's navigation drawer (see README): a Xamarin.Forms layout holding the
// page's main view and a drawer panel (header above the drawer's content) that opens over it.
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    /// <summary>
    /// The edge of the screen the drawer comes from.
    /// </summary>
    public enum Position
    {
        Top
    }

    /// <summary>
    /// ContentView is always shown; the drawer panel, DrawerHeaderView above DrawerContentView, is
    /// shown over it only while IsOpen.
    /// </summary>
    public class SfNavigationDrawer : Grid
    {
        public static readonly BindableProperty ContentViewProperty =
            BindableProperty.Create(nameof(ContentView), typeof(View), typeof(SfNavigationDrawer), null,
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).Replace((View)o, (View)n, ((SfNavigationDrawer)b).Children, 0));

        public static readonly BindableProperty DrawerContentViewProperty =
            BindableProperty.Create(nameof(DrawerContentView), typeof(View), typeof(SfNavigationDrawer), null,
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).Replace((View)o, (View)n, ((SfNavigationDrawer)b)._drawer.Children, -1));

        public static readonly BindableProperty DrawerHeaderViewProperty =
            BindableProperty.Create(nameof(DrawerHeaderView), typeof(View), typeof(SfNavigationDrawer), null,
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).Replace((View)o, (View)n, ((SfNavigationDrawer)b)._drawer.Children, 0));

        public static readonly BindableProperty DrawerHeaderHeightProperty =
            BindableProperty.Create(nameof(DrawerHeaderHeight), typeof(double), typeof(SfNavigationDrawer), -1d,
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).SizeHeader());

        public static readonly BindableProperty DrawerFooterHeightProperty =
            BindableProperty.Create(nameof(DrawerFooterHeight), typeof(double), typeof(SfNavigationDrawer), -1d);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(Position), typeof(SfNavigationDrawer), Position.Top);

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfNavigationDrawer), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b)._drawer.IsVisible = (bool)n);

        readonly StackLayout _drawer;

        public SfNavigationDrawer()
        {
            _drawer = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Fill,
                IsVisible = false
            };
            _drawer.SetBinding(BackgroundColorProperty, new Binding(nameof(BackgroundColor), source: this));
            Children.Add(_drawer);
        }

        /// <summary>
        /// The page's own view, under the drawer.
        /// </summary>
        public View ContentView
        {
            get => (View)GetValue(ContentViewProperty);
            set => SetValue(ContentViewProperty, value);
        }

        public View DrawerContentView
        {
            get => (View)GetValue(DrawerContentViewProperty);
            set => SetValue(DrawerContentViewProperty, value);
        }

        public View DrawerHeaderView
        {
            get => (View)GetValue(DrawerHeaderViewProperty);
            set => SetValue(DrawerHeaderViewProperty, value);
        }

        public double DrawerHeaderHeight
        {
            get => (double)GetValue(DrawerHeaderHeightProperty);
            set => SetValue(DrawerHeaderHeightProperty, value);
        }

        /// <summary>
        /// No footer view is shown by this drawer; the height is kept as given.
        /// </summary>
        public double DrawerFooterHeight
        {
            get => (double)GetValue(DrawerFooterHeightProperty);
            set => SetValue(DrawerFooterHeightProperty, value);
        }

        public Position Position
        {
            get => (Position)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        /// <summary>
        /// Opens a closed drawer and closes an open one.
        /// </summary>
        public void ToggleDrawer()
        {
            IsOpen = !IsOpen;
        }

        /// <summary>
        /// Swaps oldView for newView in children; a view new to the list goes at index, or at the
        /// end for -1. The main view stays under the drawer panel.
        /// </summary>
        void Replace(View oldView, View newView, System.Collections.Generic.IList<View> children, int index)
        {
            if (oldView != null)
            {
                int at = children.IndexOf(oldView);
                if (at >= 0)
                {
                    index = at;
                    children.RemoveAt(at);
                }
            }
            if (newView == null)
                return;
            if (index < 0 || index > children.Count)
                children.Add(newView);
            else
                children.Insert(index, newView);
            SizeHeader();
        }

        void SizeHeader()
        {
            var header = DrawerHeaderView;
            if (header != null && DrawerHeaderHeight >= 0)
                header.HeightRequest = DrawerHeaderHeight;
        }
    }
}
