/*
 * Security questions view model that adds nothing to the shared SecurityPageBaseViewModel
 * behaviour.
 */
using RalreLia.CustomRenderers;
using RalreLia.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.SecurityPage
{
    public class SecurityQuestionsPageViewModel : SecurityPageBaseViewModel
    {
        public SecurityQuestionsPageViewModel()
        {
        }
    }
}
