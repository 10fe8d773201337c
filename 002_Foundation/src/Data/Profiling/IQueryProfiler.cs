/*
 * Callbacks for Query executions and streamed reads, each with an Exception overload and a bool
 * failure overload; durations may be null.
 */
using System;

namespace Foundation.Data.Profiling
{
    public interface IQueryProfiler
    {
        void OnExecuted(Query sender, TimeSpan? duration, Exception ex);
        void OnExecuted(Query sender, TimeSpan? duration, bool failed);
        void OnStreamed(Query sender, TimeSpan? duration, TimeSpan? waiting, Exception ex);
        void OnStreamed(Query sender, TimeSpan? duration, TimeSpan? waiting, bool failed);
    }
}
