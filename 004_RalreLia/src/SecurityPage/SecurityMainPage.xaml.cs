/*
 * Sets up the security page by wiring the toolbar to the navigation drawer and sharing one toast
 * helper with its view model, then shows a password-changed toast when app-wide flags request it.
 */
using System;
using Xamarin.Forms;
using RalreLia.Helpers;
using RalreLia.Config;

namespace RalreLia.SecurityPage
{
    public partial class SecurityMainPage : BaseTopLevelPage
    {
        SecurityMainPageViewModel _vm;
        ToastHelper toastHelper;

        public SecurityMainPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            var navigationMenu = new NavigationMenu(this, navigationGrid, navigationDrawer);
            toolBar.Command = new Command(navigationMenu.ShowMenu);
            _vm = BindingContext as SecurityMainPageViewModel;
            _vm.Init(this);
            // The view model gets this page's helper, so toasts from both come from the same
            // instance.
            toastHelper = new ToastHelper();
            _vm.toastHelper = toastHelper;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Either flag triggers the toast, and both are cleared before the await, so it shows
            // only once per request.
            if (App.DisplayChangePasswordToastMessage || App.DisplayChangePasswordToastMessageForAndroid)
            {
                App.DisplayChangePasswordToastMessage = false;
                App.DisplayChangePasswordToastMessageForAndroid = false;
                await toastHelper.ShowToast(AppResources.ForgotPasswordChangedToastTitleText, AppResources.ForgotPasswordChangeToastMessageText, 3.5);
            }
        }
    }
}
