/*
 * A list of email contacts that adds lookup by id and an Update that takes a whole email entry.
 */
using System.Collections.Generic;

namespace Core.Contacts.vNext
{
    using Enterprise.Serialization;

    [DataRoot("email_addresses", DefaultType = typeof(EmailAddressCollection))]
    public interface IEmailAddressCollection : IList<IEmailAddress>
    {
        #region Servicing Methods
        IEmailAddress Get(string id);
        void Update(IEmailAddress email);
        #endregion
    }
}
