/*
 * Carries paging and sorting options for a search: a starting offset, a page size, a sort key and
 * a direction. First and From are shortcuts that set only the paging fields. The Offset and Max
 * getters adjust out-of-range values each time they are read.
 */
using Enterprise;
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Atlas
{
    [DataRoot("search_paging")]
    [DataContract(Name = "SearchPaging", Namespace = "urn:atlas")]
    public class SearchPaging
    {
        #region Constructors and Destructor

        public SearchPaging()
        {
        }
        
        #endregion

        #region Public Members

        [DataMember, DataAttribute("offset", DataSetType.In)]
        public int? Offset { get { if (_offset.HasValue && _offset.Value < 0) return 1; return _offset; } set { _offset = value; } }

        [DataMember, DataAttribute("max", DataSetType.In)]
        public int? Max { get { if (_max.HasValue && _max.Value < 1) return 1; return _max; } set { _max = value; } }

        [DataMember, DataAttribute("sort", DataSetType.In)]
        public string Sort
        {
            get;
            set;
        }

        [DataMember, DataAttribute("direction", DataSetType.In)]
        public Enum<SortDirection> Direction
        {
            get;
            set;
        }

        public static SearchPaging First(int? max = null)
        {
            // Offset stays null here, and Max goes through its getter, so First(0) reads Max as 1.
            return new SearchPaging() { Max = max };
        }

        public static SearchPaging From(int offset, int? max = null)
        {
            return new SearchPaging() { Offset = offset, Max = max };
        }

        #endregion

        #region Private Members

        /// <summary>
        /// These hold the raw values from the setters; clamping happens only in the getters, never
        /// on store.
        /// </summary>
        private int? _offset, _max;

        #endregion
    }
}
