/*
 * Picks the row template for menu lists. Anything that is not a MenuLinkItem gets null, an item
 * with no PageFn gets the MenuSubTitleCell header template, and any other item gets
 * MultiLineMenuLinkCell. Both templates are built once in the constructor and reused for every
 * item.
 */
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Cells
{
    public class MenuCellDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate menuItemTemplate;
        private readonly DataTemplate menuHeaderTemplate;

        public MenuCellDataTemplateSelector()
        {
            menuItemTemplate = new DataTemplate(typeof(MultiLineMenuLinkCell));
            menuHeaderTemplate = new DataTemplate(typeof(MenuSubTitleCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (!(item is MenuLinkItem menuItem))
            {
                return null;
            }
            if (menuItem.PageFn == null)
            {
                return menuHeaderTemplate;
            }
            return menuItemTemplate;
        }
    }
}
