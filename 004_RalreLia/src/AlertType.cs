namespace RalreLia
{
    /// <summary>
    /// Represents the alert type
    /// </summary>
    public enum AlertType
    {
        /// <summary>
        /// Members are numbered 0 and 1 in declaration order.
        /// </summary>
        Message,
        StringFormatedMessage,
    }
}
