// Stand-in for the bank's online service (stubs/BankService): the user's email addresses and phone
// numbers. A new address is confirmed by a link (printed on the console; GET it to confirm); a phone
// number is turned on for text messages with a code sent to it (printed on the console).
using System;
using System.Linq;
using System.Net.Mail;
using Bank.Online.Contacts;
using Bank.Online.Geography;
using Core;
using Core.Contacts;
using Core.Contacts.vNext;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using EmailAddress = Core.Contacts.vNext.EmailAddress;
using PhoneNumber = Core.Contacts.vNext.PhoneNumber;
using PhoneNumberCollection = Core.Contacts.vNext.PhoneNumberCollection;
using EmailAddressCollection = Core.Contacts.vNext.EmailAddressCollection;

namespace BankService
{
    public static class ContactEndpoints
    {
        /// <summary>The calling codes the service knows (by ISO 3166 alpha-3 code, as the app names them), with the digits a national number has.</summary>
        private static readonly (string Code, string Digits, string Name, int Length, string Format)[] Countries =
        {
            ("USA", "1", "United States", 10, "(###) ###-####"),
            ("CAN", "1", "Canada", 10, "(###) ###-####"),
            ("MEX", "52", "Mexico", 10, "## #### ####"),
            ("GBR", "44", "United Kingdom", 10, "#### ######"),
        };

        public static void Map(WebApplication app)
        {
            app.Core<IEmailAddressCollection, EmailAddressCollectionAnomaly>("POST", "profile/email/list", Emails);
            app.Core<IEmailAddress, EmailAddressAnomaly>("POST", "profile/email", Email);
            app.Core<IEmailAddress, EmailAddressAnomaly>("POST", "profile/email/create", CreateEmail);
            app.Core<IEmailAddress, EmailAddressAnomaly>("PATCH", "profile/email", UpdateEmail);
            app.Core<IEmailAddress, EmailAddressAnomaly>("DELETE", "profile/email", DeleteEmail);
            app.Core<IEmailAddress, EmailAddressAnomaly>("POST", "profile/email/resend", Resend);
            app.MapGet("/profile/email/confirm", ConfirmEmail);

            app.Core<IPhoneNumberCollection, PhoneNumberCollectionAnomaly>("POST", "profile/phone/list", Phones);
            app.Core<IPhoneNumber, PhoneNumberAnomaly>("DELETE", "profile/phone/auth", DisableSms);
            app.Core<IPhoneNumber, PhoneNumberAnomaly>("POST", "profile/phone/verify", SendPhoneCode);
            app.Core<IPhoneNumber, PhoneNumberAnomaly>("POST", "profile/phone/auth", VerifyPhone);
            app.Core<ICountryDialingCodeCollection, CountryDialingCodeCollectionAnomaly>("POST", "profile/phone/country_codes", CountryCodes);
            app.Core<IPhoneNumber, PhoneNumberAnomaly>("POST", "profile/phone/create", CreatePhone);
            app.Core<IPhoneNumber, PhoneNumberAnomaly>("PATCH", "profile/phone", UpdatePhone);
            app.Core<IPhoneNumber, PhoneNumberAnomaly>("DELETE", "profile/phone", DeletePhone);
        }

        private static EmailAddress ToEmail(UserRecord user, EmailRecord e) =>
            Contract.New<EmailAddress>(new
            {
                Id = e.Id.ToString(),
                Tag = e.Nickname,
                Ordinal = (short?)user.Emails.IndexOf(e),
                IsEnabled = (bool?)true,
                IsPrimary = (bool?)e.Primary,
                AllowSolicitation = (bool?)false,
                AllowChallenges = (bool?)e.Verified,
                VerifiedOn = e.Verified ? (DateTime?)DateTime.Today : null,
                e.Address,
            });

        private static PhoneNumber ToPhone(UserRecord user, PhoneRecord p)
        {
            var country = Countries.FirstOrDefault(x => x.Digits == (p.Country ?? "1"));
            return Contract.New<PhoneNumber>(new
            {
                Id = p.Id.ToString(),
                Ordinal = (short?)user.Phones.IndexOf(p),
                IsEnabled = (bool?)true,
                IsPrimary = (bool?)p.Primary,
                AllowSolicitation = (bool?)false,
                AllowChallenges = (bool?)p.SmsEnabled,
                VerifiedOn = p.Verified ? (DateTime?)DateTime.Today : null,
                p.Number,
                IsSMSEligible = (bool?)string.Equals(p.Kind, "Mobile", StringComparison.OrdinalIgnoreCase),
                Country = Contract.New<CountryCallingCode>(new { Digits = country.Digits ?? p.Country, Code = country.Code, Name = country.Name }),
                LineType = Contract.Named<PhoneLineType>(p.Kind, "Mobile"),
                UsageType = Contract.Named<ContactUsageType>(p.Usage, "Personal"),
            });
        }

