/*
 * A DatePicker with a bindable integer DeliverBy value, default 0, which this class stores but
 * never reads itself. On Android the constructor also switches to the app's medium font.
 */
namespace RalreLia.CustomRenderers
{
    using Xamarin.Forms;
    public class ExtendedDatePicker : DatePicker
    {
        public static readonly BindableProperty DeliverByProperty = BindableProperty.Create("DeliverBy", typeof(int), typeof(ExtendedDatePicker), 0);

        /// <summary>
        /// Deliver By property
        /// </summary>
        public int DeliverBy
        {
            get
            {
                return (int)GetValue(DeliverByProperty);
            }

            set
            {
                // An equal value returns early, so this setter raises no PropertyChanged for it.
                if (this.DeliverBy == value)
                {
                    return;
                }

                this.SetValue(DeliverByProperty, value);

                this.OnPropertyChanged("DeliverBy");
            }
        }

        public ExtendedDatePicker()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                this.FontFamily = AppFont.Medium;
            }
            
        }
    }
}
