/*
 * A toolbar item that closes the current flow. Its command reads the page's navigation and modal
 * stack counts to choose between popping the modal, returning to the navigation root, or doing
 * nothing. Every navigation call runs without animation.
 */
using Xamarin.Forms;

namespace RalreLia
{
    public class ExitNavigationToolbarItem : ToolbarItem
	{
		public ExitNavigationToolbarItem(Page page, string text = "", bool bKillNavStack = false)
		{
            // Blank or whitespace-only text falls back to the Done resource.
            Text = string.IsNullOrWhiteSpace(text) ? AppResources.Done : text;

            Order = ToolbarItemOrder.Secondary;
            StyleId = "DoneMenu";
            
            Command = new Command(() => { DoneCommand(page, bKillNavStack); });
		}

        public ExitNavigationToolbarItem(Page page, bool bFlushAll)
        {
            Text = AppResources.Close;
            Order = ToolbarItemOrder.Secondary;
            StyleId = "DoneMenu";

            Command = new Command(() => { FlushAllCommand(page, bFlushAll); });
        }

        /// <summary>
        /// With bFlushAll false this acts as DoneCommand without the kill flag. With true it pops
        /// one modal page whatever the navigation stack holds.
        /// </summary>
        public void FlushAllCommand(Page page, bool bFlushAll)
        {
            if (bFlushAll == false)
            {
                DoneCommand(page);
                return;
            }
           
            page.Navigation.PopModalAsync(false);
        }

        public void DoneCommand(Page page, bool bKillNavStack = false)
        {
            // Cases: NavCount 2 with bKillNavStack pops the modal. NavCount 2 without it, or
            // NavCount 3 or more, pops to the root. NavCount 1 or 0 with a modal open pops it.
            // With no modal open, those counts do nothing.
            var NavCount = page.Navigation.NavigationStack.Count;
            var ModalCount = page.Navigation.ModalStack.Count;

            //first check to see if this is ExitAll and do that
            if (NavCount == 2) //Login->Menu->NextScreen should be 2
            {
                if (bKillNavStack)
                {
                   page.Navigation.PopModalAsync(false);
                    return;
                }
            } 
            
            if (NavCount > 1) //the mainCommonPage is always the 1(zero based)
            {
                page.Navigation.PopToRootAsync(false);
            }
            else if (ModalCount > 0)
            {
                page.Navigation.PopModalAsync(false);
            }
        }
	}
}
