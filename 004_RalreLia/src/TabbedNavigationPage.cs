/*
 * Hosts four tab pages, turns on Android swipe paging, and on iOS sets a shared vertical offset
 * from the screen height. Each tab change lets a flagged transfer page refresh, then copies that
 * tab's title.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using RalreLia.Deposits;
using RalreLia.BillPay;
using RalreLia.Transfers;
using Syncfusion.SfNavigationDrawer.XForms;



namespace RalreLia
{
    public class TabbedNavigationPage : Xamarin.Forms.TabbedPage
    {
        public TabbedNavigationPage()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true);
            this.Children.Add(new AccountOverviewPage());
            this.Children.Add(new DepositsPage());
            this.Children.Add(new ScheduleTransferPage());
            this.Children.Add(new BillPayPage());
            var androidLocal = On<Android>();
            androidLocal.SetIsSwipePagingEnabled(true).SetOffscreenPageLimit(2);
            if (Device.RuntimePlatform.Equals(Device.iOS))
            {
                // Heights above 736 get -40, so 812 gives -40 and 736 gives -20.
                App.Yoffset = App.ScreenSize.Height > 736 ? -40 : -20;
            }
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            if (CurrentPage is ScheduleTransferPage schedulePage && schedulePage.IsRefreshReqired)
            {
                schedulePage.QueryRefreshScheduledTransferRequired();
            }
            Title = CurrentPage.Title;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so this page is never popped.
            return true;
        }
    }
}
