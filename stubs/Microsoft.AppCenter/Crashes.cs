// Stand-in for the SDK's crash service (see README): keeps its enabled flag and the errors tracked
// in memory. No crash survives the process, so no earlier session ever crashed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    public enum UserConfirmation
    {
        DontSend,
        Send
    }

    public class ErrorReport
    {
        public string StackTrace { get; }
    }

    public class SentErrorReportEventArgs : EventArgs
    {
    }

    public class FailedToSendErrorReportEventArgs : EventArgs
    {
    }

    /// <summary>
    /// One TrackError call: the exception and the properties given with it.
    /// </summary>
    public class TrackedError
    {
        internal TrackedError(Exception exception, IDictionary<string, string> properties)
        {
            Exception = exception;
            Properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
        }

        public Exception Exception { get; }

        public IReadOnlyDictionary<string, string> Properties { get; }
    }

    public static class Crashes
    {
        static readonly object Gate = new object();
        static readonly List<TrackedError> Tracked = new List<TrackedError>();
        static bool _enabled = true;

        /// <summary>
        /// Asked before a crash report is processed; false drops it.
        /// </summary>
        public static Func<ErrorReport, bool> ShouldProcessErrorReport { get; set; }

        /// <summary>
        /// Asked before reports are sent; true holds them until NotifyUserConfirmation.
        /// </summary>
        public static Func<bool> ShouldAwaitUserConfirmation { get; set; }

        /// <summary>
        /// Raised when a crash report has been sent; no report is ever sent here.
        /// </summary>
        public static event EventHandler<SentErrorReportEventArgs> SentErrorReport;

        /// <summary>
        /// Raised when sending a crash report failed; no report is ever sent here.
        /// </summary>
        public static event EventHandler<FailedToSendErrorReportEventArgs> FailedToSendErrorReport;

        /// <summary>
        /// The user's last answer to the send-crash-reports question, or null.
        /// </summary>
        public static UserConfirmation? LastUserConfirmation { get; private set; }

        /// <summary>
        /// Errors tracked while the service was started and enabled, oldest first.
        /// </summary>
        public static IReadOnlyList<TrackedError> TrackedErrors
        {
            get { lock (Gate) return Tracked.ToArray(); }
        }

        /// <summary>
        /// False until AppCenter.Start has started this service.
        /// </summary>
        public static Task<bool> IsEnabledAsync()
        {
            return Task.FromResult(IsEnabled);
        }

        /// <summary>
        /// Has no effect before the service is started.
        /// </summary>
        public static Task SetEnabledAsync(bool enabled)
        {
            if (AppCenter.IsStarted(typeof(Crashes)))
                _enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> HasCrashedInLastSessionAsync()
        {
            return Task.FromResult(false);
        }

        public static Task<ErrorReport> GetLastSessionCrashReportAsync()
        {
            return Task.FromResult<ErrorReport>(null);
        }

        /// <summary>
        /// Held reports would be sent or dropped by this answer; none are ever held here.
        /// </summary>
        public static void NotifyUserConfirmation(UserConfirmation userConfirmation)
        {
            LastUserConfirmation = userConfirmation;
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!IsEnabled || exception == null)
                return;
            lock (Gate)
                Tracked.Add(new TrackedError(exception, properties));
        }

        static bool IsEnabled => AppCenter.IsStarted(typeof(Crashes)) && _enabled;
    }
}
