// Stand-in for the vendor's chart (see README): a Xamarin.Forms view holding its two axes and its
// series; each series takes its points from ItemsSource through the X and Y binding paths.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public enum LabelPlacement
    {
        BetweenTicks
    }

    public enum AxisElementPosition
    {
        Inside,
        Outside
    }

    public enum DataMarkerLabelPosition
    {
        Auto
    }

    public class ChartLineStyle
    {
        public Color StrokeColor { get; set; } = Color.Default;

        public double StrokeWidth { get; set; } = 1;
    }

    public class ChartAxisTickStyle
    {
        public double TickSize { get; set; } = 8;

        public double StrokeWidth { get; set; } = 1;

        public Color StrokeColor { get; set; } = Color.Default;
    }

    public class ChartAxisLabelStyle
    {
        public Color TextColor { get; set; } = Color.Default;

        public string FontFamily { get; set; }

        public double FontSize { get; set; } = -1;

        public Thickness Margin { get; set; }

        public AxisElementPosition LabelsPosition { get; set; } = AxisElementPosition.Outside;
    }

    public abstract class ChartAxis
    {
        public bool IsVisible { get; set; } = true;

        public bool ShowMajorGridLines { get; set; } = true;

        public AxisElementPosition TickPosition { get; set; } = AxisElementPosition.Outside;

        public ChartLineStyle AxisLineStyle { get; set; } = new ChartLineStyle();

        public ChartAxisTickStyle MajorTickStyle { get; set; } = new ChartAxisTickStyle();

        public ChartAxisLabelStyle LabelStyle { get; set; } = new ChartAxisLabelStyle();
    }

    /// <summary>
    /// One label per point, from the series' XBindingPath.
    /// </summary>
    public class CategoryAxis : ChartAxis
    {
        public LabelPlacement LabelPlacement { get; set; } = LabelPlacement.BetweenTicks;
    }

    /// <summary>
    /// The value range; NaN for Minimum or Maximum leaves that end to the data.
    /// </summary>
    public class NumericalAxis : ChartAxis
    {
        public bool ShowMinorGridLines { get; set; } = true;

        public double Minimum { get; set; } = double.NaN;

        public double Maximum { get; set; } = double.NaN;
    }

    public class DataMarkerLabelStyle
    {
        public Color BackgroundColor { get; set; } = Color.Default;

        public Color TextColor { get; set; } = Color.Default;

        public double LabelPadding { get; set; }

        public DataMarkerLabelPosition LabelPosition { get; set; } = DataMarkerLabelPosition.Auto;
    }

    /// <summary>
    /// The mark and label drawn at each point.
    /// </summary>
    public class ChartDataMarker
    {
        public bool ShowLabel { get; set; } = true;

        public bool ShowMarker { get; set; }

        public double MarkerWidth { get; set; } = 5;

        public double MarkerHeight { get; set; } = 5;

        public Color MarkerColor { get; set; } = Color.Default;

        public Color MarkerBorderColor { get; set; } = Color.Default;

        public double MarkerBorderWidth { get; set; }

        public DataMarkerLabelStyle LabelStyle { get; set; } = new DataMarkerLabelStyle();
    }

    public abstract class ChartSeries : Element
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries), null);

        /// <summary>
        /// The data items, one point each.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Property of an item that gives the point's x value (its category).
        /// </summary>
        public string XBindingPath { get; set; }

        /// <summary>
        /// Property of an item that gives the point's y value.
        /// </summary>
        public string YBindingPath { get; set; }

        public bool EnableTooltip { get; set; }

        public Color Color { get; set; } = Color.Default;

        public ChartDataMarker DataMarker { get; set; }
    }

    public class LineSeries : ChartSeries
    {
    }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }

    /// <summary>
    /// Series added to the chart take its binding context, so their ItemsSource bindings read the
    /// chart's view model.
    /// </summary>
    [ContentProperty(nameof(Series))]
    public class SfChart : View
    {
        public SfChart()
        {
            Series = new ChartSeriesCollection();
            Series.CollectionChanged += Series_CollectionChanged;
        }

        public ChartAxis PrimaryAxis { get; set; }

        public ChartAxis SecondaryAxis { get; set; }

        public ChartSeriesCollection Series { get; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var series in Series)
                SetInheritedBindingContext(series, BindingContext);
        }

        void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;
            foreach (ChartSeries series in e.NewItems)
                SetInheritedBindingContext(series, BindingContext);
        }
    }
}
