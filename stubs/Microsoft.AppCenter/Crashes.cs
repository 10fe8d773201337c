// Stand-in for the SDK's crash service (see README): keeps its enabled flag; tracked errors are not
// kept. No crash survives the process, so no earlier session ever crashed.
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

    public static class Crashes
    {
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
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
        }

        static bool IsEnabled => AppCenter.IsStarted(typeof(Crashes)) && _enabled;
    }
}
