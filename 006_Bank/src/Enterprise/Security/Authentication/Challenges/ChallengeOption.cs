/*
 * One node in a tree of choices. Each option has an id, type, group and description, and may hold
 * child options with optional lower and upper bounds on how many can be chosen. Nothing here
 * enforces those bounds or checks that the minimum does not exceed the maximum.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [DataRoot("challenge_option")]
    [DataContract(Name = "ChallengeOption", Namespace = "http://schemas.sytador.example/enterprise/authentication/challenge")]
    public class ChallengeOption
    {
        [DataMember]
        [DataProperty("id")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long")]
        public string Id { get; set; }


        [DataMember]
        [DataProperty("type")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string Type { get; set; }


        [DataMember]
        [DataProperty("group")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string Group { get; set; }


        [DataMember]
        [DataProperty("description")]
        public string Description { get; set; }


        /// <summary>
        /// No constructor creates Options, so it stays null until set, and readers must handle null
        /// as well as an empty list. Because the list holds ChallengeOption items, options can nest
        /// to any depth.
        /// </summary>
        [DataMember]
        [DataProperty("options")]
        public ChallengeOptionCollection Options { get; set; }


        /// <summary>
        /// Null means no bound was given, which is different from a bound of zero.
        /// </summary>
        [DataMember]
        [DataProperty("min_options")]
        public int? MinimumOptions { get; set; }


        [DataMember]
        [DataProperty("max_options")]
        public int? MaximumOptions { get; set; }
    }
}
