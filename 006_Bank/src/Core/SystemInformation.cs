/*
 * Response carrying one time value under the attribute name "current_time". Since it is a
 * non-nullable DateTime, it reads as DateTime.MinValue until set.
 */
using System;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Core
{
    [DataRoot("response")]
    [DataContract(Name = "SystemInformation", Namespace = "urn:bank:online")]
    public class SystemInformation
    {
        [DataAttribute("current_time", DataSetType.In)]
        public DateTime CurrentUtcTime
        {
            get;
            set;
        }
    }
}
