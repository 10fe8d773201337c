using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    /// <summary>
    /// Represents a series of one or more detected anomalies.  An anomaly is an indication
    /// of an issue that arises in or during a process.  One or more anomalies can be triggered
    /// by validation rules or exceptions that are handled throughout the processing of the
    /// request and/or response contained within.
    /// </summary>
    [DataObject("anomaly")]
    public class Anomaly : ICustomDictionarySerialization, IAnomalyContainer, IFault
    {
        #region Fields
        /// <summary>
        /// Stays null until deserialization meets a key with no matching property, so an anomaly
        /// without extra entries allocates nothing.
        /// </summary>
        private Dictionary<string, object> _overflow;
        #endregion

        #region Properties

        /// <summary>
        /// Represents the alerts that were detected for the response
        /// </summary>
        [DataProperty("anomalies")]
        public virtual IAnomalyDetailCollection Anomalies { get; set; } = new AnomalyDetailCollection();

        /// <summary>
        /// Overflow entries deserialized from outside properties for this anomaly
        /// </summary>
        public IDictionary<string, object> AdditionalProperties => _overflow;

        #endregion

        #region Methods

        /// <summary>
        /// Gets a collection of all raised anomalies on the response
        /// </summary>
        /// <param name="initialize">
        /// True to initialize the anomalies collection if it is null.
        /// </param>
        /// <returns>
        /// Ensures an anomalies collection is initialized on the first call.  
        /// Subsequent calls will simply return the initialized anomalies collection.
        /// </returns>
        public virtual IAnomalyDetailCollection GetAnomalyDetails(bool initialize = false)
        {
            // Anomalies has a public setter and can be set back to null after construction, so the
            // null check is still needed even though the property starts with a collection.
            if (initialize && Anomalies == null)
            {
                // The new collection is stored on the property, so later reads and serialization
                // see the same instance.
                Anomalies = new AnomalyDetailCollection();
            }

            return Anomalies;
        }

        /// <summary>
        /// Called by the deserializer for each entry it cannot map onto a declared property. This
        /// keeps unknown fields so they can be written back out.
        /// </summary>
        void IDictionaryDeserialization.AppendFromDeserialization(MapDeserializationOptions options, string key, object value)
        {
            if (_overflow == null)
            {
                // Created on the first unmapped key only.
                _overflow = new Dictionary<string, object>();
            }

            // Dictionary.Add throws ArgumentException on a duplicate key, so the same unmapped key
            // appearing twice in one payload fails deserialization.
            _overflow.Add(key, value);
        }

        IEnumerable<KeyValuePair<string, object>> IDictionarySerialization.GetSerializedPairs(ISerializationTypeResolver typeResolver)
        {
            // Nothing extra is written when no overflow entries were captured.
            if (_overflow == null) yield break;

            // Entries are yielded in dictionary order. Writing them back out returns the unknown
            // fields that were read in.
            foreach (KeyValuePair<string, object> pair in _overflow)
            {
                yield return pair;
            }
        }

        #endregion
    }
}
