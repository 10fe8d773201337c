// Stand-in for the bank's online service (stubs/BankService): the in-memory bank, seeded from bank.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;

namespace BankService
{
    /// <summary>
    /// The whole state of the stand-in bank. Every request works on it under <see cref="Gate"/>.
    /// </summary>
    public class BankStore
    {
        public object Gate { get; } = new object();

        public InstitutionRecord Institution { get; set; }
        public VersionRecord Version { get; set; }
        public int SessionMinutes { get; set; } = 15;
        public List<NoticeRecord> Notices { get; set; } = new List<NoticeRecord>();
        public List<BackgroundRecord> Backgrounds { get; set; } = new List<BackgroundRecord>();
        public List<UserRecord> Users { get; set; } = new List<UserRecord>();
        public List<BranchRecord> Branches { get; set; } = new List<BranchRecord>();
        public WesternUnionRecord WesternUnion { get; set; } = new WesternUnionRecord();

        /// <summary>When set, every endpoint answers as the service does during maintenance (503).</summary>
        public bool Maintenance { get; set; }

        private int _sequence = 10000;

        public int NextId() => ++_sequence;

        public static readonly JsonSerializerOptions SeedOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
        };

        /// <summary>The seed file beside the assembly (copied to the output folder).</summary>
        public static string DefaultSeedPath => Path.Combine(AppContext.BaseDirectory, "bank.json");

        public static BankStore Load(string path = null)
        {
            var store = JsonSerializer.Deserialize<BankStore>(File.ReadAllText(path ?? DefaultSeedPath), SeedOptions);
            foreach (var user in store.Users)
            {
                // Past bill payments of the seed become completed one-time schedules.
                foreach (var paid in user.PaidBills)
                {
                    var occurrence = new OccurrenceRecord
                    {
                        Id = store.NextId(), Date = paid.Date, OriginallyFor = paid.Date, Amount = paid.Amount, Memo = paid.Memo,
                        State = "Complete", CompletedAt = paid.Date, Modified = paid.Date,
                    };
                    user.Schedules.Add(new ScheduleRecord
                    {
                        Id = store.NextId(), Kind = "payment", From = paid.Account, To = paid.Payee, Amount = paid.Amount, Memo = paid.Memo,
                        Created = paid.Date, Modified = paid.Date, Start = paid.Date, Thru = paid.Date, MaxOccurrences = 1, State = "Complete",
                        Occurrences = { occurrence },
                    });
                }
                foreach (var account in user.Accounts)
                {
                    // Running balances are worked back from the current balance, newest first.
                    var running = account.Balance;
                    foreach (var t in account.Transactions.OrderByDescending(t => t.Date))
                    {
                        t.Balance = running;
                        running -= t.Amount;
                        t.Status ??= "Posted";
                    }
                }
            }
            return store;
        }

