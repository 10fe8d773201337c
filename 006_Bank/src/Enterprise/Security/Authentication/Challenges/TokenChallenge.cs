/*
 * Challenge under the root name "token" listing TokenSource entries, with two nullable flags for
 * skipping and for data signatures.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Challenges
{
    [DataRoot("token")]
    [DataContract(Name = "TokenChallenge", Namespace = "urn:enterprise:security:authentication:challenge")]
    public class TokenChallenge : Challenge
    {
        public TokenChallenge()
        {
            // Sources starts empty, but unlike the other list properties shown its setter is
            // public, so a caller can replace the list or set it to null.
            Sources = new List<TokenSource>();
        }

        /// <summary>
        /// Nullable, so null, meaning not given, differs from false.
        /// </summary>
        [DataMember, DataAttribute("allow_skip", DataSetType.In)]
        public bool? AllowSkip
        {
            get; set;
        }

        [DataMember, DataAttribute("allow_data_signature", DataSetType.In)]
        public bool? AllowDataSignature
        {
            get; set;
        }

        [DataMember, DataList("source", DataSetType.In, DataSetType.Explicit)]
        public List<TokenSource> Sources
        {
            get; set;
        }
    }
}
