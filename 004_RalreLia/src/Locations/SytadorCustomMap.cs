/*
 * Extends the Xamarin.Forms Maps control with a list of entries, each pairing a map Pin with an Id
 * and a Url string. The CustomPins setter raises PropertyChanged only when a different list
 * instance is assigned, so adding items to the current list raises nothing.
 */
using Xamarin.Essentials;
using Xamarin.Forms.Maps;
using System.Collections.Generic;
using RalreLia.Helpers;
using Xamarin.Forms;
using FFImageLoading.Svg.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Locations
{
    public class SytadorCustomMap : Map
    {
        private List<SytadorCustomPin> _customPins;

        public List<SytadorCustomPin> CustomPins
        {
            get
            {
                return _customPins;
            }

            set
            {
                // For lists, the static Equals compares references, so reassigning the same
                // instance is ignored.
                if (Equals(CustomPins, value))
                {
                    return;
                }

                _customPins = value;
                OnPropertyChanged(nameof(CustomPins));
            }
        }

        public SytadorCustomMap()
        {
            // Starts with an empty list, so CustomPins is not null after construction.
            CustomPins = new List<SytadorCustomPin>();
        }
    }

    public class SytadorCustomPin
    {
        public Pin Pin { get; set; }

        public string Id { get; set; }

        public string Url { get; set; }
    }
}
