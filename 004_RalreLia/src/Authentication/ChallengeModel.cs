using Enterprise.Security.Authentication.Challenges;
using System;
using System.Threading.Tasks;
using RalreLia.Helpers;
using RalreLia.WesternUnion;
using Xamarin.Forms;

namespace RalreLia.Authentication
{
    /// <summary>
    /// Holds the display text and submit action for one credentials challenge, with the text chosen
    /// by the challenge's type.
    /// </summary>
    public class ChallengeModel
    {
        CredentialsChallenge challenge;
        bool IsWesternUnion;
		ContentPage page;

        public string Header { get; set; }
        public string SubHeader { get; set; }
        public string AccessCodeSentText
        {
            get
            {
                // An unsent challenge yields an empty string, so its message is hidden even if one
                // is set.
                if (!challenge.Sent)
                    return string.Empty;

                return challenge.Message;
            }
        }
        /// <summary>
        /// False when the challenge is unsent or when its message is null or empty.
        /// </summary>
        public bool ShowAccessCodeSent { get { return !String.IsNullOrEmpty(AccessCodeSentText); } }
        public string EntryPlaceholderText { get; set; }
        public string Answer { get; set; }
        /// <summary>
        /// Depends only on Answer, so null or empty input keeps this false.
        /// </summary>
        public bool ButtonEnabled { get { return !string.IsNullOrEmpty(Answer); } }
        public AsyncCommand SubmitCommand { get; set; }

		public ChallengeModel(ContentPage _page, CredentialsChallenge _challenge, bool _IsWesternUnion = false)
		{
            IsWesternUnion = _IsWesternUnion;
            challenge = _challenge;
            page = _page; 

			// Type matching is exact and case-sensitive; an unrecognized type leaves Header,
			// SubHeader and EntryPlaceholderText null.
			if (challenge.Type == "question")
			{
                Header = AuthResource.SecurityChallenge_Title;
                SubHeader = challenge.Subject;
                EntryPlaceholderText = AuthResource.EnterAnswer_Placeholder;
			}
			else if (challenge.Type == "otp_email" || challenge.Type == "otp_sms")
			{
                // Both "otp_email" and "otp_sms" share this branch; only the header changes with
                // the WesternUnion flag.
                Header = IsWesternUnion ? WesternUnionResources.EnterCodeBelow : AuthResource.LoginAccessCode_Title;
                SubHeader = AuthResource.OTP_Prompt;
                EntryPlaceholderText = AuthResource.SecurityChallenge_OTP_EntryPlaceholder;
			}
			else if (challenge.Type == "totp")
			{
                Header = AuthResource.LoginAuthenticator_Title;
                SubHeader = AuthResource.AuthenticatorMessage;
                EntryPlaceholderText = AuthResource.SecurityChallenge_OTP_EntryPlaceholder;    
			}

            SubmitCommand = new AsyncCommand(SubmitCommandExecuted);
		}

		/// <summary>
		/// The flag set at construction picks the client, and each run builds a new client around
		/// the same page, challenge and current Answer.
		/// </summary>
		async Task SubmitCommandExecuted()
		{
            if (IsWesternUnion)
            {
                var wu = new RalreLia.WesternUnion.WesternUnionClient(this.page);
                await wu.Answer(this.challenge, this.Answer);
            } else
            {
                var client = new AuthenticationClient(this.page);
                await client.Answer(this.challenge, this.Answer);
            }
		}
    }
}
