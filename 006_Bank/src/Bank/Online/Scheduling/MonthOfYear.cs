/*
 * Months numbered 1 to 12 like DateTime.Month, so a month number casts directly. The default value
 * 0 names no month.
 */
using System.Xml.Serialization;

namespace Bank.Online.Scheduling
{
    /// <summary>
    /// Months of the calendar year.
    /// </summary>
    public enum MonthOfYear
    {
        January = 1,
        February = 2,
        March = 3,
        April = 4,
        May = 5,
        June = 6,
        July = 7,
        August = 8,
        September = 9,
        October = 10,
        November = 11,
        December = 12
    }
}
