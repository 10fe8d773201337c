/*
 * Map entry for a member marked as a data attribute; it adds no state to DataBaseMap.
 */
using System.Xml.Serialization;
using Enterprise.Reflection;

namespace Enterprise.Serialization
{
    public class DataAttributeMap : DataBaseMap
    {
        internal DataAttributeMap() { }
    }
}
