namespace RalreLia.Authentication.ContactInformation
{
    #region counting
    // Shared enumeration with View
    public enum PhoneCount
    {
        /// <summary>
        /// Shared with the view, so member order and implicit values must match.
        /// </summary>
        No_Phone,
        One_Phone,
        Multiple_Phone
    }
    // Shared enumeration with View
    public enum EmailCount
    {
        No_Email,
        One_Email,
        Multiple_Email
    }
    #endregion

    /// Event and delegate to trap after a contact information update
    public delegate void ContactInfoUpdatedEventHandler(object sender, ContactInfoUpdatedEventArg e);

    /// <summary>
    /// Signature for handlers notified when a country code is picked.
    /// </summary>
    public delegate void CountryCodeSelectedEventHandler(object sender, CountryCodeSelectedEventArg e);
}
