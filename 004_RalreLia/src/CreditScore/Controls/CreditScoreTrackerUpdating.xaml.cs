/*
 * Shows an updating credit-score state: tapping `learn` opens the credit-score information URL,
 * and Blink alternates label1 between red and its starting color until the view is hidden.
 */
using System;
using System.Threading.Tasks;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditScoreTrackerUpdating : ContentView
    {
        /// <summary>
        /// Color label1 had at construction, which Blink restores on every other toggle.
        /// </summary>
        Color TextColor;

        public CreditScoreTrackerUpdating()
        {
            InitializeComponent();
           
            var gestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new AsyncCommand(async () =>
                {
                    await URLLabelHelper.ProcessUrl(Constants.LearnAboutCreditScoreURL, "", false, false, false);
                })
            };
            learn.GestureRecognizers.Add(gestureRecognizer);

            TextColor = label1.TextColor;
        }

        public async Task Blink()
        {
            while (IsVisible)
            {
                await Task.Delay(250);

                // Red switches back to the stored color, and any other color switches to red.
                // Visibility is checked before each 250 ms delay, not after.
                label1.TextColor = label1.TextColor == Color.Red ? TextColor : Color.Red;
            }
        }
    }
}
