/*
 * Send-money security-challenge view model, holding only navigation through its base class.
 */
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewModels
{
    public class SendMoneySecurityChallengeMainViewModel : BaseWesternUnionViewModel
    {
        
        public SendMoneySecurityChallengeMainViewModel(INavigation nav) : base(nav)
        {
        }
    }
}
