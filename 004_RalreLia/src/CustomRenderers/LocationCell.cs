/*
 * A list cell whose only view is a full-width AppLabel. The label is bound to the row item's
 * Address property, so each row shows that text.
 */
namespace RalreLia.CustomRenderers
{
    using Xamarin.Forms;

    public class LocationCell : ViewCell
    {
        public LocationCell()
        {
            var address = new AppLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            address.SetBinding(Label.TextProperty, "Address");
            View = address;
        }
    }
}
