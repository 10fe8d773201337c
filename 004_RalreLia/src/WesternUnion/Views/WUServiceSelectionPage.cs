/*
 * Shows service types in a list and returns the tapped one. On a tap the view model handles it
 * first, the page waits 200 ms, then it raises ServiceTypeSelected with the view model's
 * SelectedServiceType and the view model navigates back. The view model is created in the
 * constructor from Navigation and the incoming service type string. The page layout is rebuilt in
 * OnAppearing on every appearance.
 */
using System;
using System.Threading.Tasks;
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    /// <summary>
    /// Carries the chosen ServiceTypes value to the subscriber of ServiceTypeSelected.
    /// </summary>
    public class ServiceTypeSelectedEventArg : System.EventArgs
    {
        public ServiceTypeSelectedEventArg(ServiceTypes selected)
        {
            SelectedServiceType = selected;
        }

        public ServiceTypes SelectedServiceType { get; set; }
    }


    public class WUServiceSelectionPage : ContentPage
    {
        #region ViewModel
        WUServiceTypeSelectionViewModel _vm => BindingContext as WUServiceTypeSelectionViewModel;
        #endregion

        public event ServiceTypeSelectedEventHandler ServiceTypeSelected;
        /// <summary>
        /// Subscribers run before the back navigation, while this page is still on the stack.
        /// </summary>
        protected virtual void OnServiceTypeSelected(ServiceTypeSelectedEventArg e)
        {
            if (ServiceTypeSelected != null)
                ServiceTypeSelected(this, e);
            _vm.BackToolbar_Clicked(null,null);
        }

        public WUServiceSelectionPage(string serviceType)
        {
            Title = WesternUnionResources.ServiceTitle;
            BindingContext = new WUServiceTypeSelectionViewModel(Navigation, serviceType);
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            var vMainLayout = new StackLayout { Orientation = StackOrientation.Vertical, Padding = 0 };
            vMainLayout.Children.Add(new StackLayout
            {
                Padding = new Thickness(20),
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Children ={ new AppLabel { Text = WesternUnionResources.ServiceTitleText, Style = StyleHelper.HeadlineTableLabel }
                            }
            });
            vMainLayout.Children.Add(BuildHistoryListView());
            Content = vMainLayout;            
        }

        ListView BuildHistoryListView()
        {
            // Uses the RecycleElement strategy, which reuses cells as rows scroll; HasUnevenRows
            // lets each cell size itself.
            var lvHistory = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                HasUnevenRows = true,
                SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                ItemTemplate = new DataTemplate(typeof(WUServiceTypeSelectionListViewCell))
            };
            // Bound rather than assigned, so replacing ServiceTypeList on the view model updates
            // the list.
            lvHistory.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ServiceTypeList");           

            // TransferList_ItemTapped must run before SelectedServiceType is read so the event
            // carries the tapped item. The 200 ms await comes before raising the event and
            // navigating back.
            lvHistory.ItemTapped += async (sender, e) =>
            {
                _vm.TransferList_ItemTapped(sender, e);
                await Task.Delay(200);
                OnServiceTypeSelected(new ServiceTypeSelectedEventArg(_vm.SelectedServiceType));
            };
            
            return lvHistory;
        }
    }
}
