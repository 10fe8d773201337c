namespace Bank.Online.Scheduling
{
    /// <summary>
    /// Plain values rather than flags, since Monthly is 3.
    /// </summary>
    public enum DateFrequency
    {
        None =0,

        /// <summary>
        /// Daily schedule occurrence.
        /// </summary>
        Daily = 0x01,

        /// <summary>
        /// Weekly schedule occurrence.
        /// </summary>
        Weekly = 0x02,

        /// <summary>
        /// Monthly schedule occurrence.
        /// </summary>
        Monthly = 0x03,
    }
}
