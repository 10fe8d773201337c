/*
 * A list of phone contacts that adds lookup by id and an Update that takes a whole phone entry.
 */
using System.Collections.Generic;

namespace Core.Contacts.vNext
{
    using Enterprise.Serialization;

    [DataRoot("phone_numbers", DefaultType = typeof(PhoneNumberCollection))]
    public interface IPhoneNumberCollection : IList<IPhoneNumber>
    {
        #region Servicing Methods
        IPhoneNumber Get(string id);
        void Update(IPhoneNumber phone);
        #endregion
    }
}
