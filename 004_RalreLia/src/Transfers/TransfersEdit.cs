/*
 * Declares the void handler signature for transfer cancellation events.
 */
using Bank.Online.Scheduling;
using RalreLia.SelectionRows;

namespace RalreLia.Transfers
{
    public delegate void CancelTransferDelegate(object o, CancelTransferEventArgs e);
}
