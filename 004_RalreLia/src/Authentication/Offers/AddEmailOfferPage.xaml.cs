/*
 * Handles email setup offers during sign-in. TryChallenge stores an incoming credentials challenge
 * and accepts it only when it is unsent, marked for setup, of type "otp_email", and not raised
 * from ListChallengeContactsPage. When the page appears it builds its UI and takes its view model
 * from BindingContext. The save and skip buttons then answer the stored challenge through
 * AuthenticationClient, and AddEmailFailure shows errors through the view model.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.Offers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEmailOfferPage : ContentPage, IChallengeHandler
    {
        AddEmailOfferPageViewModel _vm;
        Enterprise.Security.Authentication.Challenges.CredentialsChallenge _issued;

        public AddEmailOfferPage()
        {
        }

        /// <summary>
        /// A new page is returned, so each handler keeps its own challenge and view model.
        /// </summary>
        public IChallengeHandler NextHandler()
        {
            return new AddEmailOfferPage();
        }

        public bool TryChallenge(Page sender, Enterprise.Security.Authentication.Challenge challenge)
        {
            // The cast result is kept even when the challenge is then rejected.
            _issued = challenge as Enterprise.Security.Authentication.Challenges.CredentialsChallenge;
            if (_issued != null && !_issued.Sent && _issued.ForSetup == true && !(sender is ListChallengeContactsPage))
            {
                return _issued.Type.Equals("otp_email");
            }

            return false;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            InitializeComponent();
            _vm = BindingContext as AddEmailOfferPageViewModel;
            _vm.SetEmailEditState(Authentication.ContactInformation.EmailCount.No_Email);
        }

        public void SaveEmailButtonClick(object sender, System.EventArgs e)
        {
            if (_vm.IsEmailEnteredValid())
            {
                // Trimming applies only to non-null text, and null values pass through unchanged.
                SendAnswer(true, _vm.EMailAddressText?.Trim(), _vm.EMailNickNameText?.Trim());
            }
        }

        public void SkipEmailButtonClick(object sender, System.EventArgs e)
        {
            // Declining sends empty strings for both the address and the nickname.
            SendAnswer(false, string.Empty, string.Empty);
        }

        public async Task SendAnswer(bool bAccept, string _emailAddress, string _emailNickname)
        {
            var c = new AuthenticationClient(this);
            await c.AnswerOffer(_issued, bAccept, _emailAddress, _emailNickname);
        }

        public void AddEmailFailure(string errorMessage)
        {
            // The message and the invalid flag are set together so the view can display the error.
            _vm.EmailErrorText = errorMessage;
            _vm.IsEmailInValid = true;
        }
    }
}
