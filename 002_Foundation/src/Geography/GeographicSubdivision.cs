/*
 * Describes one region by a free-text type, a code and a name, serialized as "subdivision", and
 * copies it field by field.
 */
using System;
using Foundation.Serialization;

namespace Foundation.Geography
{
    [DataObject("subdivision")]
    public class GeographicSubdivision
    {
        /// <summary>
        /// These are shared string values. Nothing in this class compares Type against them, so
        /// Type accepts any string.
        /// </summary>
        public static readonly string Country = "country";
        public static readonly string State = "state";
        public static readonly string City = "city";

        [DataProperty("type")]
        public string Type { get; set; }

        [DataProperty("code")]
        public string Code { get; set; }

        [DataProperty("name")]
        public string Name { get; set; }

        public virtual GeographicSubdivision Copy()
        {
            GeographicSubdivision instance = new GeographicSubdivision();
            CopyTo(instance);

            return instance;
        }

        public virtual void CopyTo(GeographicSubdivision instance)
        {
            instance.Type = Type;
            instance.Code = Code;
            instance.Name = Name;
        }
    }
}
