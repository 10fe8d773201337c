/*
 * Tap gesture whose nullable taps_required leaves the count unset when absent.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Gestures
{
    [DataRoot("tap")]
    public class TapGesture : GestureBase
    {
        [DataProperty("taps_required")]
        public int? TapsRequired { get; set; }
    }
}
