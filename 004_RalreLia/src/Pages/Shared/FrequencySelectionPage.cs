/*
 * Lists seven frequency labels and marks the current one. A label's position in the list is cast
 * to FrequencySelection and back, so that position is the enum value. Tapping a row rebuilds the
 * list with only that row marked, waits briefly, reports the choice to the selector, then pops the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalreLia.Cells;
using RalreLia.SelectionRows;
using Xamarin.Forms;

namespace RalreLia.Pages.Shared
{
    public class FrequencySelectionPage : ContentPage
    {
        private class FrequencyWrapper{
            public string Name { get; set; }
            public bool Selected { get; set; }
        }

        /// <summary>
        /// The order must match FrequencySelection, because both the constructor and the tap
        /// handler convert between list index and enum value; for example, index 2 holds the
        /// monthly label and stands for (FrequencySelection)2. The static list is filled once, on
        /// first use of the class.
        /// </summary>
        private static List<string> frequencies = new List<string>() { AppResources.FrequencyWeekly, AppResources.FrequencyBiWeekly, AppResources.FrequencyMonthly, AppResources.FrequencyBiMonthly, AppResources.FrequencyQuarterly, AppResources.FrequencySixMonths, AppResources.FrequencyYearly };
        private IFrequencySelector selector;
        public FrequencySelectionPage(IFrequencySelector selector, FrequencySelection? selectedFrequency)
        {

            Title = TransfersResources.Frequency;
            BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
            this.selector = selector;

            var content = new ListView()
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray)
            };

            var freqList = frequencies.Select(item => new FrequencyWrapper() { Name = item }).ToList();
            if (selectedFrequency != null)
            {
                // An enum value of 7 or more makes ElementAt throw ArgumentOutOfRangeException.
                freqList.ElementAt((int)selectedFrequency).Selected = true;
            }

            content.ItemsSource = freqList;
            content.HasUnevenRows = true;
            content.SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine);
            content.SeparatorVisibility = SeparatorVisibility.Default;
            content.ItemTemplate = new DataTemplate(typeof(FrequencyCell));
            content.Footer = new Label();

            content.ItemTapped += async(object sender, ItemTappedEventArgs e) => {

                ListView listView = (ListView)sender;
                listView.SelectedItem = null;
                // The enum value comes from the tapped label's text; if two labels were equal,
                // IndexOf would return the first match.
                var newFrequency = (FrequencySelection)frequencies.IndexOf(((FrequencyWrapper)e.Item).Name);

                // FrequencyWrapper raises no change notifications, so a new list is built and
                // assigned instead of editing the old one. All returns true for each item so that
                // it visits every wrapper.
                freqList = frequencies.Select(item => new FrequencyWrapper() { Name = item }).ToList();
                freqList.All(a => {a.Selected = false; return true; });
                freqList.ElementAt((int)newFrequency).Selected = true;

                listView.ItemsSource = freqList;

                // The 200 ms pause lets the new mark be drawn before the page leaves.
                await Task.Delay(200);
                selector.SetFrequency(newFrequency);
                await this.Navigation.PopAsync(false);
            };

            Padding = new Thickness(0, 20, 0, 0);
            Content = content;
        }
    }
}
