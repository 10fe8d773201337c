using System;
using System.Threading;

namespace Enterprise
{
    public static class Lock
    {
        /// <summary>
        /// Tries a short 50 ms enter first and then waits the full timeout, so a failed attempt can
        /// take up to milliseconds + 50 in all. A true result means the caller holds the monitor
        /// and must call Exit.
        /// </summary>
        public static bool TryEnter(object obj, int milliseconds)
        {
            //  if there is no contention on a lock we get
            //  scheduling efficiency by not calling enter
            //  with the full timeout provision; so we first
            //  attempt a short 50 millisecond lock before
            //  waiting on the requested delay.
            if (Monitor.TryEnter(obj, 50) == false)
            {
                return Monitor.TryEnter(obj, milliseconds);
            }
         
            return true;
        }

        /// <summary>
        /// When throwErr is set, a timeout raises ArgumentException rather than returning false.
        /// </summary>
        public static bool TryEnter(object obj, int milliseconds, bool throwErr)
        {
            if (TryEnter(obj, milliseconds))
            {
                return true;
            }

            if (throwErr)
            {
                throw new ArgumentException("Cannot establish a lock on the requested instance");
            }

            return false;
        }

        /// <summary>
        /// Must be called by the thread that holds the lock, because Monitor.Exit throws
        /// SynchronizationLockException otherwise, and the same rule applies to Pulse and Wait.
        /// </summary>
        public static void Exit(object obj)
        {
            System.Threading.Monitor.Exit(obj);
        }

        public static void Pulse(object obj)
        {
            System.Threading.Monitor.Pulse(obj);
        }

        public static void PulseAll(object obj)
        {
            System.Threading.Monitor.PulseAll(obj);
        }

        public static bool Wait(object obj)
        {
            return System.Threading.Monitor.Wait(obj);
        }

        public static bool Wait(object obj, int milliseconds)
        {
            return System.Threading.Monitor.Wait(obj, milliseconds);
        }
    }
}
