/*
 * Builds a card row for a location, stacked vertically on white. From top to bottom it holds the
 * address with its distance and an arrow, a tappable phone number, a heading for today's hours,
 * grouped lobby and drive-thru hours, and an optional event notice. Text comes from bindings to
 * the row's item, and captions come from LocationsResources. Header rows are built by
 * ScheduleTransferHelpers.BuildVariableStack with an empty first argument. The hours groups are
 * laid out once, by AdditionalInfoLayout.Process, when the cell is constructed.
 */
using System.Collections.Generic;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Cells
{ 
    /// <summary>
    /// Location view cell.
    /// </summary>
    public class LocationViewCell : ViewCell
    {
        public LocationViewCell()
        {
            var addressText = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.CardLocationHeader,
                AutomationId = AutomationLabelResources.LocationViewCell_Address
            };

            addressText.SetBinding(Label.TextProperty, new Binding("AddressLine"));

            var distanceText = new AppLabel
            {
                HorizontalOptions = LayoutOptions.End,
                Style = StyleHelper.CardLocationHeader,
            };

            distanceText.SetBinding(Label.TextProperty, new Binding("GeographicDistance"));

            // The arrow is fixed text, not bound, so every row shows it.
            var arrowText = new FontAwesome5Label
            {
                Text = "\uF138",
                TextColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.End
            };
            
            // Each of the three rows built this way gets 5 units of horizontal padding after it is
            // created.
            var addressInfo = ScheduleTransferHelpers.BuildVariableStack(string.Empty, addressText, distanceText , arrowText );
            addressInfo.Padding = new Thickness(5, 0);

            var phoneText = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.ActionableLink,
                AutomationId = AutomationLabelResources.LocationViewCell_PhoneNumber
            };
            phoneText.SetBinding(Label.TextProperty, new Binding("PhoneNumber"));
            var phoneTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The cast to AppLabel holds because this recognizer is attached only to phoneText.
            // The label's current bound text goes to PhoneCallHelper.ProcessCallDialog, so the
            // number passed is whatever PhoneNumber holds at the moment of the tap.
            phoneTap.Tapped += (sender, e) => {
                PhoneCallHelper.ProcessCallDialog(((AppLabel)sender).Text);
            };
            phoneText.GestureRecognizers.Add(phoneTap);

            var phoneInfo = ScheduleTransferHelpers.BuildVariableStack(string.Empty, phoneText);
            phoneInfo.Padding = new Thickness(5, 0);

            var hoursTodayText = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.CardSubHeader,
                Text = LocationsResources.HoursToday
            };

            var hoursTodayInfo = ScheduleTransferHelpers.BuildVariableStack(string.Empty, hoursTodayText);
            hoursTodayInfo.Padding = new Thickness(5, 0);

            // Each entry pairs a property name under ValueString with one under VisibleBinding,
            // with four entries per group numbered 0 to 3. The drive-thru group also sets
            // VisibilityBinding to IsDriveThruHoursOpen0, the same flag as its first entry, while
            // the lobby group sets none.
            var elements = new List<AdditionalInfoElement>() { new AdditionalInfoElement()
            {
                Caption = LocationsResources.Lobby,
                ValueStrings = {
                    new AdditionalInfoElementBinding() { ValueString = "HoursOpen0", VisibleBinding = "IsHoursOpen0"},
                    new AdditionalInfoElementBinding { ValueString = "HoursOpen1", VisibleBinding = "IsHoursOpen1"},
                    new AdditionalInfoElementBinding { ValueString = "HoursOpen2", VisibleBinding= "IsHoursOpen2"},
                    new AdditionalInfoElementBinding { ValueString = "HoursOpen3", VisibleBinding = "IsHoursOpen3"},
                }
            }, new AdditionalInfoElement() {
                Caption = LocationsResources.DriveThru,
                VisibilityBinding = "IsDriveThruHoursOpen0",
                ValueStrings = {
                    new AdditionalInfoElementBinding { ValueString = "DriveThruHoursOpen0", VisibleBinding= "IsDriveThruHoursOpen0"},
                    new AdditionalInfoElementBinding { ValueString = "DriveThruHoursOpen1", VisibleBinding="IsDriveThruHoursOpen1"},
                    new AdditionalInfoElementBinding { ValueString = "DriveThruHoursOpen2", VisibleBinding="IsDriveThruHoursOpen2"},
                    new AdditionalInfoElementBinding { ValueString = "DriveThruHoursOpen3", VisibleBinding="IsDriveThruHoursOpen3"},
                }
            }};

            var additional = new AdditionalInfoLayout();
            // The width is read once from App.ScreenSize at construction. Subtracting 20 matches
            // mainStack's padding of 10 on each side, so a 375-wide screen passes 355.
            additional.Process(App.ScreenSize.Width - 20, elements);

            var eventFA = new FontAwesome5Label
            {
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 10
            };
            eventFA.SetBinding(FontAwesome5Label.TextProperty, new Binding("EventFontAwesomeText"));

            var eventMessage = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.Gray,
                FontSize = 10
            };
            eventMessage.SetBinding(AppLabel.TextProperty, new Binding("EventMessage"));

            // The icon and message sit side by side, indented 30 units, and the whole stack is
            // visible only while IsEventMessage is true.
            var eventStack = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(30, 5) };
            eventStack.Children.Add(eventFA);
            eventStack.Children.Add(eventMessage);
            eventStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEventMessage"));

            // The order of the child adds sets the card's order from top to bottom.
            var mainStack = new StackLayout { Padding = 10, Orientation = StackOrientation.Vertical, BackgroundColor = Color.White };
            mainStack.Children.Add(addressInfo);
            mainStack.Children.Add(phoneInfo);
            mainStack.Children.Add(hoursTodayInfo);
            mainStack.Children.Add(additional);
            mainStack.Children.Add(eventStack);
            View = mainStack;
        }
    }
}
