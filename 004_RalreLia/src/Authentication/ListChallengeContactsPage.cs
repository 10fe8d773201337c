/*
 * A modal page that lets the user pick where a one-time code is sent. As a challenge handler,
 * TryChallenge accepts a CredentialsChallenge only when its type is otp_email or otp_sms, it has
 * not been sent yet, and the sender is itself a ListChallengeContactsPage; it then stores the
 * challenge through Set. OnAppearing reads that stored challenge to build a table with an email
 * section and an SMS section of tappable contacts. Tapping a contact sends the challenge to that
 * option's Id, through WesternUnionClient when IsWesternUnion is set and AuthenticationClient
 * otherwise. Set must run before the page appears, since OnAppearing reads _issued.Options.
 */
using Enterprise.Security.Authentication.Challenges;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalreLia.Authentication;
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion;
using Xamarin.Forms;


namespace RalreLia.Authentication
{
    public class ListChallengeContactsPage : SecurityQuestionModalContentPage, IChallengeHandler
    {
        /// <summary>
        /// The table and its root are recreated on every appearance.
        /// </summary>
        TableView tView;
        TableRoot tRoot;
        /// <summary>
        /// Holds the challenge stored by Set; OnAppearing lists its options and HandleTapped passes
        /// it to Send.
        /// </summary>
        CredentialsChallenge _issued;

        /// <summary>
        /// Returns true only after storing the challenge; any other challenge type, an already sent
        /// challenge or a different sender page returns false with nothing stored.
        /// </summary>
        public bool TryChallenge(Page sender, Enterprise.Security.Authentication.Challenge challenge)
        {

            if (challenge is CredentialsChallenge)
            {
                var cc = (CredentialsChallenge)challenge;

                if (cc.Type == "otp_email" || cc.Type == "otp_sms")
                {
                    if (!cc.Sent)
                    {
                        if (sender is ListChallengeContactsPage)
                        {
                            Set(cc);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a new page with no challenge set, so it must go through Set or TryChallenge
        /// before it appears.
        /// </summary>
        public IChallengeHandler NextHandler() {
            return new ListChallengeContactsPage();
        }

        public void Set(CredentialsChallenge challenge) {
            _issued = challenge;
        }

        /// <summary>
        /// Runs on every appearance, so the whole layout is rebuilt from _issued and Content is
        /// replaced each time.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            tView = new TableView
            {
                Intent = TableIntent.Data
            };
            tView.HorizontalOptions = LayoutOptions.FillAndExpand;
            tRoot = new TableRoot();

            AppLabel title = new AppLabel
            {
                Text = AuthResource.RequestCode_Title,
                FontAttributes = FontAttributes.Bold
            };
            AppLabel prompt = new AppLabel
            {
                Text = AuthResource.RequestCode_Prompt,
                FontSize = 14,
                TextColor = Color.Gray
            };
            // Only options typed "email" go here; an empty result leaves out the section entirely.
            List<ChallengeOption> emails = _issued.Options.FindAll(x => x.Type == "email");
            if (emails.Count > 0)
            {
                TableSection emailSection = new TableSection($"Email");

				foreach (var contact in emails)
				{
					AuthContactCell contactEmail = new AuthContactCell()
					{
						Text = contact.Description,
						StyleId = contact.Description,
                        AutomationId = AutomationLabelResources.ChallengeContactEmail
                    };

					// Each handler captures its own contact, so tapping a cell sends the code to
					// that cell's option.
					contactEmail.Tapped += async (sender, e) => await HandleTapped(sender, e, contact);
					emailSection.Add(contactEmail);
				}
				tRoot.Add(emailSection);
			}

			List<ChallengeOption> phones = _issued.Options.FindAll(x => x.Type == "phone");
			if (phones.Count > 0)
			{
				TableSection phoneSection = new TableSection($"SMS Text");

				foreach (var contact in phones)
				{
					// Phone descriptions are lowercased for both the displayed text and the
					// StyleId, while email descriptions are shown as they are.
					AuthContactCell contactPhone = new AuthContactCell()
					{
						Text = contact.Description.ToLower(),
						StyleId = contact.Description.ToLower()
					};

					contactPhone.Tapped += async (sender, e) => await HandleTapped(sender, e, contact);
					phoneSection.Add(contactPhone);
				}

				// A last cell under the phone contacts shows the carrier data message, added only
				// when at least one phone option exists.
				ViewCell cell = new ViewCell();
				StackLayout layout = new StackLayout();
				layout.Padding = 10;
				layout.HorizontalOptions = LayoutOptions.CenterAndExpand;
				layout.Children.Add(new AppLabel
				{
					FontSize = 10,
					Text = AuthResource.CarrierDataMessage
				});
				cell.View = layout;
				phoneSection.Add(cell);

				tRoot.Add(phoneSection);
			}

			tView.Root = tRoot;

            StackLayout header = new StackLayout();
            header.Padding = new Thickness(20, 20, 20, 10);
            header.Children.Add(title);
            header.Children.Add(prompt);

            StackLayout both = new StackLayout();
            both.Children.Add(header);
            both.Children.Add(tView);

            Content = both;
        }

        /// <summary>
        /// The sender and event arguments are not read; only the chosen option's Id and the stored
        /// challenge go to Send, and the call is awaited.
        /// </summary>
        async Task HandleTapped(object sender, System.EventArgs e, ChallengeOption contact) {

            if (IsWesternUnion)
            {
                WesternUnionClient api = new WesternUnionClient(this);
                await api.Send(_issued, contact.Id);
            }
            else
            {
                var api = new AuthenticationClient(this);
                await api.Send(_issued, contact.Id);
            }
        }
    }
}
