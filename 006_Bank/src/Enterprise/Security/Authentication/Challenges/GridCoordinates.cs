/*
 * One cell reference for a grid challenge: three string coordinates written as attributes.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;


    [DataRoot("coordinates")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "GridCoordinates")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class GridCoordinates
    {
        /// <summary>
        /// The coordinates are strings, not numbers, so a letter works as well as a digit, and no
        /// range is checked.
        /// </summary>
        [DataMember]
        [DataAttribute("x")]
        public string X { get; set; }


        [DataMember]
        [DataAttribute("y")]
        public string Y { get; set; }


        [DataMember]
        [DataAttribute("z")]
        public string Z { get; set; }
    }
}
