/*
 * Builds the list of email addresses and SMS numbers that can be notified when a transfer is
 * picked up, and turns the user's choices back into a PickupNotifications object. The constructor
 * reads the pending transaction's eligible contacts from SenderProfile and wraps each email or
 * phone contact in a Notification. It pre-checks contacts already present in the
 * PickupNotifications passed in and groups them all by Key. GetPickupNotifications walks those
 * groups and collects every checked entry, so the check marks toggled in the view are the only
 * state it reads.
 */
using System;
using System.Linq;
using Bank.Online.WesternUnion;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using RalreLia.Helpers;

namespace RalreLia.WesternUnion.ViewModels
{
    public class WUPickupNotificationSelectionViewModel : BaseWesternUnionViewModel
    {
        /// <summary>
        /// Flat list of wrapped contacts, used only to build the groups in the constructor.
        /// </summary>
        ObservableCollection<Notification> notifications;

        public ObservableCollection<Grouping<string, bool, Notification>> GroupedNotifications
        {
            get => groupedNotifications;
            set
            {
                if (Equals(GroupedNotifications, value))
                {
                    return;
                }
                groupedNotifications = value;
                OnPropertyChanged(nameof(GroupedNotifications));
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
        }
        public int NumberOfTransactions
        {
            // Counts groups, one per distinct Key, not individual contacts.
            get { return GroupedNotifications.Count; }
        }

        /// <summary>
        /// Becomes true once any email or phone contact is added, and stays false when there are
        /// none.
        /// </summary>
        public bool IsTransferListFooterVisible
        {
            get => isTransferListFooterVisible;
            set
            {
                if (isTransferListFooterVisible == value)
                {
                    return;
                }
                isTransferListFooterVisible = value;
                OnPropertyChanged(nameof(IsTransferListFooterVisible));
            }
        }

        public Notification FirstItem
        {
            get => firstItem;
            set
            {
                if (Equals(firstItem, value))
                {
                    return;
                }
                firstItem = value;
                OnPropertyChanged(nameof(FirstItem));
            }
        }

        public WUPickupNotificationSelectionViewModel(INavigation nav, PickupNotifications _pickupNotifications) : base(nav)
        {
            notifications = new ObservableCollection<Notification>();
            // A null contact list leaves the groupings empty and the footer hidden.
            if (SenderProfile.PendingTransaction.EligiblePickupContacts != null)
            {
                foreach (var item in SenderProfile.PendingTransaction.EligiblePickupContacts)
                {
                    // This is an exact type comparison, so only objects whose runtime type is
                    // EmailAddress or PhoneNumber are listed; any other contact type is skipped.
                    if (item.GetType() == typeof(Bank.Online.Contacts.EmailAddress))
                    {
                        var t = item as Bank.Online.Contacts.EmailAddress;
                        var n = new Notification(t.Address, WesternUnionResources.Email, item.Id);
                        n.ContactInformation = item;
                        // An address already in the incoming EmailAddresses list starts checked;
                        // IndexOf returns -1 when the address is absent. ToggleCheckMarks is
                        // called at most once, on a fresh Notification.
                        if (_pickupNotifications.EmailAddresses.IndexOf(t.Address) > -1)
                        {
                            n.ToggleCheckMarks();
                        }
                        notifications.Add(n);
                        IsTransferListFooterVisible = true;
                    }
                    else if (item.GetType() == typeof(Bank.Online.Contacts.PhoneNumber))
                    {
                        var t = item as Bank.Online.Contacts.PhoneNumber;
                        var n = new Notification(t.Number, WesternUnionResources.SMSMessage, item.Id);
                        n.ContactInformation = item;
                        // Numbers already in the incoming SMSNumbers list start checked in the
                        // same way.
                        if (_pickupNotifications.SMSNumbers.IndexOf(t.Number) > -1)
                        {
                            n.ToggleCheckMarks();
                        }
                        notifications.Add(n);
                        IsTransferListFooterVisible = true;
                    }
                }
            }

            // Raises the footer notice again after the loop, whether or not the setter changed the
            // value.
            OnPropertyChanged("IsTransferListFooterVisible");

            // Sorting by Key orders the groups. The bool passed to each Grouping is true only for
            // the group whose key equals the SMS label, so the SMS group is flagged and the email
            // group is not.
            var sorted = from city in notifications
                         orderby city.Key
                         group city by city.Key
                         into cityGroup
                         select new Grouping<string, bool, Notification>(cityGroup.Key, (cityGroup.Key == WesternUnionResources.SMSMessage), cityGroup);

            GroupedNotifications = new ObservableCollection<Grouping<string, bool, Notification>>(sorted);
            // With no contacts, FirstItem stays null.
            if (GroupedNotifications.Count > 0)
            {
                FirstItem = GroupedNotifications[0][0];
            }
        }


        public PickupNotifications GetPickupNotifications()
        {
            // Starts from an empty PickupNotifications, so only the marks currently set count; the
            // object given to the constructor is not reused.
            PickupNotifications pickupNotifications = new PickupNotifications();
            for (int i = 0; i < GroupedNotifications.Count; i++)
            {
                // Each group comes from group-by, so it has at least one entry and [0] exists. The
                // entry's Key decides the group's kind, and any group whose key is not the email
                // label is treated as SMS.
                if (GroupedNotifications[i][0].Key.Equals(WesternUnionResources.Email))
                {
                    foreach (var notification in GroupedNotifications[i])
                    {
                        if (notification.IsSelectedCheckmarkVisible)
                        {
                            pickupNotifications.EmailAddresses.Add(notification.Name);
                            // Ids gets one entry per checked contact, in group order and then
                            // entry order, alongside the email or SMS list that contact was added
                            // to.
                            pickupNotifications.Ids.Add(notification.Id);
                        }
                    }
                }
                else
                {
                    foreach (var notification in GroupedNotifications[i])
                    {
                        if (notification.IsSelectedCheckmarkVisible)
                        {
                            pickupNotifications.SMSNumbers.Add(notification.Name);
                            pickupNotifications.Ids.Add(notification.Id);
                        }
                    }
                }
            }
            return pickupNotifications;
        }

        ObservableCollection<Grouping<string, bool, Notification>> groupedNotifications;
        Notification firstItem;
        bool isTransferListFooterVisible;

    }
}
