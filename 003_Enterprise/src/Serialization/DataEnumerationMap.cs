/*
 * Map entry for an enumeration item, with no state beyond DataOutputMap.
 */
namespace Enterprise.Serialization
{
    public class DataEnumerationMap : DataOutputMap
    {
        internal DataEnumerationMap()
        {
        }
    }
}