        private static EmailRecord FindEmail(Call c, string id) =>
            c.User.Emails.FirstOrDefault(e => e.Id.ToString() == id) ?? throw new Fault(404, "The email address was not found.", "id");

        private static PhoneRecord FindPhone(Call c, string id) =>
            c.User.Phones.FirstOrDefault(p => p.Id.ToString() == id) ?? throw new Fault(404, "The phone number was not found.", "id");

        private static IEmailAddressCollection Emails(Call c)
        {
            var list = new EmailAddressCollection();
            list.AddRange(c.User.Emails.Select(e => (IEmailAddress)ToEmail(c.User, e)));
            return list;
        }

        private static IEmailAddress Email(Call c) => ToEmail(c.User, FindEmail(c, c.Text("id")));

        private static string CheckAddress(Call c, string address, int? except = null)
        {
            address = address?.Trim();
            if (string.IsNullOrEmpty(address) || !MailAddress.TryCreate(address, out var parsed) || parsed.Address != address || !address.Contains('.'))
            {
                throw new Fault(400, "Enter a valid email address.", "address");
            }
            if (c.User.Emails.Any(e => e.Id != except && string.Equals(e.Address, address, StringComparison.OrdinalIgnoreCase)))
            {
                throw new Fault(409, "That email address is already on your profile.");
            }
            return address;
        }

        private static IEmailAddress CreateEmail(Call c)
        {
            var request = c.Require<EmailAddressCreation>("request");
            var address = CheckAddress(c, request.Address);
            var email = new EmailRecord
            {
                Id = c.User.Emails.Select(e => e.Id).DefaultIfEmpty().Max() + 1,
                Address = address,
                Nickname = request.Tag,
                Primary = request.IsPrimary == true,
            };
            if (email.Primary)
            {
                c.User.Emails.ForEach(e => e.Primary = false);
            }
            c.User.Emails.Add(email);
            SendConfirmation(c, email);
            return ToEmail(c.User, email);
        }

        private static void SendConfirmation(Call c, EmailRecord email) => SendConfirmation(c, c.User, email);

        public static void SendConfirmation(Call c, UserRecord user, EmailRecord email)
        {
            email.PendingCode = BankStore.NewToken();
            var link = $"{c.Http.Request.Scheme}://{c.Http.Request.Host}/profile/email/confirm?token={email.PendingCode}";
            Console.WriteLine($"[bank] confirmation email to {email.Address} for {user.Username}: open {link}");
        }

        private static IResult ConfirmEmail(HttpContext http, string token)
        {
            var bank = (BankStore)http.RequestServices.GetService(typeof(BankStore));
            lock (bank.Gate)
            {
                foreach (var user in bank.Users)
                {
                    var email = user.Emails.FirstOrDefault(e => e.PendingCode != null && e.PendingCode == token);
                    if (email != null)
                    {
                        email.Verified = true;
                        email.PendingCode = null;
                        Console.WriteLine($"[bank] {user.Username} confirmed {email.Address}");
                        return Results.Text($"{email.Address} is confirmed.");
                    }
                }
            }
            return Results.NotFound("The confirmation link is not valid.");
        }

        private static IEmailAddress UpdateEmail(Call c)
        {
            var request = c.Require<EmailAddressUpdate>("request");
            var email = FindEmail(c, request.Id);
            if (request.Address != null && !string.Equals(request.Address.Trim(), email.Address, StringComparison.OrdinalIgnoreCase))
            {
                email.Address = CheckAddress(c, request.Address, email.Id);
                email.Verified = false;
                SendConfirmation(c, email);
            }
            email.Nickname = request.Tag ?? email.Nickname;
            if (request.IsPrimary == true)
            {
                c.User.Emails.ForEach(e => e.Primary = e == email);
            }
            return ToEmail(c.User, email);
        }

        private static IEmailAddress DeleteEmail(Call c)
        {
            var email = FindEmail(c, c.Text("id"));
            if (email.Primary)
            {
                throw new Fault(400, "The primary email address can't be deleted. Make another address primary first.");
            }
            c.User.Emails.Remove(email);
            return ToEmail(c.User, email);
        }

        private static IEmailAddress Resend(Call c)
        {
            var email = FindEmail(c, c.Text("id"));
            if (email.Verified)
            {
                throw new Fault(400, "That email address is already confirmed.");
            }
            SendConfirmation(c, email);
            return ToEmail(c.User, email);
        }

        private static IPhoneNumberCollection Phones(Call c)
        {
            var list = new PhoneNumberCollection();
            list.AddRange(c.User.Phones.Select(p => (IPhoneNumber)ToPhone(c.User, p)));
            return list;
        }

        private static ICountryDialingCodeCollection CountryCodes(Call c)
        {
            var list = new CountryDialingCodeCollection();
            list.AddRange(Countries.Select(x => (ICountryDialingCode)Contract.New<CountryDialingCode>(new
            {
                x.Digits, x.Code, x.Name, Display_Format = x.Format, Max_Digits = (int?)x.Length, Min_Digits = (int?)x.Length,
            })));
            return list;
        }

