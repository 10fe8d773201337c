/*
 * A Challenge subtype, serialized under "grid", that holds a list of grid coordinates.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;


    [DataRoot("grid")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "GridChallenge")]
    public class GridChallenge : Challenge
    {
        /// <summary>
        /// The list starts empty rather than null so callers can add to it right away. The public
        /// setter still lets it be replaced or set to null.
        /// </summary>
        public GridChallenge()
        {
            Coordinates = new List<GridCoordinates>();
            return;
        }


        [DataMember]
        [DataList("coordinates")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<GridCoordinates> Coordinates { get; set; }
    }
}
