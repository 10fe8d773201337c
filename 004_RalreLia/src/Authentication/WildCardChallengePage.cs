/*
 * Walks the user through the credentials challenges of one server reply, one at a time, inside a
 * scrolling holder whose content is swapped for each challenge. ResetChallengeStack filters the
 * reply, stores the list and resets the position. ShowChallenge then picks a stack view from the
 * current challenge's type and state and wires its commands. Answers and contact choices go out
 * through a new client built with this page, and "can't use" moves the position forward with
 * wrap-around.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Enterprise.Security.Authentication;
using Enterprise.Security.Authentication.Challenges;
using RalreLia.Authentication.WildCardStacks;
using RalreLia.Helpers;
using RalreLia.WesternUnion;
using Xamarin.Forms;

namespace RalreLia.Authentication
{
    /// <summary>
    /// Shows one of several credentials challenges that the server issued together, using the
    /// matching stack view. "Can't use" steps to the next challenge; an answer goes to the server
    /// (the bank's sign-in or, when IsWesternUnion, the Western Union one), and the reply comes
    /// back here through ResetChallengeStack while challenges remain.
    /// </summary>
    public class WildCardChallengePage : ContentPage
    {
        /// <summary>
        /// Read on each answer or send, not at construction, so the caller can set it any time
        /// before the user acts; it picks which client handles the request.
        /// </summary>
        public bool IsWesternUnion { get; set; }

        /// <summary>
        /// Replaced whole on each accepted reply; current indexes into it and is reset to 0 along
        /// with it.
        /// </summary>
        private List<CredentialsChallenge> challenges = new List<CredentialsChallenge>();
        private int current;
        /// <summary>
        /// Sits inside the page's ScrollView. ShowChallenge only swaps its content, so the page
        /// itself is built once.
        /// </summary>
        private readonly ContentView holder = new ContentView();

        public WildCardChallengePage(AuthenticationResponse response)
        {
            Title = AuthResource.SecurityChallenge;
            BackgroundColor = Color.White;
            Content = new ScrollView { Content = holder };
            // The first reply takes the same path as later ones. If it has no credentials
            // challenge, the holder stays empty.
            ResetChallengeStack(response);
        }

        /// <summary>
        /// Takes the challenges of a new server reply and shows the first one. Returns false when
        /// the reply holds no credentials challenge, so the caller routes it elsewhere.
        /// </summary>
        public bool ResetChallengeStack(AuthenticationResponse response)
        {
            // A null reply or a null challenge list gives an empty list, and challenges of any
            // other kind are dropped, so both cases return false.
            var issued = response?.Challenges?.OfType<CredentialsChallenge>().ToList() ?? new List<CredentialsChallenge>();
            if (issued.Count == 0)
            {
                // Returns before touching challenges or current, so the page keeps showing the
                // challenge it already had.
                return false;
            }
            challenges = issued;
            current = 0;
            ShowChallenge();
            return true;
        }

        private void ShowChallenge()
        {
            var challenge = challenges[current];
            // Skipping only makes sense when there is another challenge to go to, so a single
            // challenge hides the can't-use controls.
            bool canSkip = challenges.Count > 1;
            var cantUse = new AsyncCommand(() =>
            {
                // Wraps round: with 3 challenges and current at 2, (2 + 1) % 3 gives 0, which is
                // the first challenge again.
                current = (current + 1) % challenges.Count;
                ShowChallenge();
                return Task.CompletedTask;
            });

            // Type checks come before Sent and Options, so a password, question or totp challenge
            // gets its own view whatever its Sent flag. Only ForSetup equal to true picks the
            // change-password view; any other value falls through to the plain password view.
            if (challenge.Type == "password" && challenge.ForSetup == true)
            {
                var view = new ChangePasswordStackView();
                view.ContinueCommand = new AsyncCommand(async () =>
                {
                    // Nothing is sent until the view accepts the new password; otherwise the tap
                    // has no effect here.
                    if (view.IsPasswordValid())
                    {
                        await Answer(challenge, view.NewPassword);
                    }
                });
                holder.Content = view;
            }
            else if (challenge.Type == "password")
            {
                var view = new PasswordStackView();
                view.ContinueCommand = new AsyncCommand(() => Answer(challenge, view.CodeValue));
                holder.Content = view;
            }
            else if (challenge.Type == "question")
            {
                var view = new SecurityQuestionStackView { SecurityQuestion = challenge.Subject };
                view.ContinueCommand = new AsyncCommand(() => Answer(challenge, view.CodeValue));
                holder.Content = view;
            }
            else if (challenge.Type == "totp")
            {
                var view = new AuthenticatorStackView { IsCantUseVisible = canSkip };
                view.ContinueCommand = new AsyncCommand(() => Answer(challenge, view.CodeValue));
                view.CantUseCommand = cantUse;
                holder.Content = view;
            }
            else if (challenge.Sent)
            {
                var view = new AccessCodeStackView { AccessMessage = challenge.Message, IsCantUseVisible = canSkip };
                view.ContinueCommand = new AsyncCommand(() => Answer(challenge, view.CodeValue));
                view.CantUseCommand = cantUse;
                view.ResendCodeCommand = new AsyncCommand(() =>
                {
                    // Sending again starts over from the contact choice.
                    challenge.Sent = false;
                    ShowChallenge();
                    return Task.CompletedTask;
                });
                holder.Content = view;
            }
            else if (challenge.Options != null && challenge.Options.Count > 0)
            {
                var view = new SMSEmailStackView();
                // Each option becomes a tappable row, and tapping a row sends that option's Id as
                // the contact.
                var section = new TableSection(challenge.Explanation ?? string.Empty);
                foreach (var option in challenge.Options)
                {
                    var cell = new TextCell { Text = option.Description };
                    cell.Tapped += async (sender, e) => await Send(challenge, option.Id);
                    section.Add(cell);
                }
                view.LoadTableView(new TableRoot { section });
                // The options view has no can't-use control of its own, so one is stacked under it
                // when skipping is possible.
                holder.Content = canSkip
                    ? (View)new StackLayout { Children = { view, new CantUseNowView { CantUseCommand = cantUse } } }
                    : view;
            }
            else
            {
                // Fallback for any other challenge: only the can't-use control, which is visible
                // only when another challenge exists.
                var view = new CantUseNowView { CantUseCommand = cantUse, IsCantUseVisible = canSkip };
                holder.Content = view;
            }
        }

        /// <summary>
        /// A new client is made for each call, with this page as its caller.
        /// </summary>
        private Task Answer(CredentialsChallenge challenge, string answer)
        {
            if (IsWesternUnion)
            {
                return new WesternUnionClient(this).Answer(challenge, answer);
            }
            return new AuthenticationClient(this).Answer(challenge, answer);
        }

        private Task Send(CredentialsChallenge challenge, string contact)
        {
            if (IsWesternUnion)
            {
                return new WesternUnionClient(this).Send(challenge, contact);
            }
            return new AuthenticationClient(this).Send(challenge, contact);
        }
    }
}
