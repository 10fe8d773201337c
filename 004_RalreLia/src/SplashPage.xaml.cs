/*
 * Reacts to the outcome of an authentication API call. On completion it opens the login screen,
 * but only while a splash page is still the app's main page. On a general error it calls the
 * shared API reset.
 */
namespace RalreLia
{
    using Enterprise.Security.Authentication;

    using RalreLia.Authentication;
    using RalreLia.Services;

    /// <summary>
    /// Common base type for all Splash Pages.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    /// <seealso cref="RalreLia.Services.IApiFinalize{Enterprise.Security.Authentication.AuthenticationResponse}" />
    public class SplashPage : Xamarin.Forms.ContentPage, IApiFinalize<AuthenticationResponse>
    {
        public void OnApiFinalize(Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            // The login screen is skipped if the main page is no longer a splash page.
            if (Xamarin.Forms.Application.Current.MainPage is SplashPage)
            {
                AuthenticationClient.ShowLogin();
            }
        }

        /// <summary>
        /// The message and response are not used here.
        /// </summary>
        public void OnApiGeneralError(Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            ApiCommon.Reset();
        }
    }
}
