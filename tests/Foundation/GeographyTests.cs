/*
 * Checks great-circle distances between two airport-area points and bounding boxes around a point,
 * including one that crosses ±180° longitude.
 */
using Foundation.Geography;
using Xunit;

namespace Tests.Foundation
{
    public class GeographyTests
    {
        private static readonly GeographicPoint NewYork = new GeographicPoint(40.6413m, -73.7781m);
        private static readonly GeographicPoint LosAngeles = new GeographicPoint(33.9416m, -118.4085m);

        [Fact]
        public void DistanceIsMeasuredInMilesOrKilometers()
        {
            // The default unit is miles, since the same pair is about 2,470 when no unit is passed
            // and about 3,975 in kilometres.
            Assert.InRange(NewYork.CalculateDistance(LosAngeles), 2460m, 2480m);
            Assert.InRange(NewYork.CalculateDistance(LosAngeles, GeographicUnit.Kilometers), 3960m, 3990m);
        }

        [Fact]
        public void ViewPortAroundAPointContainsNearbyPlacesOnly()
        {
            // A box reaching 25 miles around the New York point includes Manhattan but not Los
            // Angeles.
            var box = GeographicViewPort.GetViewPort(NewYork, new GeographicDistance(25m, GeographicUnit.Miles));

            Assert.True(box.Contains(new GeographicPoint(40.7128m, -74.0060m)));
            Assert.False(box.Contains(LosAngeles));
        }

        [Fact]
        public void ViewPortWrapsAcrossTheAntimeridian()
        {
            // A box 50 km around longitude 179.9 spills past 180, so its east edge wraps to
            // negative longitude.
            var box = GeographicViewPort.GetViewPort(new GeographicPoint(0m, 179.9m), new GeographicDistance(50m, GeographicUnit.Kilometers));

            // East below West is how a wrapped box shows itself. Contains must then treat
            // longitudes on either side of the line as inside.
            Assert.True(box.East < box.West);
            Assert.True(box.Contains(new GeographicPoint(0m, -179.9m)));
            Assert.False(box.Contains(new GeographicPoint(0m, 0m)));
        }
    }
}
