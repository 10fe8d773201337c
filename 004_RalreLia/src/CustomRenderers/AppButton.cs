/*
 * Provides a button that passes clicks to a BlockingClicked event one at a time. While a
 * subscriber runs, the button is disabled and its own Clicked handler is detached; both are
 * restored afterwards on the main thread. Clicks are ignored when nothing subscribes to
 * BlockingClicked or when the application reports an active timeout. A WrapText bindable flag is
 * also exposed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalreLia.CustomRenderers
{
    public class AppButton : Button
    {
        #region Properties

        public bool WrapText
        {
            get { return (bool) GetValue(WrapTextProperty); }
            // The setter raises its own change notification only when the new value differs from
            // the stored one.
            set
            {
                if (WrapText == value) return;
                SetValue(WrapTextProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructor

        public AppButton()
        {
            FontFamily = AppFont.Regular;
            var app = (App) Application.Current;
            Clicked += AppButton_Clicked;
        }

        #endregion

        #region Events and Handlers
        public event EventHandler<EventArgs> BlockingClicked;
        #endregion

        #region Bindable Properties

        public static readonly BindableProperty WrapTextProperty =
            BindableProperty.Create("WrapText",
                typeof(bool),
                typeof(Button),
                false);

        #endregion

        #region AppButton_Clicked Method

        private void AppButton_Clicked(object sender, EventArgs e)
        {
            if (BlockingClicked == null) return;
            if (App.TimeOutActive)
            {
                return;
            }
            // Detaching the handler and disabling the button before dispatch stops further taps
            // from queuing more BlockingClicked calls until the subscriber has finished.
            this.Clicked -= AppButton_Clicked;
            this.IsEnabled = false;
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        BlockingClicked(sender, e);
                        Task.Delay(200);
                        this.Clicked += AppButton_Clicked;
                    }
                    catch (Exception)
                    {
                        // An exception from a subscriber does not propagate past this point, and
                        // the handler is still reattached so that later clicks are handled.
                        this.Clicked += AppButton_Clicked;
                    }
                    finally
                    {
                        IsEnabled = true;
                    }
                });
            });
        }

        #endregion
    }
}
