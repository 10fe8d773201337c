/*
 * Data-contract enum for serialization with two members: Whitelist (0) and Blacklist (1).
 */
using System.Runtime.Serialization;

namespace Enterprise.Collections
{
  [DataContract( Name = "FilterListType", Namespace = "urn:enterprise:entities" )]
  public enum FilterListType
  {
    [EnumMember]
    Whitelist = 0,

    [EnumMember]
    Blacklist = 1
  }
}
