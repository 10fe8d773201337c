/*
 * A locked-feature view model relying entirely on base credit-score behavior.
 */
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class FeatureLockedViewModel: BaseCreditScoreViewModel
    {
        #region Constructor
        public FeatureLockedViewModel() { }
        #endregion
    }
}
