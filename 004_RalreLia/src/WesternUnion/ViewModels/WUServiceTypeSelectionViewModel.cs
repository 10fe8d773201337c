/*
 * Turns the service offerings cached for the current send-money transfer into a checkable list and
 * tracks which one the user picks. Each ServiceTypes row wraps one offering and carries two
 * checkmark flags. The constructor preselects rows whose name matches the given service type, and
 * the tap handler moves the selection to the tapped row.
 */
using System;
using Xamarin.Forms;
using Syncfusion.SfNavigationDrawer.XForms;
using System.Collections.ObjectModel;
using WesternUnionAPI = Bank.Online.WesternUnion;
using RalreLia.Services;

namespace RalreLia.WesternUnion.ViewModels
{
    public class WUServiceTypeSelectionViewModel : BaseWesternUnionViewModel
    {

        private ObservableCollection<ServiceTypes> _ServiceTypeList;
        public ObservableCollection<ServiceTypes> ServiceTypeList
        {
            get => _ServiceTypeList;
            set
            {
                // object.Equals compares these collections by reference, so assigning the same
                // instance again raises no notice.
                if (object.Equals(ServiceTypeList, value))
                {
                    return;
                }
                _ServiceTypeList = value;
                OnPropertyChanged(nameof(ServiceTypeList));
            }
        }

        private ServiceTypes _SelectedServiceType;
        public ServiceTypes SelectedServiceType
        {
            get => _SelectedServiceType;
            set
            {
                if (object.Equals(_SelectedServiceType, value))
                {
                    return;
                }
                _SelectedServiceType = value;
                OnPropertyChanged(nameof(SelectedServiceType));
            }
        }

        //Constructor

        public WUServiceTypeSelectionViewModel(INavigation nav, string serviceType) : base(nav)
        {
            ServiceTypeList = new ObservableCollection<ServiceTypes>();
            // SessionCache.WUSendMoneyTransfer and its ServiceOfferings must be set before this
            // view model is built, and the list keeps their order.
            foreach (WesternUnionAPI.ServiceOffering serviceOffering in SessionCache.WUSendMoneyTransfer.ServiceOfferings)
            {
                var serviceType2 = new ServiceTypes
                {
                    ServiceOffering = serviceOffering
                };
                // If several offerings share the given name, each of them starts selected; the tap
                // handler later unchecks all but the tapped one.
                serviceType2.SetCheckMark(serviceType);
                ServiceTypeList.Add(serviceType2);
            }
        }

        //List Item Logic

        public void TransferList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped row gets the selected checkmark, and earlier selected rows are
            // unchecked here. Assigning the row back into the collection raises a replace
            // notification, so the list redraws it.
            var index = ServiceTypeList.IndexOf((ServiceTypes)e.Item);
            for (int i = 0; i < ServiceTypeList.Count; i++)
            {
                var item = ServiceTypeList[i];
                if (i != index && item.IsSelectedCheckmarkVisible)
                {
                    item.IsSelectedCheckmarkVisible = false;
                    item.IsCheckmarkVisible = true;
                    ServiceTypeList[i] = item;
                }
            }
            // If e.Item is not in the list, IndexOf returns -1 and this indexer throws
            // ArgumentOutOfRangeException.
            SelectedServiceType = ServiceTypeList[index];
            SelectedServiceType.IsSelectedCheckmarkVisible = true;
            SelectedServiceType.IsCheckmarkVisible = false;

            ServiceTypeList[index] = SelectedServiceType;

            ((ListView)sender).SelectedItem = null;
        }
    }

    /// <summary>
    /// A plain item with no change notifications, so flag changes reach the list only when the item
    /// is put back into the collection.
    /// </summary>
    public class ServiceTypes
    {

        public string ServiceTypeName
        {
            get { return ServiceOffering.Name; }
        }

        public decimal ServiceTypeFee
        {
            // A null fee charge reads as 0.0m, so callers always get a number.
            get { return ServiceOffering.OriginatorFees.Charges ?? 0.0m; }
        }

        public WesternUnionAPI.ServiceOffering ServiceOffering { get; set; }

        public bool IsCheckmarkVisible { get; set; } = true;

        public bool IsSelectedCheckmarkVisible { get; set; }

        public void SetCheckMark(string serviceType)
        {
            // The comparison is exact and case-sensitive. A null ServiceOffering or Name throws
            // NullReferenceException, while a null serviceType just leaves the row unselected.
            if (ServiceTypeName.Equals(serviceType))
            {
                IsCheckmarkVisible = false;
                IsSelectedCheckmarkVisible = true;
            }
        }
    }
}
