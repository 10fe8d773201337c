/*
 * Login operations that each return an AuthenticationResponse: sign in, change a password, recover
 * a password, and log out with no arguments.
 */
using Enterprise.ServiceModel;
using Enterprise.Security.Authentication;

namespace Bank.Online.Security
{
    public interface ILoginService
    {
        AuthenticationResponse Authenticate(AuthenticationRequest credentials);

        AuthenticationResponse ChangePassword(ChangePasswordRequest credentials);

        AuthenticationResponse PasswordRecovery(PasswordRecoveryRequest credentials);

        AuthenticationResponse Logout();
    }
}
