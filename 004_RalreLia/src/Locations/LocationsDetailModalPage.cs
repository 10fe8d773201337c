/*
 * Builds a modal detail page for one selected branch: a short map with pins for every branch in
 * the view model, an address and phone grid, Call and Directions buttons, and scrollable lobby and
 * drive-through hours. The constructor only stores its inputs, sets up toolbar items and fixes the
 * hours column widths. The whole view tree is built on the first OnAppearing. An expand button
 * laid over the map swaps the page Content for a full-screen map, and an exit button on that map
 * puts the saved mainView back. Hours come from LocationHoursCollection data: BuildDailyHoursStack
 * writes one row per day through BuildHoursStack and CreateHoursStack, then adds a legend of
 * distinct special-hours notes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Bank.Online.Org;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace RalreLia.Locations
{
    /// <summary>
    /// Holds the selected branch, the server response that carries its lobby and drive-through
    /// hours, and the list view model whose branches become map pins.
    /// </summary>
    public class LocationsDetailModalPage : ContentPage
    {
        /// <summary>
        /// Backed by parentPage. The setter raises PropertyChanged only when the new page differs
        /// from the stored one.
        /// </summary>
        public Page parent
        {
            get { return parentPage; }
            set
            {
                if (Equals(parentPage, value))
                {
                    return;
                }

                parentPage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backed by detailMap and assigned once in OnAppearing. An assignment of the same instance
        /// is ignored and raises no change notification.
        /// </summary>
        private SytadorCustomMap customMap
        {
            get { return detailMap; }
            set
            {
                if (Equals(detailMap, value))
                {
                    return;
                }

                detailMap = value;
                OnPropertyChanged();
            }
        }

        private Page parentPage;
        private AppToolbarItem toolbar;
        private SytadorCustomMap detailMap;

        /// <summary>
        /// The layout built on first appearance. The exit button on the full-screen map puts this
        /// back as Content, so it must outlive any Content swap.
        /// </summary>
        private RelativeLayout mainView;
        /// <summary>
        /// Read once when the page is created. All widths below derive from it, so the layout does
        /// not follow later changes in screen size.
        /// </summary>
        private double parentWidth = App.ScreenSize.Width;
        private LocationsModel listItemSelected;
        private LocationResponse response;
        private LocationsViewModel vm;
        /// <summary>
        /// This value is not read anywhere in this class.
        /// </summary>
        private const int iDetailSpacing = 70;
        /// <summary>
        /// Four blank characters used as the icon text wherever a row has no special-hours glyph.
        /// </summary>
        private const string _spaces = "    ";

        /// <summary>
        /// The page title is the branch address line. The back button is hidden because the page
        /// closes through its own toolbar item.
        /// </summary>
        public LocationsDetailModalPage(LocationsModel listItemSelected, LocationResponse response, LocationsViewModel vm)
        {
            Title = listItemSelected.AddressLine;
            NavigationPage.SetHasBackButton(this, false);
            this.listItemSelected = listItemSelected;
            this.response = response;
            this.vm = vm;

            // On iOS a Done item closes the modal. Other platforms get an
            // ExitNavigationToolbarItem tied to this page.
            if (Device.RuntimePlatform == "iOS")
            {
                if (toolbar == null)
                {
                    toolbar = new AppToolbarItem()
                    {
                        Text = AppResources.Done,
                        StyleId = "LocationsDone"
                    };

                    // BlockingClicked is the AppToolbarItem event, and the handler awaits the
                    // modal pop.
                    toolbar.BlockingClicked += async (a, c) =>
                    {
                        await Navigation.PopModalAsync();
                    };

                    ToolbarItems.Add(toolbar);
                }
            }
            else
            {
                ToolbarItems.Add(new ExitNavigationToolbarItem(this));
            }
            bHasAppeared = false;
            // Both hours columns get 40% of the screen width, leaving 20% for the icon and
            // padding. For example, a width of 375 gives 150 for the day label and 150 for the
            // time label.
            dDayWidth = parentWidth * 0.4;
            dHoursWidth = parentWidth * 0.4;
        }

        /// <summary>
        /// Keeps OnAppearing from building the layout again each time the page reappears, for
        /// example after a dialog or the external maps app returns.
        /// </summary>
        private bool bHasAppeared;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The one-time build runs in this order: map, address grid, buttons, hours sections,
            // then the wrapping layouts.
            if (!bHasAppeared)
            {
                bHasAppeared = true;

                // The inline map takes 20% of the screen height.
                customMap = new SytadorCustomMap
                {
                    MapType = MapType.Street,
                    WidthRequest = parentWidth,
                    HeightRequest = App.ScreenSize.Height*0.2
                };

                // LoadPinsIntoMap centres the map on the first branch in the list. The
                // MoveToRegion call below runs afterwards and recentres on the selected branch, so
                // the order matters.
                LoadPinsIntoMap(customMap);

                customMap.HeightRequest = App.ScreenSize.Height * 0.2;
                customMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                    new Position(
                        listItemSelected.DblLatitude, listItemSelected.DblLongitude),
                    Distance.FromMiles(5)));


                // The three address columns are 65 + (width − 170) + 65, which equals width − 40.
                // For example, a screen width of 375 gives 65, 205 and 65. This leaves room for
                // the grid's right padding of 15 and the 15 side padding of mapContent.
                var width = parentWidth - 170;
                // With GridUnitType.Auto the row sizes to its content, so the value 15 does not
                // set the height. The same definition object is added for every row.
                var rowHeight = new RowDefinition()
                {
                    Height = new GridLength(15, GridUnitType.Auto)
                };
                var addressStack = new Grid
                {
                    Padding = new Thickness(0, 10, 15, 5),
                    ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition { Width = new GridLength(65, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(width, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(65, GridUnitType.Absolute) }
                    },
                    RowDefinitions = new RowDefinitionCollection(),
                };

                // Each row adds its children at rowNumber and increments it only on its last Add.
                // Rows come out as 0 for the address and distance, 1 for the city, state and ZIP
                // line, and 2 for the phone number.
                var rowNumber = 0;

                // RAW row ADDRESS 
                addressStack.RowDefinitions.Add(rowHeight);
                addressStack.Children.Add(
                    ScheduleTransferHelpers.GridColumnLabel(LocationsResources.AddressOnly, 
                        StyleHelper.TransactionDetailLabel, 0), 0, rowNumber);
                addressStack.Children.Add(
                    ScheduleTransferHelpers.GridColumnLabel(listItemSelected.AddressLine,
                        StyleHelper.TransactionDetailPrimaryItem, 0, AutomationLabelResources.BranchDetail_Address), 1, rowNumber);
                addressStack.Children.Add(
                    ScheduleTransferHelpers.GridColumnLabel(listItemSelected.GeographicDistance,
                        StyleHelper.TransactionDetailPrimaryItem, 0), 2, rowNumber++);

                // ROW City State ZIP
                addressStack.RowDefinitions.Add(rowHeight);
                // This row fills only the middle column, so the city, state and ZIP line sits
                // directly under the address line with no caption.
                addressStack.Children.Add(
                    ScheduleTransferHelpers.GridColumnLabel(listItemSelected.CityStateZipLine,
                        StyleHelper.TransactionDetailPrimaryItem, 0, AutomationLabelResources.BranchDetail_CityStateZip), 1,
                    rowNumber++);


                // RAW PHONE row
                addressStack.RowDefinitions.Add(rowHeight);
                addressStack.Children.Add(
                    ScheduleTransferHelpers.GridColumnLabel(LocationsResources.PhoneOnly,
                        StyleHelper.TransactionDetailLabel, 0), 0, rowNumber);
                addressStack.Children.Add(
                    ScheduleTransferHelpers.GridColumnLabel(listItemSelected.PhoneNumber,
                        StyleHelper.TransactionDetailPrimaryItem), 1, rowNumber++);



                // RAW Buttons
                var btnCall = 
                    StyleHelper.GreenButtonRoundedBorder(LocationsResources.CallButtonText, 
                        "CallButton",
                        StyleHelper.ButtonLabel);
                // Both buttons take half of the width minus 35 for padding and spacing. For
                // example, a width of 375 gives two buttons of 170 each.
                btnCall.WidthRequest = (parentWidth - 35)/2;
                btnCall.BlockingClicked += (sender, e) =>
                {
                    // PhoneCallHelper receives the raw phone number string from the selected
                    // branch.
                    PhoneCallHelper.ProcessCallDialog(listItemSelected.PhoneNumber);
                };

                var btnDirections = StyleHelper.GreenButtonRoundedBorder(
                    LocationsResources.DirectionsButtonText, "DirectionsButton", StyleHelper.ButtonLabel);
                btnDirections.WidthRequest = (parentWidth - 35)/2;
                btnDirections.BlockingClicked += (sender, e) =>
                {
                    // The full address is URL-encoded into the q parameter. iOS opens an Apple
                    // Maps URL and Android opens a geo: URI at 0,0 with the query. Any other
                    // platform does nothing.
                    switch (Device.RuntimePlatform)
                    {
                        case Device.iOS:
                            Launcher.OpenAsync(new Uri(string.Format("http://maps.apple.com/?q={0}",WebUtility.UrlEncode(listItemSelected.FullAddress))));
                            break;
                        case Device.Android:
                            Launcher.OpenAsync(new Uri(string.Format("geo:0,0?q={0}",WebUtility.UrlEncode(listItemSelected.FullAddress))));
                            break;
                    }
                };

                var buttonLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                buttonLayout.Children.Add(btnCall);
                buttonLayout.Children.Add(btnDirections);


                // LOBBY WEEKLY Headers and header of WEEKLY LOBBY HOURS
                var lobbyHeader = BuildLobbyDriveThurHeaderStack(LocationsResources.LobbyHours);
                var lobbyDetailStack = BuildLobbyDriveThurDetailStack();
                BuildDailyHoursStack(lobbyDetailStack, response.Location.Lobby);

                // An empty white stack placed between the lobby and drive-through sections inside
                // the grey hours area.
                var rawFrameLobbyStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = Color.White
                };


                // DRIVE THUR WEEKLY Headers and header of WEEKLY DRIVE THUR HOURS
                var driveThurHeader = BuildLobbyDriveThurHeaderStack(LocationsResources.DriveThruHours);
                var driveThurDetailStack = BuildLobbyDriveThurDetailStack();
                BuildDailyHoursStack(driveThurDetailStack, response.Location.DriveThru);


                // HOURS SECTION
                var hoursDetailStack = new StackLayout
                {
                    BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                    Orientation = StackOrientation.Vertical,
                    Spacing = 15
                };

                // The order of these five children sets the on-screen order: lobby header, lobby
                // rows, white stack, drive-through header, drive-through rows.
                hoursDetailStack.Children.Add(lobbyHeader);
                hoursDetailStack.Children.Add(lobbyDetailStack);
                hoursDetailStack.Children.Add(rawFrameLobbyStack);
                hoursDetailStack.Children.Add(driveThurHeader);
                hoursDetailStack.Children.Add(driveThurDetailStack);

                // Wrap the HOURS SECTION into a scroll view
                var hoursScrollView = new ScrollView
                {
                    Content = hoursDetailStack
                };


                var mapContent = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(15, 10),
                    Orientation = StackOrientation.Vertical
                };
                mapContent.Children.Add(addressStack);
                mapContent.Children.Add(buttonLayout);

                var content = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Vertical
                };
                content.Children.Add(customMap);
                content.Children.Add(mapContent);
                content.Children.Add(hoursScrollView);


                // Wraps the content in a RelativeLayout that adds the expand button. The result is
                // stored in mainView so the full-screen exit handler can restore it.
                mainView = GetMapHeader(content);

                Content = mainView;
            }
        }

        /// <summary>
        /// Returns a RelativeLayout in which contentStack fills the parent and the expand button
        /// floats at 3% of the width and 2.5% of the height, over the top-left of the map. The
        /// click handler reads mainView only when it runs, which is after OnAppearing has assigned
        /// it.
        /// </summary>
        private RelativeLayout GetMapHeader(StackLayout contentStack)
        {
            var expandButton = StyleHelper.ImageButton(Constants.LocationExpandImage,
             "ExpandMapImageButton");
            // Each tap builds a new full-screen map with its own pins rather than reusing the
            // inline map.
            expandButton.BlockingClicked += (sender, e) =>
            {
                var mapFullScreen = new SytadorCustomMap
                {
                    MapType = MapType.Street,
                    WidthRequest = parentWidth,
                    HeightRequest = App.ScreenSize.Height
                };

                LoadPinsIntoMap(mapFullScreen);
                mapFullScreen.MoveToRegion(MapSpan.FromCenterAndRadius(
                    new Position(
                        listItemSelected.DblLatitude, listItemSelected.DblLongitude),
                    Distance.FromMiles(5)));

                // The map is pinned at 0,0 with the parent's width and a fixed height equal to the
                // screen height.
                RelativeLayout fakeFullScreentStack = new RelativeLayout();
                fakeFullScreentStack.Children.Add(mapFullScreen,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent((rl) => rl.Width),
                    Constraint.Constant(mapFullScreen.HeightRequest));

                var exitImageButton = StyleHelper.ImageButton(
                    Constants.LocationUnExpandImage,
                    "UnExpandMapImageButton");
                // Exiting shows the navigation bar again and puts back the saved layout. The
                // full-screen map is dropped and is not reused on the next expand.
                exitImageButton.BlockingClicked += (senderx, ex) =>
                {
                    NavigationPage.SetHasNavigationBar(this, true);
                    Content = mainView;
                };
                
                // The exit button uses the same 3% and 2.5% offsets as the expand button, so it
                // appears in the same spot.
                fakeFullScreentStack.Children.Add(
                    exitImageButton,
                    Constraint.RelativeToParent((rl) => rl.Width * 0.03),
                    Constraint.RelativeToParent((rl) => rl.Height * 0.025));

                // The navigation bar is hidden first so the replacement Content can use the whole
                // screen.
                NavigationPage.SetHasNavigationBar(this, false);
                Content = fakeFullScreentStack;
            };

            return new RelativeLayout()
            {
                Children =
                {
                    {
                        contentStack,
                        Constraint.Constant(0),
                        Constraint.Constant(0),
                        Constraint.RelativeToParent((rl) => rl.Width),
                        Constraint.RelativeToParent((rl) => rl.Height)
                    },
                    {
                        expandButton,
                        Constraint.RelativeToParent((rl) => rl.Width*0.03),
                        Constraint.RelativeToParent((rl) => rl.Height*0.025)
                    }
                }
            };
        }

        /// <summary>
        /// Adds one pin for each branch in vm.LocationsList. Each pin is stored twice: as a
        /// SytadorCustomPin in CustomPins with the branch id, and as its inner Pin in Pins. Nothing
        /// is added when the first item in the list is flagged IsEmpty.
        /// </summary>
        private void LoadPinsIntoMap(SytadorCustomMap map)
        {
            if (!vm.LocationsList[0].IsEmpty)
            {
                foreach (LocationsModel branch in vm.LocationsList)
                {
                    var pin = new SytadorCustomPin
                    {
                        Pin = new Pin
                        {
                            Type = PinType.Place,
                            Position = new Position(
                                branch.DblLatitude, branch.DblLongitude),
                            Label = branch.TitleLine,
                            Address = string.Format("{0}, {1} {2}, {3}",
                                branch.AddressLine,
                                branch.CityLine,
                                branch.StateLine, branch.ZipLine)
                        },
                        Id = branch.BranchId
                    };

                    map.CustomPins.Add(pin);
                    map.Pins.Add(pin.Pin);
                }

                // Centres a 5-mile region on the first branch in the list. Callers that want a
                // different centre must call MoveToRegion after this method.
                map.MoveToRegion(MapSpan.FromCenterAndRadius(
                    new Position(
                        vm.LocationsList[0].DblLatitude, vm.LocationsList[0].DblLongitude),
                    Distance.FromMiles(5)));
            }
        }

        /// <summary>
        /// Returns a black vertical stack with one padded horizontal row holding the section title
        /// in the table-title style.
        /// </summary>
        private static StackLayout BuildLobbyDriveThurHeaderStack(string labelText)
        {
            var returnView = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Black
            };

            var contentView = returnView.Children;


            var headerText = new AppLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = labelText,
                Style = StyleHelper.TransactionTableTitle
            };

            var labelViewHolder = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };
            labelViewHolder.Padding = new Thickness(15, 5);
            labelViewHolder.Children.Add(headerText);
            contentView.Add(labelViewHolder);

            return returnView;
        }

        /// <summary>
        /// Returns an empty grey vertical stack that BuildDailyHoursStack fills with hours rows,
        /// separator lines and legend rows.
        /// </summary>
        private static StackLayout BuildLobbyDriveThurDetailStack()
        {
            var returnView = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray)
            };

            return returnView;
        }

        /// <summary>
        /// Set once in the constructor to 40% of the screen width and used as both the requested
        /// and the minimum width of the day and time labels.
        /// </summary>
        private readonly double dDayWidth;
        private readonly double dHoursWidth;

        #region methods for dynamic day - time layout building

        /// <summary>
        /// Builds one horizontal hours row with three parts: the day label at a fixed width, a red
        /// icon label that takes the remaining space, and the time label at a fixed width with
        /// right-aligned text. Continuation rows pass a single space as the day and _spaces as the
        /// icon, so their times line up under the first row.
        /// </summary>
        private StackLayout CreateHoursStack(string sHoursline, string sDayOfWeek = " ",
                                            string EventFontAwesomeText = _spaces)
        {
            var returnView = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Padding = new Thickness(15, 0, 15, 0)
            };

            var dayLabel = new AppLabel()
            {
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = dDayWidth,
                MinimumWidthRequest = dDayWidth,
                LineBreakMode = LineBreakMode.NoWrap,
                Style = StyleHelper.TransactionDetailLabel,
                Text = sDayOfWeek
            };
            returnView.Children.Add(dayLabel);

            var awesomeIcon = new FontAwesome5Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Text = EventFontAwesomeText,
                TextColor = Color.Red,
                FontSize = 14
            };
            returnView.Children.Add(awesomeIcon);

            var timeLabel = new AppLabel()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,     
                WidthRequest = dHoursWidth,
                MinimumWidthRequest = dHoursWidth,
                LineBreakMode = LineBreakMode.NoWrap,
                Style = StyleHelper.TransactionDetailLabel,
                Text = sHoursline
            };
            returnView.Children.Add(timeLabel);

            return returnView;
        }

        /// <summary>
        /// Returns the AlwaysOpen text only when the collection has at least one entry and the
        /// first entry's status is AlwaysOpen. A null or empty collection, or any other status,
        /// gives HoursNotApplicable.
        /// </summary>
        private string GetStatusText(LocationHoursCollection _hoursCollection)
        {
            var returnStatus = LocationsResources.HoursNotApplicable;

            if (_hoursCollection != null && _hoursCollection.Count > 0)
            {
                returnStatus = (_hoursCollection[0].Status == LocationAvailability.AlwaysOpen)
                ? LocationsResources.AlwaysOpen
                : LocationsResources.HoursNotApplicable;
            }


            return returnStatus;
        }

        private void BuildDailyHoursStack(StackLayout _stack, LocationHoursCollection _hoursCollection)
        {
            // A null, empty, or single day-less collection is shown as one centred status line
            // instead of a weekly table. GetStatusText treats a null collection like an empty
            // one.
            if (_hoursCollection == null ||
                _hoursCollection.Count == 0 ||
                (_hoursCollection.Count == 1 &&
                    _hoursCollection[0].DayOfWeek == null)
                )
            {
                // The status line is centred and followed by a 20-unit spacer.
                var returnView = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                    Padding = new Thickness(10, 0, 10, 0)
                };

                var dayLabel = new AppLabel()
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Style = StyleHelper.TransactionDetailLabel,
                    VerticalOptions = LayoutOptions.Center,
                    Text = GetStatusText(_hoursCollection)
                };
                returnView.Children.Add(dayLabel);

                _stack.Children.Add(returnView);
                _stack.Children.Add(ScheduleTransferHelpers.SpacerStack(20));
            }
            else
            {
                // Builds the weekly table in two passes. The first pass adds Monday to Saturday
                // entries in their collection order, each followed by a grey line. The second pass
                // adds Sunday entries last, with no line after them. In both passes the notes from
                // BuildHoursStack are collected without duplicates.
                var specialEventList = new List<EventStatus>();
                foreach (var lhc in _hoursCollection)
                {
                    switch (lhc.DayOfWeek.Value)
                    {
                        case System.DayOfWeek.Monday:
                        case System.DayOfWeek.Tuesday:
                        case System.DayOfWeek.Wednesday:
                        case System.DayOfWeek.Thursday:
                        case System.DayOfWeek.Friday:
                        case System.DayOfWeek.Saturday:
                            var currentEvent = BuildHoursStack(_stack, lhc);
                            // A note is added only when it has a message and no stored note
                            // matches on both message and glyph. For example, three reduced-hours
                            // days add one legend entry.
                            if (!string.IsNullOrWhiteSpace(currentEvent.EventMessage))
                            {
                                var found = false;
                                foreach (var _event in specialEventList)
                                {
                                    if (currentEvent.EventMessage.Equals(_event.EventMessage)
                                     && currentEvent.EventString.Equals(_event.EventString))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found) specialEventList.Add(currentEvent);
                            }
                            _stack.Children.Add(ScheduleTransferHelpers.GetGreyLine(parentWidth));
                            break;
                        default:
                            break;
                    }
                }

                foreach (var lhc in _hoursCollection)
                {
                    switch (lhc.DayOfWeek.Value)
                    {
                        case System.DayOfWeek.Sunday:
                            var currentEvent = BuildHoursStack(_stack, lhc);
                            if (!string.IsNullOrWhiteSpace(currentEvent.EventMessage))
                            {
                                var found = false;
                                foreach (var _event in specialEventList)
                                {
                                    if (currentEvent.EventMessage.Equals(_event.EventMessage)
                                     && currentEvent.EventString.Equals(_event.EventString))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found) specialEventList.Add(currentEvent);
                            }
                            break;
                        default:
                            break;
                    }
                }
                // The legend rows go after all day rows, so they appear at the bottom of the
                // section.
                BuildSpecialHoursEventStack(specialEventList, _stack);
            }
        }

        /// <summary>
        /// Adds one or more rows for a single day to _stack and returns the day's note as a message
        /// and glyph pair. When the day has no special hours, the message is empty and the glyph is
        /// _spaces.
        /// </summary>
        EventStatus BuildHoursStack(StackLayout _stack, LocationHours lhc)
        {
            var specialEventString = _spaces;
            var specialEventMessage = String.Empty;
            var hoursList = new List<string>();

            // IsNotPlanned takes precedence over FromEvent, so a day with both flags gets the
            // reduced-hours glyph and message. A day with neither flag keeps the blank glyph and
            // an empty message.
            if (lhc.FromEvent || lhc.IsNotPlanned)
            {
                if (lhc.IsNotPlanned)
                {
                    specialEventString = "\uF05A";
                    specialEventMessage = LocationsResources.ReducedHoursMessage;
                }
                else
                {
                    specialEventString = "\uF005";
                    specialEventMessage = LocationsResources.NonStandardHoursMessage;                    
                }
            }

            // Closed takes precedence over any hours text, so a closed day always shows exactly
            // one Closed row.
            if (lhc.Status == LocationAvailability.Closed)
            {
                hoursList.Add(LocationsResources.Closed);
            }
            else if (!string.IsNullOrWhiteSpace(lhc.FormattedHours))
            {
                // Formatted hours may hold several ranges separated by ';'. Each range becomes its
                // own row after trimming. For example, "9:00 AM - 12:00 PM; 1:00 PM - 5:00 PM"
                // gives two rows. Text made only of separators, such as ";;", gives no rows for
                // that day at all.
                var hours = lhc.FormattedHours.Split(new []{';'}, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < hours.Length; i++)
                {
                    hours[i] = hours[i].Trim();
                }
                hoursList.AddRange(hours);
            }
            else
            {
                // A missing Open or Close time counts as zero. The TimeSpan text such as
                // "09:00:00" is parsed as that time on today's date and then printed in the
                // current culture's short-time format, so in en-US 9:00 and 17:00 give "9:00 AM -
                // 5:00 PM".
                var sOpen = Convert.ToDateTime(lhc.Open.GetValueOrDefault(new TimeSpan(0)).ToString());
                var sClose = Convert.ToDateTime(lhc.Close.GetValueOrDefault(new TimeSpan(0)).ToString());
                var sNamedDay = string.Format("{0} - {1}", sOpen.ToString("t"), sClose.ToString("t"));
                hoursList.Add(sNamedDay);
            }

            for (int i = 0; i < hoursList.Count; i++)
            {
                // Only the first row shows the day name and the note glyph. The day name is looked
                // up in the resources by the enum name, for example "Monday".
                if (i == 0)
                {
                    _stack.Children.Add(CreateHoursStack(
                        hoursList[i],
                        LocationsResources.ResourceManager.GetString(lhc.DayOfWeek.Value.ToString()), 
                        specialEventString));
                }
                else
                {
                    _stack.Children.Add(CreateHoursStack(hoursList[i], " ", _spaces));
                }
            }
            return new EventStatus
            {
                EventMessage = specialEventMessage,
                EventString = specialEventString
            };
        }



        /// <summary>
        /// Adds one legend row per event, each with the fixed star glyph and the event's Name in
        /// disclaimer style.
        /// </summary>
        private void BuildSpecialHoursEventStack(LocationEventCollection eventList, StackLayout _stack)
        {
            foreach (var lhc in eventList)
            {
                var rootStack = _stack.Children;

                var componentStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10, 10)
                };
               

                var labelIcon = new FontAwesome5Label()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Text = "\uF005",
                    TextColor = Color.Red,
                    FontSize = 14
                };
                componentStack.Children.Add(labelIcon);

                var label = new AppLabel()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Text = lhc.Name,
                    Style = StyleHelper.TransactionDetailDisclaimerText
                };
                componentStack.Children.Add(label);
                rootStack.Add(componentStack);
            }
        }

        /// <summary>
        /// Adds one legend row per collected note. It uses the note's own glyph, or the star glyph
        /// when that is blank, followed by the note message in disclaimer style.
        /// </summary>
        private void BuildSpecialHoursEventStack(List<EventStatus> eventList, StackLayout _stack)
        {
            foreach (var lhc in eventList)
            {
                var rootStack = _stack.Children;

                var componentStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10, 10)
                };


                var labelIcon = new FontAwesome5Label()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Text = (String.IsNullOrWhiteSpace(lhc.EventString)) ? "\uF005" : lhc.EventString,
                    TextColor = Color.Red,
                    FontSize = 14
                };
                componentStack.Children.Add(labelIcon);

                var label = new AppLabel()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Text = lhc.EventMessage,
                    Style = StyleHelper.TransactionDetailDisclaimerText
                };
                componentStack.Children.Add(label);
                rootStack.Add(componentStack);
            }
        }
        #endregion
    }

    /// <summary>
    /// A note glyph paired with its message. BuildDailyHoursStack treats two notes as duplicates
    /// only when both strings are equal.
    /// </summary>
    class EventStatus
    {
        public string EventMessage { get; set; }
        public string EventString { get; set; }
    }
}
