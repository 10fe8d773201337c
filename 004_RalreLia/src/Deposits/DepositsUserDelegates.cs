/*
 * Declares the void handler signature for deposit terms-accepted events.
 */
namespace RalreLia.Deposits
{
    public delegate void DepositsTermsAcceptedEventHandler(object sender, DepositsTermsAcceptedEventArg e);
}
