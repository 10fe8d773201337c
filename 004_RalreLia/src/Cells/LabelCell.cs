/*
 * Holds no fields and no layout, and does not derive from ViewCell.
 */
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Cells
{
    public class LabelCell
    {
        public LabelCell()
        {

        }
    }
}