        public UserRecord FindUser(string username) =>
            string.IsNullOrWhiteSpace(username) ? null :
            Users.FirstOrDefault(u => string.Equals(u.Username, username.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>A numeric one-time code, made fresh for each request.</summary>
        public static string NewCode(int digits = 6) =>
            RandomNumberGenerator.GetInt32(0, (int)Math.Pow(10, digits)).ToString(new string('0', digits));

        public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
    }

    public class InstitutionRecord
    {
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Routing { get; set; }
    }

    public class VersionRecord
    {
        public string Current { get; set; }
        public string Obsolete { get; set; }
    }

    public class NoticeRecord
    {
        public string Id { get; set; }
        public string Platform { get; set; }
        public string Culture { get; set; }
        public string Severity { get; set; }
        public string Description { get; set; }
        public DateTime From { get; set; }
        public DateTime Thru { get; set; }
    }

    public class BackgroundRecord
    {
        public string Id { get; set; }
        public string Platform { get; set; }
        public string ContentType { get; set; }
        public DateTime From { get; set; }
        public DateTime Thru { get; set; }
        /// <summary>The image, base64.</summary>
        public string Data { get; set; }

        public byte[] Bytes => Convert.FromBase64String(Data);
        public string Hash => Convert.ToHexString(SHA256.HashData(Bytes)).ToLowerInvariant();
    }

    public class UserRecord
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>"question", "otp" or none: the challenge this user's sign-in asks for after the password.</summary>
        public string Challenge { get; set; }
        public List<QuestionRecord> Questions { get; set; } = new List<QuestionRecord>();
        public List<EmailRecord> Emails { get; set; } = new List<EmailRecord>();
        public List<PhoneRecord> Phones { get; set; } = new List<PhoneRecord>();
        public List<AccountRecord> Accounts { get; set; } = new List<AccountRecord>();
        public List<PayeeRecord> Payees { get; set; } = new List<PayeeRecord>();
        public List<CardRecord> Cards { get; set; } = new List<CardRecord>();
        public List<StatementRecord> Statements { get; set; } = new List<StatementRecord>();
        public List<RecipientRecord> P2pRecipients { get; set; } = new List<RecipientRecord>();
        public List<PaidBillRecord> PaidBills { get; set; } = new List<PaidBillRecord>();
        public List<WuTransferRecord> WuTransfers { get; set; } = new List<WuTransferRecord>();
        /// <summary>Postal addresses on file (the money transfer network's sender details).</summary>
        public List<AddressRecord> Addresses { get; set; } = new List<AddressRecord>();

        // State the service adds while it runs.
        public int FailedPasswords { get; set; }
        /// <summary>The one-time access code last sent to the user (as the console prints it).</summary>
        public string LastAccessCode { get; set; }
        public bool Locked { get; set; }
        public List<ScheduleRecord> Schedules { get; set; } = new List<ScheduleRecord>();
        public List<DepositRecord> Deposits { get; set; } = new List<DepositRecord>();
        public List<CredentialRecord> Credentials { get; set; } = new List<CredentialRecord>();
        /// <summary>The last temporary password sent for a forgotten password.</summary>
        public string TemporaryPassword { get; set; }
        /// <summary>Sign-in offers the user turned down ("biometrics", "email").</summary>
        public HashSet<string> DeclinedOffers { get; set; } = new HashSet<string>();
        public DateTime? EStatementsEnrolled { get; set; }
        public DateTime? DepositTermsAccepted { get; set; }
        public bool CardManagementEnrolled { get; set; }
        public DateTime? CreditScoreEnrolled { get; set; }
        public DateTime? CreditTermsAccepted { get; set; }
        public int SsnTries { get; set; }
        public bool CreditLocked { get; set; }
        /// <summary>The last four digits of the user's social security number, asked for on enrolment.</summary>
        public string SsnLast4 { get; set; }
        public List<CreditScoreRecord> CreditScores { get; set; } = new List<CreditScoreRecord>();

        public string FullName => $"{FirstName} {LastName}";
        public AccountRecord FindAccount(int id) => Accounts.FirstOrDefault(a => a.Id == id);
    }

    public class AddressRecord
    {
        public int Id { get; set; }
        public string Tag { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }

    public class QuestionRecord
    {
        public string Question { get; set; }
        public string Answer { get; set; }
    }

    public class EmailRecord
    {
        public int Id { get; set; }
        public string Address { get; set; }
        public string Nickname { get; set; }
        public bool Primary { get; set; }
        public bool Verified { get; set; }
        public string PendingCode { get; set; }
    }

    public class PhoneRecord
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Country { get; set; }
        public string Kind { get; set; }
        public string Usage { get; set; }
        public string Extension { get; set; }
        public bool Primary { get; set; }
        public bool Verified { get; set; }
        /// <summary>Text messages (one-time codes) may go to this number.</summary>
        public bool SmsEnabled { get; set; }
        public string PendingCode { get; set; }
    }

