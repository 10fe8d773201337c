/*
 * Plain property holders for extra account details. They cover named resource values with a format
 * and sort order, optional dates and text amounts, and captioned elements that can carry several
 * value strings, each paired with its own visibility binding.
 */
using System;
using System.Collections.Generic;

namespace RalreLia
{
    public class ResourceDataElement
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string StringFormat { get; set; }
        public int Order { get; set; }
    }

    public class AdditionalInfoData
    {
        /// <summary>
        /// Both dates are nullable, so an account with no due or maturity date can be represented.
        /// </summary>
        public DateTime? dueDate { get; set; }
        public DateTime? maturityDate { get; set; }
        public string minimumDue { get; set; }
        public string currentBalance { get; set; }
        public string interestRate { get; set; }
        public bool bDisplayMinDueAsNext { get; set; }
    }

    public class AdditionalInfoElement
    {
        public bool UseBindingForValues { get; set; }
        public string VisibilityBinding { get; set; }
        public string Caption { get; set; }
        public string Value { get; set; }
        public string Value2 { get; set; }
        public List<AdditionalInfoElementBinding> ValueStrings { get; set; }
        public AdditionalInfoElement()
        {
            UseBindingForValues = false;
            // Starting with an empty list lets callers add bindings without checking for null
            // first.
            ValueStrings = new List<AdditionalInfoElementBinding>();
        }
    }

    public class AdditionalInfoElementBinding
    {
        public string ValueString { get; set; }
        public string VisibleBinding { get; set; }
    }

}
