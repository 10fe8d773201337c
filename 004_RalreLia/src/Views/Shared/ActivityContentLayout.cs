/*
 * A centred stack holding one running activity indicator, for use as a loading placeholder.
 */
using Xamarin.Forms;

namespace RalreLia.Views.Shared
{
    public class ActivityContentLayout : StackLayout
    {
        public ActivityContentLayout()
        {
            // Inside the initializer, `IsVisible = true` sets the layout's own IsVisible, and that
            // result then sets the indicator's IsEnabled.
            this.Children.Add(new ActivityIndicator
            {
                IsEnabled = IsVisible = true,
                IsRunning = true
            });

            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;
        }
    }
}
