/*
 * Describes one stored credential of a user. It holds an id, type, subject, tag and group index,
 * an optional public key, several lifecycle times, the address it was last used from, and a
 * forced-change flag. Every field is optional and nothing here validates them.
 */
namespace Enterprise.Security.Authentication.Credentials
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;
    using System.Runtime.Serialization;
    using Serialization;

    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [DataContract(Namespace = "http://schemas.sytador.example/bank/online/security/credentials", Name = "UserCredential")]
    [DataRoot("credentials")]
    public class UserCredential
    {
        [DataMember]
        [DataAttribute("id")]
        public string Id { get; set; }


        [DataMember]
        [DataAttribute("type")]
        public string Type { get; set; }


        [DataMember]
        [DataAttribute("subject")]
        public string Subject { get; set; }


        [DataMember]
        [DataAttribute("tag")]
        public string Tag { get; set; }


        /// <summary>
        /// Null and zero mean different things: zero is a real index, and null means no index was
        /// given.
        /// </summary>
        [DataMember]
        [DataAttribute("group_index")]
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public int? GroupIndex { get; set; }


        [DataMember]
        [DataAttribute("public_key")]
        public string PublicKey { get; set; }


        /// <summary>
        /// Nothing here checks the order of Established, Expires, LastUsed and DisabledOn, or
        /// compares Expires with the clock.
        /// </summary>
        [DataMember]
        [DataAttribute("established")]
        public DateTime? Established { get; set; }


        [DataMember]
        [DataAttribute("expires")]
        public DateTime? Expires { get; set; }


        [DataMember]
        [DataAttribute("last_used")]
        public DateTime? LastUsed { get; set; }


        /// <summary>
        /// Unlike the other fields, this IPAddress is written as a child element, not as an
        /// attribute.
        /// </summary>
        [DataMember]
        [DataProperty("last_used_from")]
        public IPAddress LastUsedFrom { get; set; }


        /// <summary>
        /// DisabledOn is a timestamp, not a flag. The class never combines it with Expires into a
        /// single active state.
        /// </summary>
        [DataMember]
        [DataAttribute("disabled")]
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Disabled")]
        public DateTime? DisabledOn { get; set; }


        [DataMember]
        [DataAttribute("force_change")]
        public bool? ForceChange { get; set; }
    }
}
