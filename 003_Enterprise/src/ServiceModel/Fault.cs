/*
 * Holds a process-wide IncludeExceptionDetail switch, separate from the one ExceptionDetail reads.
 */
using System.Runtime.ConstrainedExecution;

namespace Enterprise.ServiceModel
{
    static public class Fault
    {
        #region Properties

        public static bool IncludeExceptionDetail { get; set; }

        #endregion
    }           
}
