/*
 * Static front for tracing that forwards every call to the ITrace held in Instance.
 */
using System;

namespace Enterprise
{
    public static class Trace
    {
        /// <summary>
        /// Must be set before any Trace method is called, since each call dereferences it.
        /// </summary>
        public static ITrace Instance { get; set; }

        public static void TraceError(Exception e, string category = null, bool showInnerException = true)
        {
            Instance.TraceError(e, category, showInnerException);
        }
        public static void TraceError(string message, params object[] args)
        {
            Instance.TraceError(message, args);
        }

        public static void TraceWarning(string message, params object[] args)
        {
            Instance.TraceWarning(message, args);
        }

        public static void TraceInformation(string message, params object[] args)
        {
            Instance.TraceInformation(message, args);
        }
    }
}
