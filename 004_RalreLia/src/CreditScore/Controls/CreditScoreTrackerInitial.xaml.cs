/*
 * Shows a tap-to-update credit score gauge image, chosen by UI language, and passes a bindable
 * command on to the inner updateCommand element. A single tap on the learn element opens a fixed
 * credit score URL, but only while this view is visible. Any later change to Command, whether set
 * directly or through a binding, is copied to updateCommand by the OnPropertyChanged override.
 */
using System;
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.CustomRenderers;

namespace RalreLia.CreditScore.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditScoreTrackerInitial : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(CreditScoreTrackerInitial), null, BindingMode.OneWay, null, null, null, null, null);

        public AsyncCommand Command
        {
            get
            {
                return (AsyncCommand)GetValue(CommandProperty);
            }
            set
            {
                // Setting the same command again returns early, so no change notification is
                // raised.
                if (Object.Equals(Command, value))
                    return;
                base.SetValue(CommandProperty, value);
                OnPropertyChanged("Command");
            }
        }

        public CreditScoreTrackerInitial()
        {
            this.InitializeComponent();
            // Command still has its default of null here, so the real value only reaches
            // updateCommand through the OnPropertyChanged override.
            updateCommand.Command = Command;

            TapGestureRecognizer yourTapGestureRecognizer2 = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            yourTapGestureRecognizer2.Command = new Command(async () =>
            {
                // Taps are ignored while the view is hidden.
                if (IsVisible)
                {
                    await URLLabelHelper.ProcessUrl(Constants.LearnAboutCreditScoreURL, "", false, false, false);
                }
            });

            learn.GestureRecognizers.Add(yourTapGestureRecognizer2);

            try
            {
                // If AppResources.Culture or its language code throws, the catch falls back to the
                // default image.
                this.CreditScore.Source = AppResources.Culture.TwoLetterISOLanguageName == "es" ? ImageSource.FromFile(Constants.ScoreGaugeBGTapToUpdate_esImage) : ImageSource.FromFile(Constants.ScoreGaugeBGTapToUpdateImage);
            }

            catch
            {
                this.CreditScore.Source = ImageSource.FromFile(Constants.ScoreGaugeBGTapToUpdateImage);
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // BindableObject.SetValue raises this for binding updates too, which keeps
            // updateCommand in step with the bound command.
            if (propertyName == CommandProperty.PropertyName)
                updateCommand.Command = Command;
        }
    }
}
