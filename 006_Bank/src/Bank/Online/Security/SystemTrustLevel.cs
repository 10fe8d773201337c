namespace Bank.Online.Security
{
    /// <summary>
    /// Ordered so a higher value allows more; compare levels numerically.
    /// </summary>
    public enum SystemTrustLevel
    {
        /// <summary>
        /// Unknown or not set
        /// </summary>
        None = 0,

        /// <summary>
        /// Eligible for least financial transactions
        /// </summary>
        Minimal = 1,

        /// <summary>
        /// Eligible for low level financial transactions
        /// </summary>
        Low = 2,

        /// <summary>
        /// Eligible for medium level financial transactions
        /// </summary>
        MediumLow = 3,
        /// <summary>
        /// Lies between MediumLow and MediumHigh.
        /// </summary>
        Medium = 4,
        MediumHigh = 5,

        /// <summary>
        /// Eligible for high level financial transactions
        /// </summary>
        High = 6,

        /// <summary>
        /// The highest level, above High.
        /// </summary>
        Full = 7,
    }
}
