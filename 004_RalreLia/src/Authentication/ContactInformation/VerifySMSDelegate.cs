/*
 * Declares the handler signature for SMS verification events, carrying VerifySMSEventArgs.
 */
namespace RalreLia.Authentication.ContactInformation
{
    public delegate void VerifySMSDelegate(object o, VerifySMSEventArgs e);
}
