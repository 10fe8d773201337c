// Stand-in for the bank's online service (stubs/BankService): branches and ATMs near a point or a
// place. A typed place is found among the bank's own branch addresses (city, ZIP code, street, name).
using System;
using System.Collections.Generic;
using System.Linq;
using Bank.Online.Contacts;
using Bank.Online.Geography;
using Bank.Online.Org;
using Enterprise.Geography;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class LocationEndpoints
    {
        public const decimal DefaultMiles = 50m;

        public static void Map(WebApplication app)
        {
            app.Api<LocationSearchResponse>("POST", "locations", Search, auth: false);
            app.Api<LocationResponse>("POST", "locations/detail", Detail, auth: false);
        }

        private static GeographicPoint Point(BranchRecord b) => new GeographicPoint((decimal)b.Latitude, (decimal)b.Longitude);

        private static readonly string[] Days = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };

        /// <summary>Opening hours from the seed's "Mon-Fri 9:00-17:00" (or "24 hours"), one entry a day.</summary>
        public static LocationHoursCollection Hours(string text)
        {
            var hours = new LocationHoursCollection();
            if (string.IsNullOrWhiteSpace(text))
            {
                return hours;
            }
            if (text.StartsWith("24"))
            {
                hours.Add(Contract.New<LocationHours>(new { Status = Contract.Named<LocationAvailability>("AlwaysOpen") }));
                return hours;
            }
            var parts = text.Split(' ', 2);
            var range = parts[0].Split('-');
            var first = Array.IndexOf(Days, range[0]);
            var last = Array.IndexOf(Days, range.Length > 1 ? range[1] : range[0]);
            var times = parts[1].Split('-');
            var open = TimeSpan.Parse(times[0]);
            var close = TimeSpan.Parse(times[1]);
            for (var day = 0; day < 7; day++)
            {
                var isOpen = day >= first && day <= last;
                hours.Add(Contract.New<LocationHours>(new
                {
                    DayOfWeek = (DayOfWeek)day,
                    Status = isOpen ? Contract.Named<LocationAvailability>("Open") : Contract.Named<LocationAvailability>("Closed", "Unavailable"),
                    Open = isOpen ? (TimeSpan?)open : null,
                    Close = isOpen ? (TimeSpan?)close : null,
                    FormattedHours = isOpen ? $"{DateTime.Today.Add(open):h:mm tt} - {DateTime.Today.Add(close):h:mm tt}" : "Closed",
                }));
            }
            return hours;
        }

        private static Location ToLocation(BankStore bank, BranchRecord b, GeographicPoint from)
        {
            var phones = new PhoneNumberCollection();
            if (!string.IsNullOrEmpty(b.Phone))
            {
                // A branch's number goes out as area.prefix.line, which the app's list splits on
                // its dots (no country code: the app would put it in front of the area code).
                phones.Add(Contract.New<PhoneNumber>(new
                {
                    Id = b.Id + "-phone",
                    Number = b.Phone.Length == 10 ? $"{b.Phone.Substring(0, 3)}.{b.Phone.Substring(3, 3)}.{b.Phone.Substring(6)}" : b.Phone,
                }));
            }
            var atm = b.Kind == "atm";
            return Contract.New<Location>(new
            {
                Number = b.Id,
                b.Name,
                Institution = Contract.New<Institution>(new { bank.Institution.Name, bank.Institution.ShortName }),
                Type = Contract.New<LocationType>(new { Name = atm ? "atm" : "branch", DisplayAs = atm ? "ATM" : "Branch" }),
                StoreType = Contract.New<LocationStoreType>(new { Name = "standalone", DisplayAs = "Stand-alone" }),
                Address = Contract.New<DomesticAddress>(new
                {
                    Id = b.Id + "-address",
                    FormattedAddress = $"{b.Address}, {b.City}, {b.State} {b.Zip}",
                    Street = b.Address,
                    PostalCode = b.Zip,
                    b.City,
                    b.State,
                    Country = "US",
                    Coordinates = Point(b),
                }),
                PhoneNumbers = phones,
                Lobby = Hours(b.Hours),
                DriveThru = atm ? new LocationHoursCollection() : Hours(b.Hours),
                Services = new LocationServiceCollection(),
                UpcomingEvents = new LocationEventCollection(),
                Distance = new GeographicDistance(from == null ? 0m : Math.Round(from.CalculateDistance(Point(b), GeographicUnit.Miles), 1), GeographicUnit.Miles),
            });
        }

        /// <summary>The point a typed place names: the middle of the branches whose address matches it.</summary>
        private static GeographicPoint Geocode(BankStore bank, string place)
        {
            var words = place.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            var matches = bank.Branches.Where(b => words.All(w =>
                $"{b.Name} {b.Address} {b.City} {b.State} {b.Zip}".Contains(w, StringComparison.OrdinalIgnoreCase))).ToList();
            if (matches.Count == 0)
            {
                throw new Fault(400, $"We couldn't find \"{place}\". Try a city or ZIP code.", "address");
            }
            return new GeographicPoint((decimal)matches.Average(b => b.Latitude), (decimal)matches.Average(b => b.Longitude));
        }

        private static LocationSearchResponse Search(Call c)
        {
            var request = c.Require<LocationSearchRequest>("request");
            GeographicPoint from;
            string formatted = null;
            if (request.Coordinates != null)
            {
                from = request.Coordinates;
            }
            else if (request.Address?.Coordinates != null)
            {
                from = request.Address.Coordinates;
            }
            else
            {
                var place = string.Join(" ", new[] { string.Join(" ", request.Address?.Lines ?? new List<string>()), request.Address?.City, request.Address?.State, request.Address?.PostalCode }
                    .Where(x => !string.IsNullOrWhiteSpace(x))).Trim();
                if (place.Length == 0)
                {
                    throw new Fault(400, "Enter a city or ZIP code, or allow the app to use your location.", "address");
                }
                from = Geocode(c.Bank, place);
                formatted = place;
            }
            var radius = request.Distance == null ? DefaultMiles
                : (GeographicUnit)request.Distance.Unit == GeographicUnit.Kilometers ? request.Distance.Value / 1.609344m : request.Distance.Value;
            var found = c.Bank.Branches
                .Select(b => (b, miles: from.CalculateDistance(Point(b), GeographicUnit.Miles)))
                .Where(x => x.miles <= radius).OrderBy(x => x.miles)
                .Select(x => ToLocation(c.Bank, x.b, from)).ToList();
            var margin = radius / 69.172m;
            return Contract.Fill(new LocationSearchResponse(), new
            {
                Coordinates = from,
                Distance = new GeographicDistance(radius, GeographicUnit.Miles),
                FormattedAddress = formatted,
                ViewPort = Contract.New<GeographicViewPort>(new { North = from.Latitude + margin, South = from.Latitude - margin, East = from.Longitude + margin, West = from.Longitude - margin }),
                Locations = found,
            });
        }

        private static LocationResponse Detail(Call c)
        {
            var id = c.Text("id");
            var branch = c.Bank.Branches.FirstOrDefault(b => b.Id.ToString() == id) ?? throw new Fault(404, "The location was not found.", "id");
            return Contract.Fill(new LocationResponse(), new { Location = ToLocation(c.Bank, branch, null) });
        }
    }
}
