/*
 * Builds a page with no navigation bar and a green background whose only content is an image
 * inside an absolute layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia
{
    public class AuthenticationPage : ContentPage
    {
        public AuthenticationPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            BackgroundColor = Color.Green;

            var absoluteLayout = new AbsoluteLayout();

            var backgroundImage = new Image
            {
                Source = Constants.LoginBackgroundImage,
            };

            // No layout bounds or flags are set for the image, so the layout's defaults apply.
            absoluteLayout.Children.Add(backgroundImage);

            Content = absoluteLayout;
        }
    }
}
