/*
 * Describes one client screen as a data object: identifier, orientation, native and effective
 * resolution and pixel density, each under a snake_case data name. Resolution and density start as
 * empty instances, not null, and other values go in the inherited property bag.
 */
using Foundation.Serialization;

#region Serialization

namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientScreen : ClientProperties, IClientScreen
    {
        [DataProperty("identifier")]
        public string Identifier { get; set; }

        [DataProperty("orientation")]
        public string Orientation { get; set; }

        [DataProperty("native_resolution")]
        public IClientComponentArea NativeResolution { get; set; } = new ClientComponentArea();

        [DataProperty("effective_resolution")]
        public IClientComponentArea EffectiveResolution { get; set; } = new ClientComponentArea();

        [DataProperty("pixel_density")]
        public IClientComponentSize PixelDensity { get; set; } = new ClientComponentSize();
    }
}

#endregion
