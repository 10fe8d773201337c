// Stand-in for the bank's online service (stubs/BankService): people the user sends money to.
using System;
using System.Linq;
using System.Net.Mail;
using Bank.Online.Contacts;
using Bank.Online.Geography;
using Core.Consumer.P2P.Recipients;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class P2pEndpoints
    {
        public const int RecentCount = 5;

        public static void Map(WebApplication app)
        {
            app.Core<IRecipientPage, RecipientPageAnomaly>("POST", "p2p/recipient/recent", Recent);
            app.Core<IRecipientPage, RecipientPageAnomaly>("POST", "p2p/recipient/all", All);
            app.Core<IRecipient, RecipientAnomaly>("POST", "p2p/recipient/create", Create);
        }

        private static Recipient ToRecipient(RecipientRecord r) =>
            Contract.New<Recipient>(new
            {
                Id = r.Id.ToString(),
                From = r.Created,
                Modified = (DateTime?)r.Created,
                LastUsed = r.LastSent,
                r.DisplayAs,
                r.GivenName,
                r.Surname,
                r.Nickname,
                EmailAddress = r.Email,
                SendEmailNotifications = r.EmailNotifications,
                Phone = r.Phone == null ? null : Contract.New<PhoneNumber>(new
                {
                    Id = r.Id + "-phone",
                    Number = r.Phone,
                    Country = Contract.New<CountryCallingCode>(new { Digits = "1", Code = "US", Name = "United States" }),
                    LineType = Contract.Named<PhoneLineType>("Mobile"),
                }),
                SendSmsNotifications = r.SmsNotifications,
                DefaultSecurityQuestion = r.SecurityQuestion,
            });

        private static IRecipientPage Page(IOrderedEnumerable<RecipientRecord> list, int? take = null)
        {
            var recipients = new RecipientCollection();
            recipients.AddRange((take == null ? list : list.Take(take.Value)).Select(r => (IRecipient)ToRecipient(r)));
            return new RecipientPage { End = true, Recipients = recipients };
        }

        /// <summary>The people most lately paid or added.</summary>
        private static IRecipientPage Recent(Call c) =>
            Page(c.User.P2pRecipients.OrderByDescending(r => r.LastSent ?? r.Created), RecentCount);

        private static IRecipientPage All(Call c) =>
            Page(c.User.P2pRecipients.OrderBy(r => r.DisplayAs, StringComparer.OrdinalIgnoreCase));

        private static IRecipient Create(Call c)
        {
            var request = c.Require<RecipientCreation>("request");
            if (string.IsNullOrWhiteSpace(request.GivenName) || string.IsNullOrWhiteSpace(request.Surname))
            {
                throw new Fault(400, "Enter the recipient's first and last name.", string.IsNullOrWhiteSpace(request.GivenName) ? "given_name" : "surname");
            }
            var email = string.IsNullOrWhiteSpace(request.EmailAddress) ? null : request.EmailAddress.Trim();
            if (email != null && (!MailAddress.TryCreate(email, out var parsed) || parsed.Address != email))
            {
                throw new Fault(400, "Enter a valid email address.", "email_address");
            }
            string phone = null;
            if (request.Phone != null && request.Phone.Number.HasValue && !string.IsNullOrWhiteSpace(request.Phone.Number.Value))
            {
                phone = new string(request.Phone.Number.Value.Where(char.IsDigit).ToArray());
                if (phone.Length != 10)
                {
                    throw new Fault(400, "Enter a 10-digit mobile number.", "phone");
                }
            }
            if (email == null && phone == null)
            {
                throw new Fault(400, "Enter an email address or a mobile number for the recipient.", "email_address");
            }
            if (c.User.P2pRecipients.Any(r => (email != null && string.Equals(r.Email, email, StringComparison.OrdinalIgnoreCase)) || (phone != null && r.Phone == phone)))
            {
                throw new Fault(409, "You already have a recipient with that email address or mobile number.");
            }
            var record = new RecipientRecord
            {
                Id = c.Bank.NextId(),
                GivenName = request.GivenName.Trim(),
                Surname = request.Surname.Trim(),
                Nickname = string.IsNullOrWhiteSpace(request.Nickname) ? null : request.Nickname.Trim(),
                Email = email,
                Phone = phone,
                EmailNotifications = request.SendEmailNotifications ?? email != null,
                SmsNotifications = request.SendSmsNotifications ?? phone != null,
                SecurityQuestion = request.DefaultSecurityQuestion,
                SecurityAnswer = request.DefaultSecurityAnswer,
                Created = DateTime.Now,
            };
            c.User.P2pRecipients.Add(record);
            return ToRecipient(record);
        }
    }
}
