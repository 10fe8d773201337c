/*
 * Lists the session's cached payees in PayeeCell rows and marks the one whose Id equals the
 * reference passed in. On a tap it flags the tapped payee, hands its Id to the IPayeeSelector and
 * pops the page. GetPayees clears every payee's IsSelected flag before marking the reference, so
 * earlier selections do not carry over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

using RalreLia.Controls;
using RalreLia.Helpers;
using RalreLia.Services;
using Bank.Online.Payments;
using RalreLia.SelectionRows;
using RalreLia.CustomRenderers;
using System.Threading.Tasks;
using Enterprise;
using Bank.Online;
using Bank.Online.Accounts;

namespace RalreLia.BillPay
{
    public class PayeeSelectionPage : ContentPage
    {
        IPayeeSelector selector;
        ListView listView;
        string selectedPayee;
        /// <summary>
        /// reference is a payee Id, or null for no preselection. It must be stored before Init,
        /// which reads it through GetPayees.
        /// </summary>
        public PayeeSelectionPage(string title, IPayeeSelector selector, string reference)
        {
            Title = title;
            this.selector = selector;
            selectedPayee = reference;
            BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
            Init();
        }

        void Init()
        {

            listView = new ListView();
            var returnList = GetPayees();
            listView.ItemsSource = returnList;
            listView.ItemTemplate = new DataTemplate(typeof(PayeeCell));
            listView.ItemTapped += async (sender, e) =>
            {

                ((ListView)sender).SelectedItem = null;

                // The tapped item is looked up by Id in the list built at startup, rather than
                // used directly.
                Payee selected = returnList.Where(a => a.Id == ((Payee)e.Item).Id).FirstOrDefault();
                if (selected != null)
                    selected.IsSelected = true;

                ((ListView)sender).ItemsSource = returnList;
                ((ListView)sender).ItemsSource = GetPayees();

                // A 200 ms pause comes between refreshing the list and reporting the Id and
                // leaving the page.
                await Task.Delay(200);
                selector.SetPayee(selected.Id);

                await Navigation.PopAsync();
            };

            listView.SeparatorColor = Color.FromHex(ColorResources.DarkGrayText);
            listView.SeparatorVisibility = SeparatorVisibility.Default;

            Padding = new Thickness(0, 10, 0, 0);

            listView.RowHeight = 50;


            Content = listView;
        }
        private IEnumerable<Payee> GetPayees()
        {
            // When no payees are cached the method returns null, and the list shows no rows.
            if (SessionCache.Payees != null)
            {
                var returnList = SessionCache.Payees.ToList().AsEnumerable<Payee>();

                // All is used only to visit each element. The lambda always returns true, so it
                // never stops early and clears IsSelected on every payee.
                returnList.All(a => { a.IsSelected = false; return true; });
                if (selectedPayee != null)
                {
                    Payee selected = returnList.Where(a => a.Id == selectedPayee).FirstOrDefault();
                    if (selected != null)
                        selected.IsSelected = true;
                }
                return returnList;
            }

            return null;
        }
    }
}
