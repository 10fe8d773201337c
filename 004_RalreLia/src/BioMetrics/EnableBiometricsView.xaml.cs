/*
 * Shows an enable button labelled with the upper-cased biometric type and an image chosen by that
 * type, and passes its bindable Command on to the button.
 */
using System.Windows.Input;
using RalreLia;
using Xamarin.Forms;

namespace RalreLia.BioMetrics
{
    public partial class EnableBiometricsView : ContentView
    {
        /// <summary>
        /// Registered under the name "Command", which OnPropertyChanged checks when it rewires the
        /// button.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(EnableBiometricsView));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                if (Equals(Command, value))
                {
                    return;
                }
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public EnableBiometricsView()
        {
            InitializeComponent();
            // At construction the bindable value still has its default, so the real hookup happens
            // in OnPropertyChanged once a binding sets it.
            enableButton.Command = Command;
            enableButton.Text = string.Format(BiometricsResources.EnableBiometricsButtonText, App.BiometricsType.ToUpper());

            if (App.BiometricsType.Equals(BiometricsResources.FaceIDText))
            {
                image.Source = ImageSource.FromFile(Constants.FaceAccountOverviewImage);
            }
            else if (App.BiometricsType.Equals(BiometricsResources.BiometricsText))
            {
                image.Source = ImageSource.FromFile(Constants.GeneralBiometricsAccountOverviewImage);
            }
            //No changes necessary for touch ID
        }

        /// <summary>
        /// Runs whenever a bindable value changes, including binding updates that bypass the
        /// Command setter, and keeps enableButton.Command in step.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == CommandProperty.PropertyName)
            {
                enableButton.Command = Command;
            }
        }
    }
}
