/*
 * One client screen: its identifier, orientation, native and effective resolution areas, and pixel
 * density given as a size with a unit.
 */
using System;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("screen")]
    public interface IClientScreen
    {
        String Identifier { get; set; }
        String Orientation { get; set; }

        IClientComponentArea NativeResolution { get; set; }
        IClientComponentArea EffectiveResolution { get; set; }
        IClientComponentSize PixelDensity { get; set; }
    }
}
