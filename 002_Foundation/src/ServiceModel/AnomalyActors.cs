using System;
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    /// <summary>
    /// Represents a collection of actors associated with an anomaly.  An actor basically maps
    /// the source of an anomaly to either the client or service.
    /// </summary>
    [DataObject("actors")]
    public class AnomalyActors : HashSet<String>
    {
        #region Constants

        /// <summary>
        /// Represents the standard actor used to map anomalies caused by the client
        /// </summary>
        public static readonly string Client = "client";
        /// <summary>
        /// Represents the convention used for any issues caused by the service
        /// </summary>
        public static readonly string Service = "service";

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new anomaly actor collection
        /// </summary>
        public AnomalyActors() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses the provided parameter for actor identifiers.
        /// </summary>
        /// <param name="value">
        /// Comma delimited list of actor identifiers.
        /// </param>
        public static AnomalyActors Parse(string value)
        {
            // An empty set is returned rather than null, so callers can enumerate the result
            // directly.
            AnomalyActors result = new AnomalyActors();

            // A null input gives an empty set and never throws.
            if (value is null) return result;

            // Only commas separate actors. For example, " client, ,Service " yields "client" and
            // "Service".
            string[] actors = value.Split(',');

            foreach (string actor in actors)
            {
                // Empty and whitespace-only segments are dropped, so ",," and trailing commas add
                // nothing.
                if (!string.IsNullOrWhiteSpace(actor))
                {
                    // The set ignores case, so "Client" and "client" collapse to a single entry.
                    // The first spelling added is the one kept.
                    result.Add(actor.Trim());
                }
            }

            return result;
        }

        #endregion
    }
}
