/*
 * Runs the unenroll confirmation. Accepting calls the credit score service with the session nonce,
 * and its reply sets the user as unenrolled and calls CloseUp.
 */
using System;
using Bank.Vendors.CSID.Enrollment;
using RalreLia.CreditScore.Views;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class UnEnrollViewModel : BaseCreditScoreViewModel
    {
        #region bindings

        private bool _DidUserUnEnroll;

        public bool DidUserUnEnroll
        {
            get { return _DidUserUnEnroll; }
            set
            {
                if (_DidUserUnEnroll == value)
                {
                    return;
                }
                _DidUserUnEnroll = value;
                OnPropertyChanged(nameof(DidUserUnEnroll));
            }
        }

        #endregion

        #region ctor

        public UnEnrollViewModel(INavigation nav, UnEnrollPage unEnrollPage): base(nav: nav)
        {
            // The field already starts false, so this assignment raises no PropertyChanged.
            DidUserUnEnroll = false;

            AcceptTapCommand = new Command(async () =>
            {
                // A new client is built on each tap and given the page. The nonce is read at tap
                // time, so SessionCache.CreditScoreProfile must be set by then.
                CreditScoreClient creditScoreClient = new CreditScoreClient(unEnrollPage);
                await creditScoreClient.UnEnroll(UnEnrollUser, SessionCache.CreditScoreProfile.Nonce);
            });
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// Ignores both arguments and sets the flag before calling CloseUp.
        /// </summary>
        private void UnEnrollUser(Api<CreditScoreEnrollmentResponse> message, CreditScoreEnrollmentResponse response)
        {
            DidUserUnEnroll = true;
            CloseUp();
        }

        #endregion
    }
}
