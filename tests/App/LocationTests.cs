/*
 * Searches for branches by typed text and by the device's position, checking the message for an
 * unknown place, the result rows with their distances, a branch's detail and its directions link.
 * The device position comes from the RALRELIA_LOCATION environment variable. It is set only around
 * the second phone and cleared in finally, because environment variables are process-wide and
 * would reach every phone started later in the run.
 */
using System;
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class LocationTests
    {
        readonly PhoneFixture fixture;

        public LocationTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void BranchesNearATypedPlaceOrTheDeviceOpenInMaps()
        {
            using (var phone = fixture.StartPhone(out _))
            {
                Assert.Contains("== LocationsModalPage", phone.Do("tap LocationsImageButton"));
                phone.Do("type LocateABranch_SearchTextBox Nowhere");
                Assert.Contains("We couldn't find \"Nowhere\"", phone.Do("enter LocateABranch_SearchTextBox"));
                // ok dismisses the not-found alert so the search box can be typed into again.
                phone.Do("ok");

                phone.Do("type LocateABranch_SearchTextBox 85701");
                string screen = phone.Do("enter LocateABranch_SearchTextBox");
                Assert.Contains("row 1: 100 Congress St | 0.00 Miles", screen);
                Assert.Contains("row 2: 1200 E University Blvd | 1.40 Miles | \uF138 | HoursToday | Lobby | AlwaysOpen", screen);
                // The third branch must not be among the results for this search.
                Assert.DoesNotContain("2 N Central Ave", screen);

                screen = phone.Do("tap row 1");
                Assert.Contains("== LocationsDetailModalPage \"100 Congress St\"", screen);
                Assert.Contains("Tucson, AZ 85701", screen);
                Assert.Contains("label: (520) 555-0100", screen);
                // The directions link is a geo URI whose query holds the branch's full address,
                // URL-encoded.
                Assert.Contains("opened link: geo:0,0?q=100+Congress+St+Tucson%2C+AZ+85701", phone.Do("tap DirectionsButton"));
            }

            // Near the device's position (the campus ATM is the nearer one from there).
            Environment.SetEnvironmentVariable("RALRELIA_LOCATION", "32.2300,-110.9600");
            // The variable is set before this phone starts, and the finally clears it even when an
            // assertion fails.
            try
            {
                using (var phone = fixture.StartPhone(out _))
                {
                    phone.Do("tap LocationsImageButton");
                    string screen = phone.Do("tap LocateABranch_UseMyLocationButton");
                    // From this position the order is reversed compared with the typed search,
                    // which shows that rows are sorted by distance from the given point.
                    Assert.Contains("row 1: 1200 E University Blvd | 0.60 Miles", screen);
                    Assert.Contains("row 2: 100 Congress St | 0.80 Miles", screen);

                    // The 24-hour ATM's detail agrees with its row.
                    Assert.Contains("label: LobbyHours\n  label: AlwaysOpen", phone.Do("tap row 1").Replace("\r", ""));
                }
            }
            finally
            {
                // Setting the variable to null removes it from the process environment.
                Environment.SetEnvironmentVariable("RALRELIA_LOCATION", null);
            }
        }
    }
}
