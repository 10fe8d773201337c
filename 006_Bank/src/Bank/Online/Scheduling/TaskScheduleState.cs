using System.Xml.Serialization;

namespace Bank.Online.Scheduling
{
    /// <summary>
    /// Possible states for <see cref="TaskSchedule"/>
    /// </summary>
    public enum TaskScheduleState
    {
        /// <summary>
        /// Active is 0 and is the default; new occurrences are still queued only in this state.
        /// </summary>
        Active = 0,

        /// <summary>
        /// No future occurrences will be queued.
        /// </summary>
        Complete = 1,

        /// <summary>
        /// All future occurrences for this schedule have been cancelled.
        /// </summary>
        Cancelled = 2,

        /// <summary>
        /// Future occurrences for this schedule are on hold.
        /// </summary>
        Suspended = 3,
    }
}
