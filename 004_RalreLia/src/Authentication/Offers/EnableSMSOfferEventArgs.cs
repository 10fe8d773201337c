/*
 * Declares the handler signature for SMS offer events, taking EnableSMSOfferEventArgs.
 */
namespace RalreLia.Authentication.Offers
{
    public delegate void EnableSMSOfferDelegate(object o, EnableSMSOfferEventArgs e);
}
