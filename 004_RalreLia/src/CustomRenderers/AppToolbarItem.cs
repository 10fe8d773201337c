/*
 * Raises BlockingClicked for a toolbar item's clicks, one at a time. A click first unsubscribes
 * the internal handler. It then queues BlockingClicked on the main thread and resubscribes
 * afterwards, so clicks arriving in between do not raise it again. With no BlockingClicked
 * subscriber, a click does nothing here.
 */
namespace RalreLia.CustomRenderers
{
    using Xamarin.Forms;
    using System.Threading.Tasks;
    using System;
    public class AppToolbarItem : ToolbarItem
    {
        public AppToolbarItem()
        {
            this.Clicked += AppToolbarItem_Clicked;
        }

        public event EventHandler<EventArgs> BlockingClicked;

        private void AppToolbarItem_Clicked(object sender, EventArgs e)
        {
            if (BlockingClicked != null) {
                this.Clicked -= AppToolbarItem_Clicked;
                Task.Run(() => {
                    Device.BeginInvokeOnMainThread(() => {
                        try
                        {
                            BlockingClicked(sender, e);
                            Task.Delay(200);
                            this.Clicked += AppToolbarItem_Clicked;
                        } catch
                        {
                            // Resubscribing when a handler throws keeps the item from staying
                            // unresponsive to later clicks.
                            this.Clicked += AppToolbarItem_Clicked;
                        }
                    });
                });
            }
        }
    }
}
