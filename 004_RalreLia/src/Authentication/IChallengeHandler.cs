/*
 * Lets a handler try an authentication Challenge for a page and name a next handler.
 */
using Enterprise.Security.Authentication;
using Xamarin.Forms;

namespace RalreLia.Authentication
{
    public interface IChallengeHandler
    {
        bool TryChallenge(Page sender, Challenge challenge);

        IChallengeHandler NextHandler();
    }
}
