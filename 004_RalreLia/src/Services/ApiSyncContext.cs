namespace RalreLia.Services
{
    using System;

    /// <summary>
    /// Provides synchronization while processing asynchronous web resquests through 'Api'
    /// </summary>
    internal class ApiSyncContext
    {
        private object _syncRoot = new object();

        // Summary:
        //     Gets the claim identifier of the thread that currently has exclusive ownership
        //     of the resource
        private Guid? _current;
        private bool _blocking;

        // Summary:
        //     Only one thread can acquire the lock of the Ticket regardless if not null.
        internal Guid? GetTicket(bool blocking)
        {
            Guid? ticket = null;
            lock (this._syncRoot)
            {
                // A new ticket replaces the current one whenever the holder is non-blocking, so
                // the older holder's release then fails and its response is dropped.
                if (this._current == null || !this._blocking)
                {
                    ticket = this._current = Guid.NewGuid();
                    this._blocking = blocking;
                }
            }
            return ticket;
        }

        internal bool CheckClaim(Guid? ticket)
        {
            // Read without the lock, so it is only reliable when called from inside ReleaseClaim's
            // lock.
            return ticket != null && this._current != null && this._current == ticket;
        }

        // Summary:
        //     Release the lock on the resource.
        internal bool ReleaseClaim(Guid? ticket)
        {
            var success = false;
            lock (this._syncRoot)
            {
                success = this.CheckClaim(ticket);
                if (success)
                {
                    this.ResetInner();
                }
            }
            return success;
        }

        /// <summary>
        /// Clears any claim regardless of holder, so a response still in flight will be treated as
        /// dropped.
        /// </summary>
        internal void Reset()
        {
            lock (this._syncRoot)
            {
                this.ResetInner();
            }
        }

        private void ResetInner()
        {
            this._current = null;
            this._blocking = false;
        }
    }
}
