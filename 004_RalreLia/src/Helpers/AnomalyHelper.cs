/*
 * Reports an anomaly to App Center Crashes as a handled error. The exception message carries
 * callType, and the properties carry the description of the first anomaly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Anomalies;
using Microsoft.AppCenter.Crashes;

namespace RalreLia.Helpers
{
    public static class AnomalyHelper
    {
        /// <summary>
        /// Catches the anomaly.
        /// </summary>
        /// <param name="anomaly">The anomaly.</param>
        /// <param name="callType">Type of the call.</param>
        public static Task CatchAnomaly(Anomaly anomaly, string callType)
        {
            // Falls back to "Unknown Anomaly Error" when anomaly is null or its Anomalies list is
            // null or empty. Only the first entry's description is reported.
            var anomalyErrorMessage =
                       anomaly?.Anomalies != null && anomaly != null && anomaly.Anomalies.Count > 0 ? anomaly.Anomalies[0].Description : "Unknown Anomaly Error";

            // Throwing and catching gives the exception a populated stack trace before it is
            // passed to TrackError. The work is synchronous, and the method returns an already
            // completed task.
            try
            {
                throw new System.Exception(callType);
            }
            catch (System.Exception error)
            {
                var properties = new Dictionary<string, string>
                {
                    { "ErrorMessage", error.Message },
                    { "AnomalyErrorMessage", anomalyErrorMessage }
                };

                Crashes.TrackError(error, properties);
            }

            return Task.CompletedTask;
        }
    }
}
