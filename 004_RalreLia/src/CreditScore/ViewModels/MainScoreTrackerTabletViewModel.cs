/*
 * A tablet variant of the main score tracker view model, adding nothing to
 * MainScoreTrackerViewModel.
 */
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class MainScoreTrackerTabletViewModel : MainScoreTrackerViewModel
    {
        #region Constructor
        public MainScoreTrackerTabletViewModel()
        {
        }
        #endregion
    }
}
