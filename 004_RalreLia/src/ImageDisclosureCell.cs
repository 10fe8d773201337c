/*
 * An image cell type that adds no behavior beyond ImageCell.
 */
using Xamarin.Forms;

namespace RalreLia
{
	public class ImageDisclosureCell : ImageCell
	{
		public ImageDisclosureCell()
		{
		}
	}
}
