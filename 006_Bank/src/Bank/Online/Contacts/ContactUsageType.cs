namespace Bank.Online.Contacts
{
    /// <summary>
    /// Unknown is 0 and so becomes the default.
    /// </summary>
    public enum ContactUsageType
    {
        /// <summary>
        /// Default contact usage type
        /// </summary>
        Unknown,

        /// <summary>
        /// Personal contact usage type
        /// </summary>
        Personal,

        /// <summary>
        /// Business contact usage type
        /// </summary>
        Business,
    }
}
