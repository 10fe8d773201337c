/*
 * Terms acceptance page for credit score enrollment, built on the shared terms page. Next sends an
 * opt-in enrollment request carrying the page's Nonce. Exit goes through a confirmation popup.
 * Both outcomes are reported on the same MessagingCenter key: the response nonce after enrollment,
 * or an empty string when the user confirms exit.
 */
using System;
using Bank.Online.Enrollment;
using Bank.Vendors.CSID.Enrollment;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;
using RalreLia.Controls;

namespace RalreLia.CreditScore.Views
{
	public class CreditScoreTermsPage : BaseTermsAcceptPage
	{
		public CreditScoreTermsPage(string serverURL) {
			ServerURL = serverURL;
			Title = CreditScoreResources.ScoreTrackerTitleText;
			BuildPage(DepositsResources.AgreeVerbiage, Constants.CreditScoreTerms, new Thickness(0.0d), 115d);
		}

		public override async void Toolbar_BlockingClickedAsync(object sender, EventArgs e)
		{
			var Content = new StackLayout() {
				Spacing = 20,
				BackgroundColor = Color.FromHex(ColorResources.White),
				Padding = new Thickness(30, 20, 30, 30),
				Children = {
					new AppLabel(){
						Text = DebitCardResources.MustAcceptTerms,
						Style = StyleHelper.DialogDarkGrayMeduimTextLabel
					}, 
					new AppLabel(){
						Text = DebitCardResources.AreYouSureQuestion,
						Style = StyleHelper.DialogDarkGrayMeduimTextLabel
					}, 
				}
			};

			// The modal is popped and the message sent only in the Accepted handler, so declining
			// the dialog keeps the terms page open.
			var dialog = new SytadorDialogPage(DebitCardResources.CloseText, Content, DebitCardResources.ExitText
			, btnCancelText: DebitCardResources.BackToAcceptTermsButtonText);
			dialog.Accepted += (a, args) => { 
				// The empty payload marks an exit, as opposed to the enrollment path, which sends
				// the response nonce.
				MessagingCenter.Send<object, string>(this, Constants.CreditScoreMessage, String.Empty);
				this.Navigation.PopModalAsync();
			};
			await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog);
		}

		public override async void Next_BlockingClickedAsync(object sender, EventArgs e)
		{
			// The client is given this page, and AcceptedTerms receives the server's result.
			var client = new CreditScoreClient(this);
			await client.AcceptCreditScoreTerms(AcceptedTerms, new CreditScoreEnrollmentRequest {
				Nonce = Nonce,
				Decision = OptInDecision.OptIn
			});
		}

		/// <summary>
		/// The nonce is taken from the enrollment response, not from the page's own Nonce.
		/// </summary>
		void AcceptedTerms(Api<CreditScoreEnrollmentResponse> message, CreditScoreEnrollmentResponse response) {
			MessagingCenter.Send<object, string>(this, Constants.CreditScoreMessage, response.Nonce);
		}

	}
}
