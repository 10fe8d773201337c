using System.Threading.Tasks;

using System.Xml.Serialization;

namespace Bank.Online.Scheduling
{
    /// <summary>
    /// Possible states for <see cref="TaskOccurrence">task occurrences.</see>
    /// </summary>
    public enum TaskOccurrenceState
    {
        /// <summary>
        /// Task is waiting to be processed.
        /// </summary>
        Pending = 0,

        /// <summary>
        /// Task is currently being processed.
        /// </summary>
        InProgress = 1,

        /// <summary>
        /// Task completed successfully.
        /// </summary>
        Complete = 2,

        /// <summary>
        /// Task was cancelled.
        /// </summary>
        Cancelled = 3,

        /// <summary>
        /// Task was placed into a temporary hold state.
        /// </summary>
        Suspended = 4,

        /// <summary>
        /// Task experienced a processing fault but can be retried.
        /// </summary>
        Failed = 0x20,

        /// <summary>
        /// Unrecoverable processing fault.
        /// </summary>
        Faulted = 0x21
    }
}
