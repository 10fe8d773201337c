/*
 * Shows a credit score and its last-updated text in a content view, with a details button and a
 * tappable learn-more link. Three bindable properties hold the score, the updated text and the
 * details command. The property-change override copies each one into its label or button, so both
 * bound values and values set by UpdateCreditScore reach the screen. UpdateCreditScore asks the
 * credit score model for a gauge image, and when none is returned it shows a background image with
 * the model's message.
 */
using System;
using System.Windows.Input;
using RalreLia.CustomRenderers;
using RalreLia.CreditScore.Models;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Controls
{
    public partial class CreditScoreTrackerData : ContentView
    {
        #region Bindable Properties
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(CreditScoreTrackerInitial), default(ICommand), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        /// <summary>
        /// The getter casts with as, so it yields null when the stored command is some other
        /// ICommand type.
        /// </summary>
        public AsyncCommand Command
        {
            get { return GetValue(CommandProperty) as AsyncCommand; }
            set
            {
                // Skips the store and the change notice when the same command is assigned again.
                if (Equals(Command, value))
                    return;
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty ScoreValueProperty =
            BindableProperty.Create("ScoreValue", typeof(string), typeof(CreditScoreTrackerInitial), default(string), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        public string ScoreValue
        {
            get { return (string)GetValue(ScoreValueProperty); }
            set
            {
                // The comparison is ordinal, so text that differs only in letter case still counts
                // as a change.
                if (string.Equals(ScoreValue, value, StringComparison.Ordinal))
                    return;
                SetValue(ScoreValueProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty ScoreUpdatedProperty =
            BindableProperty.Create("ScoreUpdated", typeof(string), typeof(CreditScoreTrackerInitial), default(string), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        public string ScoreUpdated
        {
            get { return (string)GetValue(ScoreUpdatedProperty); }
            set
            {
                if (string.Equals(ScoreUpdated, value, StringComparison.Ordinal))
                    return;
                SetValue(ScoreUpdatedProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        public CreditScoreTrackerData()
        {
            InitializeComponent();
            // Bindings have not applied yet at this point, so the labels start from placeholders
            // until OnPropertyChanged replaces them.
            scoreValue.Text = string.IsNullOrWhiteSpace(ScoreValue) ? "000" : ScoreValue;
            scoreUpdated.Text = string.IsNullOrWhiteSpace(ScoreUpdated) ? "Updated 00/00/0000" : ScoreUpdated;
            showDetails.Command = Command;
            var urlTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // A single tap on the learn label opens the learn-about-credit-score URL.
            urlTap.Command = new AsyncCommand(async () => { await URLLabelHelper.ProcessUrl(Constants.LearnAboutCreditScoreURL); });
            learn.GestureRecognizers.Add(urlTap);
        }

        /// <summary>
        /// Returns true when the model found a gauge image for the score. On false, the text the
        /// model puts in the out value becomes the updated line instead of a date.
        /// </summary>
        public bool UpdateCreditScore(int iValue, DateTime date)
        {
            var model = new CreditScoreModel();
            // For example, 712 becomes "712", which goes through the setter and updates the score
            // label.
            ScoreValue = iValue.ToString();

            if (model.GetImageSource(ScoreValue, out string image))
            {
                CreditScore.Source = ImageSource.FromFile(image);
                // The date shows as two-digit month, two-digit day and four-digit year, after the
                // resource text.
                ScoreUpdated = $"{CreditScoreResources.UpdatedText} {date.ToString("MM/dd/yyyy")}";
                return true;
            }
            else
            {
                CreditScore.Source = ImageSource.FromFile(Constants.ScoreGaugeBGImage);
                ScoreUpdated = image;
                return false;
            }
        }

        /// <summary>
        /// SetValue raises this with the property's name, so values that arrive through bindings
        /// also refresh the child controls.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == CommandProperty.PropertyName)
            {
                // Reads the stored ICommand directly, so the button gets any command type, not
                // only AsyncCommand.
                showDetails.Command = (ICommand)GetValue(CommandProperty);
            }
            else if (propertyName == ScoreValueProperty.PropertyName)
            {
                scoreValue.Text = ScoreValue;
            }
            else if (propertyName == ScoreUpdatedProperty.PropertyName)
            {
                scoreUpdated.Text = ScoreUpdated;
            }
        }
    }
}
