/*
 * Groups a location, a viewport and a bounds list under "geometry". Its deep copy hands each part
 * to that part's own Copy method.
 */
using Foundation.Serialization;

namespace Foundation.Geography
{
    [DataObject("geometry")]
    public class GeographicGeometry
    {
        [DataProperty("location")]
        public GeographicPoint Location { get; set; }

        [DataProperty("viewport")]
        public GeographicViewPort ViewPort { get; set; }

        [DataProperty("bounds")]
        public GeographicBoundsCollection Bounds { get; set; }

        public virtual GeographicGeometry Copy()
        {
            GeographicGeometry destination = new GeographicGeometry();
            CopyTo(destination);
            return destination;
        }

        public virtual void CopyTo(GeographicGeometry destination)
        {
            // The null-conditional calls keep a missing part null in the copy instead of throwing.
            destination.Location = Location?.Copy();
            destination.ViewPort = ViewPort?.Copy();
            destination.Bounds = Bounds?.Copy();
        }
    }
}
