/*
 * An email contact: the shared contact fields plus the address string.
 */
namespace Core.Contacts.vNext
{
    using Enterprise.Serialization;

    [DataRoot("email", DefaultType = typeof(EmailAddress))]
    public interface IEmailAddress : IContactInformation
    {
        #region Implementaion: IEmailAddress
        string Address { get; }
        #endregion
    }
}
