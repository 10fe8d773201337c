using System.Runtime.Serialization;
using System.Security;
using System.Xml.Schema;
using System.Xml.Serialization;
using Enterprise.Serialization;
using Enterprise.Collections;

namespace Enterprise.Security
{
    /// <summary>
    /// Parameters dictionary collection that can be serialized.
    /// </summary>
    [DataRoot("parameters", IgnoreEnumerator=true)]
    [CollectionDataContract(Namespace = "urn:enterprise:collections", KeyName = "Key", ValueName = "Value")]
    public class ParametersDictionary : SerializableDictionary<string, string>
    {
        #region Construction

        /// <summary>
        /// The default constructor for this type.
        /// </summary>
        public ParametersDictionary()
		{
        }

        #endregion
    }
}
