// Stand-in host: the phone's main (UI) thread. Work posted by Device.BeginInvokeOnMainThread, by
// async continuations of UI code and by the host's commands runs here, one item at a time, in order.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Phone
{
    /// <summary>
    /// One dispatcher thread with a queue. Items run in the order they were posted; the host waits for
    /// the queue to go quiet before it prints the page.
    /// </summary>
    public sealed class MainThread : IDisposable
    {
        readonly Queue<(Action Work, bool Background)> queue = new Queue<(Action, bool)>();
        readonly Thread thread;
        readonly Action<Exception> onError;
        bool running;
        bool stopped;
        long lastForegroundTicks;

        public MainThread(Action<Exception> onError)
        {
            this.onError = onError;
            lastForegroundTicks = Environment.TickCount64;
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>
        /// Milliseconds since the last item that was not background work (timer ticks) finished or
        /// was posted.
        /// </summary>
        public long IdleMilliseconds
        {
            get
            {
                lock (queue)
                {
                    if (running || queue.Count > 0)
                    {
                        return 0;
                    }

                    return Environment.TickCount64 - Interlocked.Read(ref lastForegroundTicks);
                }
            }
        }

        /// <summary>
        /// Background work (timer callbacks) does not count as activity when the host waits for the
        /// app to settle, so a repeating timer does not keep it waiting forever.
        /// </summary>
        public void Post(Action work, bool background = false)
        {
            lock (queue)
            {
                if (stopped)
                {
                    return;
                }

                queue.Enqueue((work, background));
                if (!background)
                {
                    Interlocked.Exchange(ref lastForegroundTicks, Environment.TickCount64);
                }

                Monitor.Pulse(queue);
            }
        }

        /// <summary>
        /// Runs the work on the main thread and waits for it; exceptions come back to the caller.
        /// </summary>
        public T Invoke<T>(Func<T> work)
        {
            if (IsCurrent)
            {
                return work();
            }

            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = work();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }

            if (error != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }

            return result;
        }

        public void Invoke(Action work)
        {
            Invoke<object>(() =>
            {
                work();
                return null;
            });
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadSynchronizationContext(this));
            while (true)
            {
                (Action Work, bool Background) item;
                lock (queue)
                {
                    while (queue.Count == 0 && !stopped)
                    {
                        Monitor.Wait(queue);
                    }

                    if (stopped)
                    {
                        return;
                    }

                    item = queue.Dequeue();
                    running = true;
                }

                try
                {
                    item.Work();
                }
                catch (Exception ex)
                {
                    onError(ex);
                }
                finally
                {
                    lock (queue)
                    {
                        running = false;
                        if (!item.Background)
                        {
                            Interlocked.Exchange(ref lastForegroundTicks, Environment.TickCount64);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (queue)
            {
                stopped = true;
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>
        /// Lets await in UI code continue on the main thread, as it does on the phone.
        /// </summary>
        sealed class MainThreadSynchronizationContext : SynchronizationContext
        {
            readonly MainThread mainThread;

            public MainThreadSynchronizationContext(MainThread mainThread)
            {
                this.mainThread = mainThread;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                mainThread.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                mainThread.Invoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
