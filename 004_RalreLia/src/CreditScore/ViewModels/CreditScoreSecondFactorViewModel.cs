/*
 * Adds an Accept command that opens the full site URL in a browser; Cancel and Done come from the
 * base class.
 */
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class CreditScoreSecondFactorViewModel : BaseCreditScoreViewModel
    {
        #region Constructor
        public CreditScoreSecondFactorViewModel()
        {
            // The base parameterless constructor has already run; Accept is wired only under the
            // same condition that made it initialize.
            if (Application.Current != null && Application.Current.MainPage != null)
            {
                InitializeCommands();
            }
        }

        public CreditScoreSecondFactorViewModel(INavigation nav) : base(nav)
        {
            InitializeCommands();
        }
        #endregion

        #region Methods
        private void InitializeCommands()
        {
            AcceptTapCommand = new Command(() =>
            {
                OpenWebBrowser.OpenBrowser(PaymentResources.FullSiteURL);
            });
        }
        #endregion
    }
}
