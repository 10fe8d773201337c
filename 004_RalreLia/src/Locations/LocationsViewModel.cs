/*
 * Converts a location search response into LocationsModel rows for a list, keeping only today's
 * opening hours. LoadLoactionsIntoList clears the list and skips locations without usable hours.
 * For each kept location it copies the address, coordinates, distance and first phone number,
 * builds today's lobby and drive-thru hour lines, and copies the first four of each into numbered
 * properties. If no location survives, a single IsEmpty row is added, so the list ends with at
 * least one row and FirstItem points at the first. LocationsModel derives address strings,
 * visibility flags and double coordinates from its stored values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Bank.Online.Accounts;
using Bank.Online.Org;
using RalreLia.Helpers;

namespace RalreLia.Locations
{
    public class LocationsViewModel
    {
        /// <summary>
        /// Null until the first load. Afterwards it is reassigned at the end of every load and
        /// always refers to the first row.
        /// </summary>
        public LocationsModel FirstItem;

        public List<LocationsModel> LocationsList { get; set; } // component

        /// <summary>
        /// Counts every row, including the IsEmpty placeholder, so it is 1 when no location
        /// matched.
        /// </summary>
        public int NumberOfTransactions { get { return LocationsList.Count; } }

        public LocationsViewModel()
        {
            LocationsList = new List<LocationsModel>();
        }

        /// <summary>
        /// Requires response.Locations and each location's Lobby and DriveThru lists to be
        /// non-null, because their Count is read before any null check. The day compared against is
        /// the device's local date.
        /// </summary>
        public void LoadLoactionsIntoList(LocationSearchResponse response)
        {
            // initialize all values
            initLocations();

            // Only hour entries whose DayOfWeek equals this value produce hour lines. Entries for
            // other days are ignored.
            DayOfWeek nowDay = DateTime.Today.DayOfWeek;

            foreach (Bank.Online.Org.Location location in response.Locations)
            {
                // only add location if hours are available...
                if (location.Lobby.Count == 0 && location.DriveThru.Count == 0)
                {
                    continue;
                }

                // Only the exact case of one lobby entry and one drive-thru entry, both
                // unavailable, is skipped. A location with seven unavailable lobby entries is
                // still added, and today's entry shows "Closed".
                if (location.Lobby.Count == 1 && location.DriveThru.Count == 1
                    && location.Lobby[0].Status == LocationAvailability.Unavailable
                    && location.DriveThru[0].Status == LocationAvailability.Unavailable)
                {
                    //....if hours ar NOT availabe, don't add
                    continue;
                }

                LocationsModel item = new LocationsModel()
                {
                    AddressLine = location.Address.Street,
                    CityLine = location.Address.City,
                    StateLine = location.Address.State,
                    ZipLine = location.Address.PostalCode,
                    TitleLine = location.Name,
                    Latitude = location.Address.Coordinates.Latitude,
                    Longitude = location.Address.Coordinates.Longitude,
                    BranchId = location.Number.ToString(),
                    GeographicDistance = location.Distance.ToString(),
                    DistanceValue = location.Distance.Value,
                };

                if (location.PhoneNumbers != null && location.PhoneNumbers.Count > 0)
                {
                    // Only the first phone number is used.
                    item.PhoneNumberRaw = location.PhoneNumbers[0].AsFullNumber();

                    string[] formatRaw = item.PhoneNumberRaw.Split(new[] { '.' },
                                            StringSplitOptions.RemoveEmptyEntries);

                    // For example, "800.555.0100" splits into three parts and becomes "(800)
                    // 555-0100". Any other number of parts leaves PhoneNumber unset.
                    if (formatRaw.Length == 3)
                    {
                        item.PhoneNumber = string.Format("({0}) {1}-{2}", formatRaw[0], formatRaw[1], formatRaw[2]);
                    }

                    // Runs whether or not formatting succeeded. The example above leaves
                    // "8005550100" here.
                    item.PhoneNumberRaw = item.PhoneNumberRaw.Replace(".", string.Empty);

                }

                // LobbyHours is only created when the lobby has entries, and otherwise stays null.
                if (location.Lobby != null && location.Lobby.Count > 0)
                {
                    item.LobbyHours = new List<string>();

                    // Handle 24-hour locations
                    if (location.Lobby.Count == 1 && location.Lobby[0].Status == LocationAvailability.AlwaysOpen)
                    {
                        item.LobbyHours.Add(LocationsResources.AlwaysOpen);
                    }

                    for (int i = 0; i < location.Lobby.Count; i++)
                    {
                        if (location.Lobby[i].DayOfWeek == nowDay)
                        {
                            if (location.Lobby[i].Status == LocationAvailability.Unavailable)
                            {
                                item.LobbyHours.Add("Closed");
                            }
                            else
                            {
                                //If the bank's hours are affected by the current event.
                                if (location.Lobby[i].Events != null && location.Lobby[i].Events.Count > 0)
                                {
                                    // Only the first event of today's entry is read, and a missing
                                    // Unexpected value counts as expected. Event messages are set
                                    // from lobby hours only, never from drive-thru hours.
                                    item.IsEventUnExpected = location.Lobby[i].Events[0].Unexpected.GetValueOrDefault(false);
                                    if (item.IsEventUnExpected)
                                    {
                                        item.EventMessage = string.IsNullOrWhiteSpace(location.Lobby[i].Events[0].Description) ? LocationsResources.ReducedHoursMessage : location.Lobby[i].Events[0].Description;
                                    }
                                    else
                                    {
                                        item.EventMessage = string.IsNullOrWhiteSpace(location.Lobby[i].Events[0].Description) ? LocationsResources.NonStandardHoursMessage : location.Lobby[i].Events[0].Description;
                                    }
                                }


                                // FormattedHours takes priority, and Open/Close are only used when
                                // it is blank.
                                if (!string.IsNullOrWhiteSpace(location.Lobby[i].FormattedHours))
                                {
                                    // Some locations have extended hours, separated by ';'.
                                    // So we split them up split them up, and then display each hour individually.
                                    string[] formattedHours = location.Lobby[i].FormattedHours.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                    // Hopefully we dont have spaces between ;'s
                                    for (int x = 0; x < formattedHours.Length; x++)
                                    {
                                        // For example, "9:00 AM - 12:00 PM; 1:00 PM - 5:00 PM"
                                        // gives two trimmed lines. A segment of only spaces
                                        // survives RemoveEmptyEntries and becomes an empty line
                                        // after trimming.
                                        formattedHours[x] = formattedHours[x].Trim();
                                    }

                                    item.LobbyHours.AddRange(formattedHours);
                                }
                                else
                                {
                                    // The TimeSpan text, such as "09:00:00", is parsed as a time
                                    // on today's date. A missing value falls back to zero, which
                                    // becomes midnight.
                                    DateTime lobbyOpen = Convert.ToDateTime(location.Lobby[i].Open.GetValueOrDefault(new TimeSpan()).ToString());
                                    DateTime lobbyClose = Convert.ToDateTime(location.Lobby[i].Close.GetValueOrDefault(new TimeSpan()).ToString());

                                    // The "t" short-time pattern follows the current culture. For
                                    // example, Open 09:00 and Close 17:00 give "9:00 AM - 5:00 PM"
                                    // under en-US.
                                    string lobbyFormattedHours = string.Format("{0} - {1}", lobbyOpen.ToString("t"), lobbyClose.ToString("t"));
                                    item.LobbyHours.Add(lobbyFormattedHours);
                                }
                            }
                        }
                    }

                    // The first four lines go into fixed slots, and extra lines remain only in
                    // LobbyHours. With no line for today, HoursOpen0 keeps the constructor's
                    // HoursNotApplicable text.
                    if (item.LobbyHours.Count > 0)
                    {
                        item.HoursOpen0 = item.LobbyHours[0];

                        if (item.LobbyHours.Count > 1)
                        {
                            item.HoursOpen1 = item.LobbyHours[1];

                            if (item.LobbyHours.Count > 2)
                            {
                                item.HoursOpen2 = item.LobbyHours[2];

                                if (item.LobbyHours.Count > 3)
                                {
                                    item.HoursOpen3 = item.LobbyHours[3];
                                }
                            }
                        }
                    }
                }

                // Drive-thru hours follow the lobby rules, but without the AlwaysOpen line or
                // event messages. DriveThruHoursOpen0 has no default, so it stays null when today
                // has no entry.
                if (location.DriveThru != null && location.DriveThru.Count > 0)
                {
                    item.DriveThruHours = new List<string>();

                    for (int i = 0; i < location.DriveThru.Count; i++)
                    {
                        if (location.DriveThru[i].DayOfWeek == nowDay)
                        {
                            if (location.DriveThru[i].Status == LocationAvailability.Unavailable)
                            {
                                item.DriveThruHours.Add("Closed");
                            }
                            else if (!string.IsNullOrWhiteSpace(location.DriveThru[i].FormattedHours))
                            {
                                // Some locations have extended hours, separated by ';'.
                                // So we split them up split them up, and then display each hour individually.
                                string[] formattedHours = location.DriveThru[i].FormattedHours.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                // Hopefully we dont have spaces between ;'s
                                for (int x = 0; x < formattedHours.Length; x++)
                                {
                                    formattedHours[x] = formattedHours[x].Trim();
                                }

                                item.DriveThruHours.AddRange(formattedHours);
                            }
                            else
                            {
                                DateTime driveThruOpen = Convert.ToDateTime(location.DriveThru[i].Open.GetValueOrDefault(new TimeSpan()).ToString());
                                DateTime driveThruClose = Convert.ToDateTime(location.DriveThru[i].Close.GetValueOrDefault(new TimeSpan()).ToString());

                                string driveThruFormattedHours = string.Format("{0} - {1}", driveThruOpen.ToString("t"), driveThruClose.ToString("t"));
                                item.DriveThruHours.Add(driveThruFormattedHours);
                            }
                        }
                    }

                    if (item.DriveThruHours.Count > 0)
                    {
                        item.DriveThruHoursOpen0 = item.DriveThruHours[0];

                        if (item.DriveThruHours.Count > 1)
                        {
                            item.DriveThruHoursOpen1 = item.DriveThruHours[1];

                            if (item.DriveThruHours.Count > 2)
                            {
                                item.DriveThruHoursOpen2 = item.DriveThruHours[2];

                                if (item.DriveThruHours.Count > 3)
                                {
                                    item.DriveThruHoursOpen3 = item.DriveThruHours[3];
                                }
                            }
                        }
                    }
                }

                LocationsList.Add(item);
            }

            // Guarantees a row, so the FirstItem assignment below cannot index an empty list.
            if(LocationsList.Count == 0)
            {
                LocationsList.Add(new LocationsModel()
                {
                    IsEmpty = true,
                });
            }

            FirstItem = LocationsList[0];
        }

        /// <summary>
        /// Only the list is cleared. FirstItem keeps its old row until the end of the load.
        /// </summary>
        private void initLocations()
        {
            LocationsList.Clear();
        }
    }

    /// <summary>
    /// One display row. The numbered hour slots and their Is... flags let a fixed layout show up to
    /// four lobby lines and four drive-thru lines.
    /// </summary>
    public class LocationsModel
    {
        public string AddressLine { get; set; } // component

        public string CityLine { get; set; } // component

        public string StateLine { get; set; } // component

        public string ZipLine { get; set; } // component

        /// <summary>
        /// For example, City "Springfield", State "IL" and Zip "62701" give "Springfield, IL
        /// 62701". Null parts become empty text, leaving just the separators.
        /// </summary>
        public string CityStateZipLine { get {return string.Format("{0}, {1} {2}", CityLine, StateLine, ZipLine);} }

        /// <summary>
        /// The street comes first with no comma after it, for example "1 Main St Springfield, IL
        /// 62701".
        /// </summary>
        public string FullAddress { get { return string.Format("{0} {1}, {2} {3}", AddressLine, CityLine, StateLine, ZipLine); } }

        public string TitleLine { get; set; } // component

        public string PhoneNumber { get; set; } // component

        public string PhoneNumberRaw { get; set; }

        public string BranchId { get; set; }

        public List<string> LobbyHours { get; set; }

        public List<string> DriveThruHours { get; set; }

        public string HoursOpen0 { get; set; }

        public string HoursOpen1 { get; set; }

        public string HoursOpen2 { get; set; }

        public string HoursOpen3 { get; set; }

        public string DriveThruHoursOpen0 { get; set; }

        public string DriveThruHoursOpen1 { get; set; }

        public string DriveThruHoursOpen2 { get; set; }

        public string DriveThruHoursOpen3 { get; set; }

        /// <summary>
        /// Because the constructor seeds HoursOpen0, this flag depends on the HoursNotApplicable
        /// text whenever no lobby line was produced.
        /// </summary>
        public bool IsHoursOpen0 { get { return !string.IsNullOrWhiteSpace(HoursOpen0); } }

        public bool IsHoursOpen1 { get { return !string.IsNullOrWhiteSpace(HoursOpen1); } }

        public bool IsHoursOpen2 { get { return !string.IsNullOrWhiteSpace(HoursOpen2); } }

        public bool IsHoursOpen3 { get { return !string.IsNullOrWhiteSpace(HoursOpen3); } }

        public bool IsDriveThruHoursOpen0 { get { return !string.IsNullOrWhiteSpace(DriveThruHoursOpen0); } }

        public bool IsDriveThruHoursOpen1 { get { return !string.IsNullOrWhiteSpace(DriveThruHoursOpen1); } }

        public bool IsDriveThruHoursOpen2 { get { return !string.IsNullOrWhiteSpace(DriveThruHoursOpen2); } }

        public bool IsDriveThruHoursOpen3 { get { return !string.IsNullOrWhiteSpace(DriveThruHoursOpen3); } }

        public string EventMessage { get; set; }
        public bool IsEventMessage { get { return !string.IsNullOrWhiteSpace(EventMessage); } }
        /// <summary>
        /// Set only from the first lobby event on today's entry, and false otherwise.
        /// </summary>
        public bool IsEventUnExpected { get; set; }

        /// <summary>
        /// Picks one glyph for unexpected events and another for all other cases.
        /// </summary>
        public string EventFontAwesomeText { get { if (IsEventUnExpected) { return "\uF05A"; } else { return "\uF005"; } } }

        public decimal Latitude { get; set; }

        public double DblLatitude
        {
            // Converts the stored decimal to double for consumers that take double, rounding away
            // any digits double cannot hold.
            get { return Convert.ToDouble(Latitude); }
        }

        public decimal Longitude { get; set; }

        public double DblLongitude
        {
            get { return Convert.ToDouble(Longitude); }
        }


        public string GeographicDistance { get; set; }

        public decimal DistanceValue { get; set; }

        /// <summary>
        /// True only on the placeholder row added when a load keeps no locations.
        /// </summary>
        public bool IsEmpty { get; set; }

        public LocationsModel()
        {
            // Seeds the first lobby slot so that a row without today's lobby hours still shows
            // this text.
            HoursOpen0 = LocationsResources.HoursNotApplicable;
            IsEmpty = false;
        }
    }
}
