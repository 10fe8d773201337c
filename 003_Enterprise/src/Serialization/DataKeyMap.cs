/*
 * Map entry for a key member, adding the DataKeyType it was declared with.
 */
namespace Enterprise.Serialization
{
    public class DataKeyMap : DataBaseMap
    {
        internal DataKeyMap()
        {
        }

        public DataKeyType KeyType { get; set; }
    }
}