        private static string CheckNumber(Call c, string country, string number, int? except = null)
        {
            country = string.IsNullOrWhiteSpace(country) ? "1" : country.Trim().TrimStart('+');
            var known = Countries.Where(x => x.Digits == country || string.Equals(x.Code, country, StringComparison.OrdinalIgnoreCase)).ToList();
            if (known.Count == 0)
            {
                throw new Fault(400, "Choose a country calling code.", "country_code");
            }
            var digits = new string((number ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digits.Length != known[0].Length)
            {
                throw new Fault(400, $"Enter a {known[0].Length}-digit phone number.", "number");
            }
            if (c.User.Phones.Any(p => p.Id != except && p.Number == digits))
            {
                throw new Fault(409, "That phone number is already on your profile.");
            }
            return digits;
        }

        private static IPhoneNumber CreatePhone(Call c)
        {
            var request = c.Require<PhoneNumberCreation>("request");
            var country = string.IsNullOrWhiteSpace(request.Country_Code) ? "1" : request.Country_Code.TrimStart('+');
            var phone = new PhoneRecord
            {
                Id = c.User.Phones.Select(p => p.Id).DefaultIfEmpty().Max() + 1,
                Number = CheckNumber(c, country, request.Number),
                Country = Countries.FirstOrDefault(x => x.Code.Equals(country, StringComparison.OrdinalIgnoreCase)).Digits ?? country,
                Kind = Contract.Named<PhoneLineType>(request.Line_Type, "Mobile").ToString(),
                Usage = request.Usage_Type,
                Extension = request.Extension,
                Primary = request.IsPrimary == true || c.User.Phones.Count == 0,
            };
            if (phone.Primary)
            {
                c.User.Phones.ForEach(p => p.Primary = false);
            }
            c.User.Phones.Add(phone);
            return ToPhone(c.User, phone);
        }

        private static IPhoneNumber UpdatePhone(Call c)
        {
            var request = c.Require<Core.Contacts.PhoneNumberUpdate>("request");
            var phone = FindPhone(c, request.Id);
            if (request.Number != null)
            {
                var number = CheckNumber(c, request.Country_Code ?? phone.Country, request.Number, phone.Id);
                if (number != phone.Number)
                {
                    phone.Number = number;
                    phone.Verified = phone.SmsEnabled = false;
                }
            }
            phone.Kind = request.Line_Type == null ? phone.Kind : Contract.Named<PhoneLineType>(request.Line_Type, phone.Kind).ToString();
            phone.Usage = request.Usage_Type ?? phone.Usage;
            phone.Extension = request.Extension ?? phone.Extension;
            if (request.IsPrimary == true)
            {
                c.User.Phones.ForEach(p => p.Primary = p == phone);
            }
            return ToPhone(c.User, phone);
        }

        private static IPhoneNumber DeletePhone(Call c)
        {
            var phone = FindPhone(c, c.Text("id"));
            if (phone.SmsEnabled && c.User.Challenge == "otp" && c.User.Phones.Count(p => p.SmsEnabled) == 1 && !c.User.Emails.Any(e => e.Verified))
            {
                throw new Fault(400, "This number is your only way to receive access codes.");
            }
            c.User.Phones.Remove(phone);
            return ToPhone(c.User, phone);
        }

        /// <summary>Sends a code to the number; entering it (profile/phone/auth) turns text messages on.</summary>
        private static IPhoneNumber SendPhoneCode(Call c)
        {
            var phone = FindPhone(c, c.Text("id"));
            if (!string.Equals(phone.Kind, "Mobile", StringComparison.OrdinalIgnoreCase))
            {
                throw new Fault(400, "Only a mobile number can receive text messages.");
            }
            phone.PendingCode = BankStore.NewCode();
            Console.WriteLine($"[bank] text message to {AuthenticationEndpoints.MaskPhone(phone.Number)} for {c.User.Username}: verification code {phone.PendingCode}");
            return ToPhone(c.User, phone);
        }

        private static IPhoneNumber VerifyPhone(Call c)
        {
            var phone = FindPhone(c, c.Text("id"));
            var code = c.Text("code")?.Trim();
            if (phone.PendingCode == null)
            {
                throw new Fault(400, "Request a verification code first.");
            }
            if (code != phone.PendingCode)
            {
                throw new Fault(400, "The verification code is not correct.", "code");
            }
            phone.PendingCode = null;
            phone.Verified = phone.SmsEnabled = true;
            return ToPhone(c.User, phone);
        }

        private static IPhoneNumber DisableSms(Call c)
        {
            var phone = FindPhone(c, c.Text("id"));
            phone.Verified = phone.SmsEnabled = false;
            return ToPhone(c.User, phone);
        }
    }
}
