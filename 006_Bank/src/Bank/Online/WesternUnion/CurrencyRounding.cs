/*
 * Rounding modes with explicit values; None is 0 and the default.
 */
namespace Bank.Online.WesternUnion
{
    using Enterprise;

    public enum CurrencyRounding
    {
        None = 0,
        Nearest = 1,
        Down = 2,
        Up = 3
    }
}
