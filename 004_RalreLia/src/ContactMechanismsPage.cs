/*
 * Shows a page whose only content is a vertical stack holding a single placeholder greeting label.
 */
using Xamarin.Forms;

namespace RalreLia
{
    public class ContactMechanismsPage : ContentPage
    {
        public ContactMechanismsPage()
        {
            StackLayout stacklayout = new StackLayout();
            stacklayout.Children.Add(new Label { Text = "Hello ContactMechanisms" });
            this.Content = stacklayout;
        }
    }
}
