/*
 * A read-only person-to-person recipient. It has a required From date and optional Thru, Modified
 * and LastUsed dates, naming fields, and email and phone contacts each paired with a notification
 * flag. It also carries a default security question and answer.
 */
using System;

namespace Core.Consumer.P2P.Recipients
{
    using Bank.Online.Contacts;
    using Enterprise.Serialization;

    [DataRoot("recipient", DefaultType = typeof(Recipient))]
    public interface IRecipient
    {
        string Id { get; }

        DateTime From { get; }

        DateTime? Thru { get; }

        DateTime? Modified { get; }

        DateTime? LastUsed { get; }

        string DisplayAs { get; }

        string GivenName { get; }

        string Surname { get; }

        string Nickname { get; }

        string EmailAddress { get; }

        bool SendEmailNotifications { get; }

        PhoneNumber Phone { get; }

        bool SendSmsNotifications { get; }

        string DefaultSecurityQuestion { get; }
        string DefaultSecurityAnswer { get; }
    }
}
