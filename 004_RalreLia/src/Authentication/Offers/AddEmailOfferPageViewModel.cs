/*
 * View model for the add-email offer page, reusing the contact-information add-email behaviour
 * unchanged.
 */
namespace RalreLia.Authentication.Offers
{
    public class AddEmailOfferPageViewModel : ContactInformation.AddEmailViewModel
    {
        public AddEmailOfferPageViewModel()
        {
        }
    }
}
