/*
 * Sets up an otherwise empty page whose only setting is its title.
 */
using Xamarin.Forms;

namespace RalreLia
{
    public class HomePage : ContentPage
    {
        public HomePage()
        {
            Title = "Accounts Overview";
        }
    }
}
