/*
 * Sets up the text and button width for a dialog asking the user to turn off biometric sign-in,
 * then reports the answer back. The constructor picks the title and body strings from
 * App.BiometricsType. SetNavigation should be called with the page before either command runs,
 * because both commands send that page as the sender of DisableBiometricDialogMessage: false for
 * cancel, true for confirm.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RalreLia.BioMetrics
{
    public class DisableBiometricDialogViewModel
    {
        private DisableBiometricDialogPage _page;

        public string TitleText { get; set; }

        public string BodyText { get; set; }

        public double BorderWidth { get; set; } = 30;

        public double WidthOfButtons { get; set; } = 150;

        public DisableBiometricDialogViewModel()
        {
            if (Application.Current != null && Application.Current.MainPage != null)
                WidthOfButtons = (App.ScreenSize.Width - (BorderWidth * 2)) * 0.5;
            else
            {
                TitleText = BiometricsResources.DisableTouchIDText;
                BodyText = CreateBodyText(BiometricsResources.TouchIDTMText);
                return;
            }

            if (App.BiometricsType.Equals(BiometricsResources.TouchIDText))
            {
                TitleText = BiometricsResources.DisableTouchIDText;
                BodyText = CreateBodyText(BiometricsResources.TouchIDTMText);
            }
            else if (App.BiometricsType.Equals(BiometricsResources.FaceIDText))
            {
                TitleText = BiometricsResources.DisableFaceIDText;
                BodyText = CreateBodyText(BiometricsResources.FaceIDTMText);
            }
            else if (App.BiometricsType.Equals(BiometricsResources.FingerprintsText))
            {
                TitleText = BiometricsResources.DisableFingerprintsText;
                BodyText = CreateBodyText(BiometricsResources.FingerprintsText);
            }
            else
            {
                TitleText = BiometricsResources.DisableBiometricsText;
                BodyText = CreateBodyText(BiometricsResources.BiometricsText);
            }
        }

        public void SetNavigation(DisableBiometricDialogPage page)
        {
            _page = page;
        }

        /// <summary>
        /// Each read of the property builds a new Command.
        /// </summary>
        public ICommand CancelTapCommand => new Command(()=>  
            MessagingCenter.Send<object, bool>(_page, Constants.DisableBiometricDialogMessage, false));

        public ICommand OnValidationCommand => new Command(() =>
            MessagingCenter.Send<object, bool>(_page, Constants.DisableBiometricDialogMessage, true));

        private string CreateBodyText(string sBioType)
        {
            // The biometric type name fills both format placeholders.
            return string.Format(BiometricsResources.DisableMessageText, sBioType, sBioType);
        }
    }
}
