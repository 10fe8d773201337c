/*
 * Paging request/response entity with offset, page size, sort field and direction, serialized as
 * attributes of a "paging" root. Offset and Max adjust out-of-range stored values in their getters
 * rather than their setters, so serializers see the adjusted values while the fields keep what was
 * assigned.
 */
using System;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ServiceModel
{
    [DataContract(Name = "ResponsePaging", Namespace = "urn:enterprise:entities")]
    [DataRoot("paging")]
    public class ResponsePaging
    {
        [DataMember]
        [DataAttribute("offset", DataSetType.Content)]
        public int? Offset
        {
            get
            {
                if (_offset.HasValue && _offset.Value < 0)
                    return 1;
                return _offset;
            }
            set
            {
                _offset = value;
            }
        }

        [DataMember]
        [DataAttribute("max", DataSetType.Content)]
        public int? Max
        {
            // A stored Max below 1 reads as 1, so 0 or -5 both read 1; null stays null.
            get
            {
                if (_max.HasValue && _max.Value < 1)
                    return 1;
                return _max;
            }
            set
            {
                _max = value;
            }
        }

        [DataMember]
        [DataAttribute("sort", DataSetType.Content)]
        public String Sort { get; set; }

        [DataMember]
        [DataAttribute("direction", DataSetType.Content)]
        public Enum<SortDirection> Direction { get; set; }

        /// <summary>
        /// Sets only Max, leaving Offset null.
        /// </summary>
        public static ResponsePaging First(int? max = null)
        {
            return new ResponsePaging { Max = max };
        }

        public static ResponsePaging From(int offset, int? max = null)
        {
            return new ResponsePaging {  Offset = offset, Max = max };
        }

        /// <summary>
        /// Raw values exactly as assigned; the adjustment happens on read only.
        /// </summary>
        private int? _offset = null;
        private int? _max = null;
    }
}
