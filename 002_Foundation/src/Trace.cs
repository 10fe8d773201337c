/*
 * Formats an exception, each inner exception and a local timestamp into one text block, hands it
 * to the string TraceError overload, then passes the original exception to ExceptionObserver when
 * one is set. OutputToConsole is a separate direct writer that prints only the outer exception's
 * type, message and stack trace.
 */
namespace Foundation
{
    using System;
    using System.Text;

    public static class Trace
    {
        /// <summary>
        /// Optional hook called with each non-null exception given to TraceError, after its text is
        /// built; when unset, nothing is called.
        /// </summary>
        public static Action<Exception> ExceptionObserver { get; set; }

        public static void OutputToConsole(Exception ex)
        {
            Console.WriteLine($"\r\n\r\nEXCEPTION RAISED:");
            Console.WriteLine($"Type: {ex.GetType().FullName}");
            Console.WriteLine($"Message: {ex.Message}");
            Console.WriteLine($"Stack Track:\r\n{ex.StackTrace}\r\n\r\n");
        }

        /// <summary>
        /// Trace an exception; 
        /// </summary>
        public static void TraceError(Exception e, string category = null, bool showInnerException = true)
        {
            if (e == null) { return; }

            StringBuilder builder = new StringBuilder(256);
            // The timestamp is local time with its UTC offset, and a non-empty category follows it
            // inside the brackets.
            if (string.IsNullOrEmpty(category)) { builder.AppendFormat("[{0}]\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff zzz")); }
            else { builder.AppendFormat("[{0} :: {1}]\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff zzz"), category); }

            BuildExceptionDetail(builder, e);
            if(showInnerException)
            {
                for(Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                {
                    builder.Append("\r\n[[ INNER EXCEPTION ]]\r\n");
                    BuildExceptionDetail(builder, inner);
                }
                // The closing separator line is added only when inner exceptions are shown.
                builder.Append("\r\n----------------------------------------------------------------------\r\n");
            }
            TraceError(builder.ToString());
            ExceptionObserver?.Invoke(e);
        }

        /// <summary>
        /// Drops the message or stack-trace line when it is empty, as the stack trace is for an
        /// exception that was never thrown.
        /// </summary>
        private static void BuildExceptionDetail(StringBuilder builder, Exception ex)
        {
            builder.Append($"Type: {ex.GetType().FullName}\r\n");
            if (!string.IsNullOrEmpty(ex.Message))
            {
                builder.Append($"Message: {ex.Message}\r\n");
            }
            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                builder.Append($"Stack Trace:\r\n{ex.StackTrace}\r\n");
            }
        }

        public static void TraceError(string message, params object[] args)
        {
        }
        public static void TraceWarning(string message, params object[] args)
        {
        }
        public static void TraceInformation(string message, params object[] args)
        {
        }
    }
}
