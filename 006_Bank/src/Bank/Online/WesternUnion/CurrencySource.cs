/*
 * Currency source: Origination is 0 and the default, Destination 1.
 */
namespace Bank.Online.WesternUnion
{
    public enum CurrencySource
    {
        Origination,
        Destination
    }
}
