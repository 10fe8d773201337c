/*
 * Lightweight IDataKeyReference that can be handed to DataBaseMap.GetKeyValue or GetKeyType when
 * no member map exists, with only a DataValue, TargetName and Format.
 */
using System;

namespace Enterprise.Serialization
{
    public class DataKeyReference : IDataKeyReference
    {
        public DataKeyReference(DataValue value)
        {
            Value = value;
        }

        public DataValue Value { get; set; }

        public string TargetName { get; set; }

        public String Format { get; set; }
    }
}
