/*
 * Lists recurrence choices, ordered from weekly up to yearly.
 */
namespace RalreLia
{
    public enum FrequencySelection
    {
        Weekly,
        EveryTwoWeeks,
        Monthly,
        EveryTwoMonths,
        Quarterly,
        TwiceAYear,
        Yearly
    }
}
