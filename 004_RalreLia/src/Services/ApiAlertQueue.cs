/*
 * Collects alerts raised by API handlers in a static first-in, first-out queue and later shows
 * them one at a time on a page. Each alert's completion callback runs after its dialog closes. An
 * alert that matches the app's kill-session title and message also logs the user out.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalreLia.Authentication;
using RalreLia.Config;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Services
{
    public class ApiAlert
    {
        public string Title { set; get; }
        public string Message { set; get; }
        public string AcceptButton { set; get; }
        public Func<bool> Completion { set; get; }
    }

    public static class ApiAlertQueue
    {
        /// <summary>
        /// Shared by every caller and emptied only as ShowAll dequeues entries.
        /// </summary>
        private static Queue<ApiAlert> _pending = new Queue<ApiAlert>();

        public static void Enqueue( string title, string message, string acceptButton = null, Func< bool > completion = null )
        {
            _pending.Enqueue(
                new ApiAlert
                {
                    Title = title,
                    Message = message,
                    AcceptButton = acceptButton,
                    Completion = completion
                }
            );
        }

        public static async Task ShowAll( Page caller = null )
        {
            if( caller == null )
            {
                caller = App.Current.MainPage;
            }

            // Count is checked again on each pass, so alerts queued while a dialog or completion
            // is running are shown in the same call.
            while( _pending.Count > 0 )
            {
                var alert = _pending.Dequeue();
                if(alert != null)
                {
                    var button = !string.IsNullOrWhiteSpace(alert.AcceptButton) ? alert.AcceptButton : ApiResource.OK;
                    await caller.DisplayAlert(alert.Title, alert.Message, button);

                    if( alert.Completion != null )
                    {
                        // The bool returned by Completion is not used.
                        alert.Completion();
                    }

                    // check for kill session and logout
                    if (
                        !string.IsNullOrWhiteSpace(App.KillSessionMessageString) &&
                        !string.IsNullOrWhiteSpace(App.KillSessionTitleString) &&
                        App.KillSessionMessageString.Equals(alert.Message) &&
                        App.KillSessionTitleString.Equals(alert.Title)
                        )
                    {
                        // Both strings are cleared before logout, so an identical alert later in
                        // the queue does not start a second logout.
                        App.KillSessionMessageString = string.Empty;
                        App.KillSessionTitleString = string.Empty;
                        var client = new AuthenticationClient(caller);
                        await client.Logout();
                    }
                    
                }
            }
        }
    }
}
