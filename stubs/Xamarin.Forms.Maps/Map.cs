// Stand-in for the map view (see README): a Xamarin.Forms view holding its pins; nothing is drawn.
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public enum MapType
    {
        Street
    }

    public enum PinType
    {
        Generic,
        Place
    }

    /// <summary>
    /// A point on the earth in degrees.
    /// </summary>
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
        }
    }

    public struct Distance
    {
        public static Distance FromMiles(double miles)
        {
            return new Distance();
        }
    }

    /// <summary>
    /// The area a map shows: a circle around a center.
    /// </summary>
    public sealed class MapSpan
    {
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan();
        }
    }

    public class Pin : Element
    {
        public PinType Type { get; set; } = PinType.Generic;

        public Position Position { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }
    }

    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public void MoveToRegion(MapSpan mapSpan)
        {
        }
    }
}
