/*
 * Read-only fields shared by email and phone contacts: id, tag, ordinal, validity window, flags
 * and verification time. Every member that is not a string is nullable.
 */
namespace Core.Contacts.vNext
{
    public interface IContactInformation
    {
        #region Implementaion: IContactInformation
        string Id { get; }

        string Tag { get; }

        short? Ordinal { get; }

        bool? IsPrimary { get; }


        System.DateTime? From { get; }

        System.DateTime? Thru { get; }


        bool? IsEnabled { get; }

        bool? AllowChallenges { get; }

        bool? AllowSolicitation { get; }


        System.DateTime? VerifiedOn { get; }
        #endregion
    }
}
