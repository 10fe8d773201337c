/*
 * A waiting-screen view model that adds nothing to the base credit-score behavior.
 */
namespace RalreLia.CreditScore.ViewModels
{
    public class CreditScoreSecondFactorWaitingViewModel : BaseCreditScoreViewModel
    {
        #region Constructor
        public CreditScoreSecondFactorWaitingViewModel()
        {
        }
        #endregion
    }
}
