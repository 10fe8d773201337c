using Enterprise;
using System;
using System.Collections.Generic;
using System.Text;

namespace RalreLia.Services
{
    /// <summary>
    /// Formats exceptions into text; the string overloads below are empty, so formatted output
    /// currently goes nowhere.
    /// </summary>
    public class MobileTraceListener : ITrace
    {
        public void TraceError(Exception e, string category = null, bool showInnerException = true)
        {
            if (e == null)
            {
                return;
            }

            // The capacity is only an initial size; the builder grows as needed.
            StringBuilder builder = new StringBuilder(256); // for a couple of lines

            // adding the date and the category of the exception
            if (string.IsNullOrEmpty(category))
            {
                // Local time with milliseconds and UTC offset, e.g. "2000-01-02 03:04:05.678
                // +01:00".
                builder.AppendFormat("[{0}]\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff zzz"));
            }
            else
            {
                builder.AppendFormat("[{0} :: {1}]\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff zzz"), category);
            }

            // building exception detail
            BuildExceptionDetail(builder, e);

            // building inner exception detail
            if (showInnerException)
            {
                Exception ex = e.InnerException;
                // Walks the whole InnerException chain, innermost last.
                while (ex != null)
                {
                    builder.Append("\r\n[[ INNER EXCEPTION ]]\r\n");
                    BuildExceptionDetail(builder, ex);
                    ex = ex.InnerException;
                }

                // The separator line is written only when inner exceptions are shown.
                builder.Append("\r\n----------------------------------------------------------------------\r\n");
            }

            // Calls the string overload, whose args array is empty here.
            this.TraceError(builder.ToString());
        }

        /// <summary>
        /// A method used to build the exception's detail
        /// </summary>
        /// <param name="builder">
        /// The builder to concat the exception info
        /// </param>
        /// <param name="ex">
        /// The exception object
        /// </param>
        private static void BuildExceptionDetail(StringBuilder builder, Exception ex)
        {
            // exception type
            builder.Append("Type: " + ex.GetType().FullName + "\r\n");

            // exception message
            if (!string.IsNullOrEmpty(ex.Message))
            {
                builder.Append("Message: " + ex.Message + "\r\n");
            }

            // exception stacktrace
            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                builder.Append("Stack Trace:\r\n" + ex.StackTrace + "\r\n");
            }
        }

        public void TraceError(string message, params object[] args)
        {
            
        }

        public void TraceWarning(string message, params object[] args)
        {
            
        }

        public void TraceInformation(string message, params object[] args)
        {
            
        }
    }
}
