/*
 * Table cell whose text uses the shared dark text color.
 */
namespace RalreLia
{
	public class AuthContactCell : Xamarin.Forms.TextCell
	{
		public AuthContactCell()
		{
			TextColor = Xamarin.Forms.Color.FromHex(ColorResources.DarkText);
		}
	}
}
