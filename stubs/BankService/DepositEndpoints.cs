// Stand-in for the bank's online service (stubs/BankService): mobile check deposit. A deposit is
// held for review as a pending credit, and clears (posts) a few minutes later.
using System;
using System.Linq;
using Bank.Online.Deposits;
using Bank.Online.Transactions;
using Enterprise.ServiceModel;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class DepositEndpoints
    {
        public const decimal DailyLimit = 5000m;
        public const decimal MonthlyLimit = 20000m;
        public static readonly TimeSpan ReviewTime = TimeSpan.FromMinutes(2);

        public static void Map(WebApplication app)
        {
            // One route for the list, the search and one deposit (with or without its images).
            app.Api("POST", "deposit", c => c.Has("id") ? typeof(DepositResponse) : typeof(DepositSearchResponse),
                    c => c.Has("id") ? Get(c) : (IAck)Search(c));
            app.Api<DepositResponse>("POST", "deposit/submit", Submit);
            app.Api<DepositProfileResponse>("GET", "deposit/profile", Profile);
            app.Api<DepositProfileResponse>("POST", "deposit/terms/accept", AcceptTerms);
        }

        /// <summary>Deposits under review that have waited long enough clear and post.</summary>
        public static void Run(UserRecord user)
        {
            foreach (var d in user.Deposits.Where(d => d.Status == "Review" && DateTime.Now - d.Date >= ReviewTime))
            {
                d.Status = "Complete";
                d.Modified = DateTime.Now;
                var t = user.FindAccount(d.Account)?.Transactions.FirstOrDefault(x => x.Id == d.TransactionId);
                if (t != null)
                {
                    t.Status = "Posted";
                }
                Console.WriteLine($"[bank] {user.Username}: deposit {d.Id} of {d.Amount:0.00} cleared");
            }
        }

        private static Deposit ToDeposit(Call c, DepositRecord d)
        {
            var account = c.User.FindAccount(d.Account);
            return Contract.New<Deposit>(new
            {
                Id = d.Id.ToString(),
                Nonce = d.Id.ToString(),
                Account = account == null ? null : Mapping.Reference(c.Bank, c.User, account),
                d.Amount,
                OriginalAmount = (decimal?)d.Amount,
                d.Memo,
                Status = Contract.New<DepositStatus>(new { Code = Enum.Parse<DepositStatusCode>(d.Status), ReferenceCode = "MD" + d.Id, d.Message, UnderSystemReview = (bool?)(d.Status == "Review") }),
                CreatedOn = d.Date,
                SubmittedOn = (DateTime?)d.Date,
                LastModified = (DateTime?)d.Modified,
                LastReviewed = d.Status == "Review" ? null : (DateTime?)d.Modified,
            });
        }

        private static DepositSearchResponse Search(Call c)
        {
            var paging = c.Arg<ResponsePaging>("paging");
            var all = c.User.Deposits.OrderByDescending(d => d.Date).ToList();
            var offset = paging?.Offset ?? 0;
            var max = paging?.Max ?? 25;
            var list = new DepositCollection();
            list.AddRange(all.Skip(offset).Take(max).Select(d => ToDeposit(c, d)));
            return Contract.Fill(new DepositSearchResponse(), new { IsEnd = (bool?)(offset + max >= all.Count), Deposits = list });
        }

        private static DepositResponse Get(Call c)
        {
            var id = c.Text("id");
            var d = c.User.Deposits.FirstOrDefault(x => x.Id.ToString() == id) ?? throw new Fault(404, "The deposit was not found.", "id");
            var images = c.Text("side") == "both";
            return Contract.Fill(new DepositResponse(), new
            {
                Deposit = ToDeposit(c, d),
                FrontImage = images ? Contract.New<DepositImage>(new { ContentType = d.FrontType, Data = d.FrontData }) : null,
                BackImage = images ? Contract.New<DepositImage>(new { ContentType = d.BackType, Data = d.BackData }) : null,
            });
        }

        private static DepositResponse Submit(Call c)
        {
            var request = c.Require<DepositRequest>("request");
            if (c.User.DepositTermsAccepted == null)
            {
                throw new Fault(400, "Accept the mobile deposit terms first.");
            }
            var account = request.Account == null ? null : c.User.FindAccount(request.Account.Value);
            if (account == null)
            {
                throw new Fault(400, "Choose the account to deposit to.", "account");
            }
            if (request.Amount == null || request.Amount <= 0)
            {
                throw new Fault(400, "Enter the amount of the check.", "amount");
            }
            CheckImage(request.FrontImage, "front_image", "the front");
            CheckImage(request.BackImage, "back_image", "the back");
            var today = c.User.Deposits.Where(d => d.Date.Date == DateTime.Today && d.Status != "Rejected").Sum(d => d.Amount);
            if (today + request.Amount > DailyLimit)
            {
                throw new Fault(400, $"Deposits are limited to {DailyLimit:C} a day; {DailyLimit - today:C} is left today.", "amount");
            }
            var month = ThisMonth(c.User);
            if (month + request.Amount > MonthlyLimit)
            {
                throw new Fault(400, $"Deposits are limited to {MonthlyLimit:C} a month; {MonthlyLimit - month:C} is left this month.", "amount");
            }
            var t = account.Post(request.Amount.Value, "MOBILE DEPOSIT" + (string.IsNullOrWhiteSpace(request.Memo) ? string.Empty : " - " + request.Memo), "Deposit");
            t.Status = "Pending";
            var record = new DepositRecord
            {
                Id = c.Bank.NextId(), Account = account.Id, Amount = request.Amount.Value, Memo = request.Memo,
                Date = DateTime.Now, Modified = DateTime.Now, Status = "Review", Message = "Your deposit is being reviewed.",
                FrontType = request.FrontImage.ContentType, FrontData = request.FrontImage.Data,
                BackType = request.BackImage.ContentType, BackData = request.BackImage.Data, TransactionId = t.Id,
            };
            c.User.Deposits.Add(record);
            Console.WriteLine($"[bank] {c.User.Username}: deposit {record.Id} of {record.Amount:0.00} to {account.Nickname} received");
            return Contract.Fill(new DepositResponse(), new { Deposit = ToDeposit(c, record) });
        }

        private static decimal ThisMonth(UserRecord user) =>
            user.Deposits.Where(d => d.Date.Year == DateTime.Today.Year && d.Date.Month == DateTime.Today.Month && d.Status != "Rejected").Sum(d => d.Amount);

        /// <summary>The mobile deposit limits of every account, as the app shows and checks them before it submits.</summary>
        public static TransactionSettingsCollection Limits()
        {
            var limits = new TransactionSettingsCollection();
            limits.Add(Contract.New<TransactionSettings>(new
            {
                Transaction = OnlineTransactionType.RemoteDeposit,
                DailyAmount = (decimal?)DailyLimit,
                MonthlyAmount = (decimal?)MonthlyLimit,
            }));
            return limits;
        }

        private static void CheckImage(DepositImage image, string field, string side)
        {
            var bytes = image?.DecodeData();
            if (bytes == null || bytes.Length == 0)
            {
                throw new Fault(400, $"Take a picture of {side} of the check.", field);
            }
            if (bytes.Length < 16 || image.ContentType == null || !image.ContentType.StartsWith("image/"))
            {
                throw new Fault(400, $"The picture of {side} of the check could not be read.", field);
            }
        }

        private static DepositProfileResponse Profile(Call c) =>
            Contract.Fill(new DepositProfileResponse(), new
            {
                Profile = Contract.New<DepositProfile>(new { TermsAccepted = c.User.DepositTermsAccepted, Nonce = TransferEndpoints.Nonce(c, "deposit"), SystemProtection = AccountEndpoints.Open() }),
            });

        private static DepositProfileResponse AcceptTerms(Call c)
        {
            c.User.DepositTermsAccepted ??= DateTime.Now;
            return Profile(c);
        }
    }
}