    public class AccountRecord
    {
        public int Id { get; set; }
        public string Nickname { get; set; }
        public string Number { get; set; }
        public string Family { get; set; }
        public string Product { get; set; }
        public string Category { get; set; }
        public DateTime Opened { get; set; }
        public decimal Balance { get; set; }
        public List<TransactionRecord> Transactions { get; set; } = new List<TransactionRecord>();
        /// <summary>Statements delivered online only (no paper).</summary>
        public bool Paperless { get; set; }

        public string Mask => Number.Length > 4 ? "x" + Number.Substring(Number.Length - 4) : Number;

        /// <summary>Books an amount (negative for a debit) and records it in the history.</summary>
        public TransactionRecord Post(decimal amount, string description, string type, DateTime? when = null)
        {
            Balance += amount;
            var t = new TransactionRecord
            {
                Id = $"T{Id}-{Guid.NewGuid():N}".Substring(0, 18),
                Date = when ?? DateTime.Now,
                Amount = amount,
                Description = description,
                Type = type,
                Balance = Balance,
                Status = "Posted",
            };
            Transactions.Add(t);
            return t;
        }
    }

    public class TransactionRecord
    {
        public string Id { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public int? Serial { get; set; }
        public decimal? Balance { get; set; }
        public string Status { get; set; }
    }

    public class PayeeRecord
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Account { get; set; }
        public string Nickname { get; set; }
        public string Category { get; set; }
    }

    public class CardRecord
    {
        public int Id { get; set; }
        public string Nickname { get; set; }
        public string Number { get; set; }
        public string NameOnCard { get; set; }
        public int Account { get; set; }
        /// <summary>Turned off: every use refused (the "all" restriction).</summary>
        public bool Off { get; set; }
        public bool BlockAtm { get; set; }
        public bool BlockInternational { get; set; }
        public bool BlockInStore { get; set; }
        public bool BlockOnline { get; set; }
        public decimal? Limit { get; set; }
        public string Mask => "XXXX-XXXX-XXXX-" + Number.Substring(Number.Length - 4);
    }

    public class StatementRecord
    {
        public string Id { get; set; }
        public int Account { get; set; }
        public DateTime PeriodStart { get; set; }
        public DateTime PeriodEnd { get; set; }
    }

    public class RecipientRecord
    {
        public int Id { get; set; }
        public string GivenName { get; set; }
        public string Surname { get; set; }
        public string Nickname { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public bool EmailNotifications { get; set; }
        public bool SmsNotifications { get; set; }
        public string SecurityQuestion { get; set; }
        public string SecurityAnswer { get; set; }
        public DateTime Created { get; set; }
        public DateTime? LastSent { get; set; }
        public string DisplayAs => Nickname ?? $"{GivenName} {Surname}";
    }

    /// <summary>A transfer or bill payment: one date or repeating, with its occurrences.</summary>
    public class ScheduleRecord
    {
        public int Id { get; set; }
        /// <summary>"transfer" or "payment".</summary>
        public string Kind { get; set; }
        public int From { get; set; }
        /// <summary>The account (transfer) or payee (payment) the money goes to.</summary>
        public int To { get; set; }
        public decimal Amount { get; set; }
        public string Memo { get; set; }
        public DateTime Created { get; set; }
        /// <summary>None, Daily, Weekly or Monthly.</summary>
        public string Frequency { get; set; } = "None";
        public int Interval { get; set; } = 1;
        public DateTime Start { get; set; }
        public DateTime? Thru { get; set; }
        public int? MaxOccurrences { get; set; }
        /// <summary>Active, Complete or Cancelled.</summary>
        public string State { get; set; } = "Active";
        public DateTime Modified { get; set; }
        public List<OccurrenceRecord> Occurrences { get; set; } = new List<OccurrenceRecord>();
    }

