/*
 * Holds the history and scheduled transfer search results side by side.
 */
using Bank.Online.Transfer;
using Xamarin.Essentials;

namespace RalreLia.Transfers
{
    public class TransferSearchResponseData
    {
        public TransferSearchCollection History { get; set; }
        public TransferSearchCollection Schedule { get; set; }
    }
}