    public class OccurrenceRecord
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public DateTime OriginallyFor { get; set; }
        public decimal Amount { get; set; }
        public string Memo { get; set; }
        /// <summary>Pending, Complete, Cancelled or Failed.</summary>
        public string State { get; set; } = "Pending";
        public DateTime? CompletedAt { get; set; }
        public DateTime Modified { get; set; }
        public string Message { get; set; }
    }

    public class CreditScoreRecord
    {
        public DateTime Date { get; set; }
        public int Score { get; set; }
        public string Bureau { get; set; }
    }

    public class PaidBillRecord
    {
        public int Payee { get; set; }
        public int Account { get; set; }
        public decimal Amount { get; set; }
        public DateTime Date { get; set; }
        public string Memo { get; set; }
    }

    public class DepositRecord
    {
        public int Id { get; set; }
        public int Account { get; set; }
        public decimal Amount { get; set; }
        public string Memo { get; set; }
        public DateTime Date { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>A DepositStatusCode name: Review until it clears, then Complete (or Rejected).</summary>
        public string Status { get; set; }
        public string Message { get; set; }
        public string FrontType { get; set; }
        public string FrontData { get; set; }
        public string BackType { get; set; }
        public string BackData { get; set; }
        public string TransactionId { get; set; }
    }

    public class CredentialRecord
    {
        public int Id { get; set; }
        public string Device { get; set; }
        /// <summary>The tag (DeviceProfile.Tag) of the device that registered the credential.</summary>
        public string Tag { get; set; }
        public string Key { get; set; }
        public DateTime Created { get; set; }
    }

    public class BranchRecord
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Kind { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Hours { get; set; }
    }

    /// <summary>The money transfer network behind the bank: where money can go, at what rate and fee.</summary>
    public class WesternUnionRecord
    {
        public decimal Fee { get; set; }
        public decimal MaxAmount { get; set; }
        public List<WuCountry> Countries { get; set; } = new List<WuCountry>();
        public List<WuMembership> Memberships { get; set; } = new List<WuMembership>();
        /// <summary>Transfers sent to users of the bank, waiting to be received into an account.</summary>
        public List<WuIncoming> Incoming { get; set; } = new List<WuIncoming>();
    }

    public class WuCountry
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Currency { get; set; }
        public string CurrencyName { get; set; }
        public decimal Rate { get; set; }
        public List<WuCountry> Regions { get; set; } = new List<WuCountry>();
        public List<WuCountry> Places { get; set; } = new List<WuCountry>();
    }

    public class WuMembership
    {
        public string Number { get; set; }
        public string Owner { get; set; }
        public string GivenName { get; set; }
        public string Surname { get; set; }
        public decimal Points { get; set; }
        public bool Linked { get; set; }
    }

    public class WuIncoming
    {
        public string Mtcn { get; set; }
        public string To { get; set; }
        public string SenderGiven { get; set; }
        public string SenderSurname { get; set; }
        public string Country { get; set; }
        public decimal Amount { get; set; }
        public DateTime Sent { get; set; }
        public bool Received { get; set; }
    }

    public class WuTransferRecord
    {
        public int Id { get; set; }
        /// <summary>"send" or "receive".</summary>
        public string Direction { get; set; }
        public string Mtcn { get; set; }
        public int Account { get; set; }
        public decimal Amount { get; set; }
        public decimal Fee { get; set; }
        public decimal Rate { get; set; }
        public string Currency { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }
        public string Place { get; set; }
        public string GivenName { get; set; }
        public string Surname { get; set; }
        public string Membership { get; set; }
        /// <summary>The user's address (its id): the sender's on a send, where a received transfer is paid out.</summary>
        public string Address { get; set; }
        /// <summary>The sender's phone (its id) on a send.</summary>
        public string Phone { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        /// <summary>A MoneyTransferStatus name.</summary>
        public string Status { get; set; }
        public DateTime Created { get; set; }
        public DateTime? Completed { get; set; }
        public decimal Payout => Math.Round(Amount * Rate, 2);
    }
}
