// Stand-in for the bank's online service (stubs/BankService): bill payments to the user's payees.
using System;
using System.Collections.Generic;
using System.Linq;
using Bank.Online.Accounts;
using Bank.Online.Payments;
using Bank.Online.Scheduling;
using Microsoft.AspNetCore.Builder;
using PaymentOccurrence = Bank.Online.Payments.PaymentOccurrence;

namespace BankService
{
    public static class PaymentEndpoints
    {
        /// <summary>Business days a payment takes to reach the payee.</summary>
        public const int LeadDays = 2;

        public static void Map(WebApplication app)
        {
            app.Api<PaymentSearchResponse>("GET", "payment/search", Search);
            app.Api<PaymentSearchResponse>("GET", "payment/scheduled", Scheduled);
            app.Api<PaymentSearchResponse>("GET", "payment/history", History);
            app.Api<PaymentSetupOptionsResponse>("GET", "payment/options", Options);
            app.Api<PaymentSetupResponse>("POST", "payment/send", Send);
            app.Api<PaymentProfileResponse>("GET", "payment/profile", Profile);
            app.Api<PaymentSearchResponse>("GET", "payment/detail", Detail);
            app.Api<PayeeSearchResponse>("GET", "payment/payee", Payees);
            app.Api<PaymentCancelResponse>("DELETE", "payment", Cancel);
        }

        private static IEnumerable<ScheduleRecord> Schedules(Call c) => c.User.Schedules.Where(s => s.Kind == "payment");

        private static Payee ToPayee(Call c, PayeeRecord p)
        {
            var last = Schedules(c).Where(s => s.To == p.Id).SelectMany(s => s.Occurrences.Where(o => o.State == "Complete").Select(o => (s, o)))
                .OrderByDescending(r => r.o.CompletedAt).FirstOrDefault();
            return Contract.New<Payee>(new
            {
                Id = p.Id.ToString(),
                p.Name,
                p.Nickname,
                AccountNumber = p.Account,
                LastPayment = last.o == null ? null : ToOccurrence(last.o),
                CutOffTime = (DateTime?)DateTime.Today.AddHours(16),
                LeadDays = (int?)LeadDays,
                IsPastCutOffTime = (bool?)(DateTime.Now.Hour >= 16),
                HasMemo = (bool?)true,
            });
        }

        private static PaymentSchedule ToSchedule(Call c, ScheduleRecord s)
        {
            var account = c.User.FindAccount(s.From);
            return Contract.New<PaymentSchedule>(new
            {
                Id = s.Id.ToString(),
                Payee = ToPayee(c, c.User.Payees.First(p => p.Id == s.To)),
                FromAccount = account == null ? null : Mapping.Reference(c.Bank, c.User, account),
                s.Amount,
                s.Memo,
                Created = (DateTime?)s.Created,
                Modified = (DateTime?)s.Modified,
                StateModified = (DateTime?)s.Modified,
                State = Enum.Parse<TaskScheduleState>(s.State),
                From = (DateTime?)s.Start,
                s.Thru,
                s.MaxOccurrences,
                ProcessedOccurrences = (int?)s.Occurrences.Count(o => o.State == "Complete"),
                Frequency = Enum.Parse<DateFrequency>(s.Frequency),
                Interval = (int?)s.Interval,
            });
        }

        private static PaymentOccurrence ToOccurrence(OccurrenceRecord o)
        {
            if (o == null)
            {
                return null;
            }
            var outcome = o.State switch
            {
                "Complete" => PaymentOutcomeType.Completed,
                "Cancelled" => PaymentOutcomeType.Canceled,
                "Failed" => PaymentOutcomeType.InsufficientFunds,
                _ => PaymentOutcomeType.Scheduled,
            };
            return Contract.New<PaymentOccurrence>(new
            {
                Id = o.Id.ToString(),
                Nonce = o.Id.ToString(),
                o.Amount,
                o.Memo,
                ScheduleType = PaymentScheduleType.StartDate,
                DeliverBy = (DateTime?)DeliverBy(o.Date),
                Created = (DateTime?)o.OriginallyFor,
                Modified = (DateTime?)o.Modified,
                StateModified = (DateTime?)o.Modified,
                Outcome = Contract.New<PaymentOutcome>(new { Name = outcome.ToString(), Type = outcome }),
                State = TransferEndpoints.State(o),
                ScheduledFor = (DateTime?)o.Date,
                OriginallyFor = (DateTime?)o.OriginallyFor,
                StartedAt = o.CompletedAt,
                o.CompletedAt,
                o.Message,
            });
        }

        public static DateTime DeliverBy(DateTime date)
        {
            var d = date.Date;
            for (var added = 0; added < LeadDays;)
            {
                d = d.AddDays(1);
                if (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday)
                {
                    added++;
                }
            }
            return d;
        }

        private static PaymentSearchResponse Results(Call c, IEnumerable<(ScheduleRecord, OccurrenceRecord)> rows, string pagingArg = "paging")
        {
            var paging = c.Arg<PaymentPaging>(pagingArg);
            var page = TransferEndpoints.Page(rows.ToList(), paging?.After, paging?.Offset, paging?.Max);
            var list = new PaymentSearchCollection();
            list.AddRange(page.Select(r => Contract.New<PaymentSearchResult>(new { Schedule = ToSchedule(c, r.Item1), Occurrence = ToOccurrence(r.Item2) })));
            return Contract.Fill(new PaymentSearchResponse(), new { Payments = list });
        }

        private static IEnumerable<(ScheduleRecord, OccurrenceRecord)> Upcoming(Call c) =>
            Schedules(c).Where(s => s.State == "Active").Select(s => (s, Scheduler.Pending(s))).Where(r => r.Item2 != null).OrderBy(r => r.Item2.Date);

        private static IEnumerable<(ScheduleRecord, OccurrenceRecord)> Past(Call c, PaymentSearchRequest criteria) =>
            Schedules(c).SelectMany(s => s.Occurrences.Where(o => o.State != "Pending").Select(o => (s, o)))
                .Where(r => criteria?.From == null || r.o.Date.Date >= criteria.From.Value.Date)
                .Where(r => criteria?.Thru == null || r.o.Date.Date <= criteria.Thru.Value.Date)
                .Where(r => criteria?.State == null || TransferEndpoints.State(r.o) == (TaskOccurrenceState)criteria.State)
                .OrderByDescending(r => r.o.Modified);

        private static PaymentSearchResponse Search(Call c) => Results(c, Upcoming(c).Concat(Past(c, null)));

        private static PaymentSearchResponse Scheduled(Call c) => Results(c, Upcoming(c));

        private static PaymentSearchResponse History(Call c) => Results(c, Past(c, c.Arg<PaymentSearchRequest>("criteria")));

        /// <summary>One payment: its occurrences, the one asked for first.</summary>
        private static PaymentSearchResponse Detail(Call c)
        {
            var request = c.Require<PaymentRequest>("request");
            var (s, o) = Scheduler.Find(c.User, "payment", request.Id);
            var rows = new List<(ScheduleRecord, OccurrenceRecord)> { (s, o) };
            rows.AddRange(s.Occurrences.Where(x => x != o)
                .Where(x => request.From == null || x.Date >= request.From).Where(x => request.Thru == null || x.Date <= request.Thru)
                .OrderByDescending(x => x.Date).Select(x => (s, x)));
            return Results(c, rows);
        }

        private static BankAccountReferenceCollection FundingAccounts(Call c)
        {
            var list = new BankAccountReferenceCollection();
            list.AddRange(c.User.Accounts.Where(a => Mapping.Access(a).HasFlag(Mapping.Flags<Bank.Online.Security.FeatureAccess>("BillPay")))
                .Select(a => Mapping.Reference(c.Bank, c.User, a)));
            return list;
        }

        private static PaymentSetupOptionsResponse Options(Call c)
        {
            var withAccounts = c.Text("accounts") != "false";
            return Contract.Fill(new PaymentSetupOptionsResponse(), new
            {
                Nonce = TransferEndpoints.Nonce(c, "payment"),
                FundingAccounts = withAccounts ? FundingAccounts(c) : new BankAccountReferenceCollection(),
            });
        }

        private static PaymentProfileResponse Profile(Call c) =>
            Contract.Fill(new PaymentProfileResponse(), new
            {
                Profile = Contract.New<PaymentProfile>(new { Id = "billpay-" + c.User.Username, IsEnrolled = true, EnrolledOn = (DateTime?)c.User.Accounts.Min(a => a.Opened), SystemProtection = AccountEndpoints.Open() }),
                FundingAccounts = FundingAccounts(c),
            });

        private static PayeeSearchResponse Payees(Call c)
        {
            var list = new PayeeCollection();
            list.AddRange(c.User.Payees.OrderBy(p => p.Nickname ?? p.Name).Select(p => ToPayee(c, p)));
            return Contract.Fill(new PayeeSearchResponse(), new { Payees = list });
        }

        private static PaymentSetupResponse Send(Call c)
        {
            var request = c.Require<PaymentSetupRequest>("request");
            if (!int.TryParse(request.FundingAccount, out var fromId) || c.User.FindAccount(fromId) == null)
            {
                throw new Fault(400, "Choose the account to pay from.", "funding_account");
            }
            if (!int.TryParse(request.Payee, out var payeeId) || c.User.Payees.All(p => p.Id != payeeId))
            {
                throw new Fault(400, "Choose a payee.", "payee");
            }
            if (request.Amount == null || request.Amount <= 0)
            {
                throw new Fault(400, "Enter an amount greater than zero.", "amount");
            }
            var from = c.User.FindAccount(fromId);
            var start = (request.Schedule?.From ?? DateTime.Today).Date;
            if (start <= DateTime.Today && from.Balance < request.Amount)
            {
                throw new Fault(400, $"The payment is more than the available balance of {from.Nickname} ({from.Balance:C}).", "amount");
            }
            var schedule = Scheduler.Create(c.Bank, c.User, "payment", fromId, payeeId, request.Amount.Value, request.Memo, request.Schedule);
            var first = schedule.Occurrences.First();
            return Contract.Fill(new PaymentSetupResponse(), new
            {
                Confirmation = $"BP{first.Id}",
                Schedule = ToSchedule(c, schedule),
                Occurrence = ToOccurrence(first),
            });
        }

        private static PaymentCancelResponse Cancel(Call c)
        {
            var request = c.Require<PaymentCancelRequest>("request");
            var (s, o) = Scheduler.Find(c.User, "payment", request.Id);
            var wholeSchedule = request.Scope == null || (PaymentMaintenanceScope)request.Scope == PaymentMaintenanceScope.Schedule;
            var next = Scheduler.Cancel(c.Bank, s, o, wholeSchedule);
            return Contract.Fill(new PaymentCancelResponse(), new { Schedule = ToSchedule(c, s), Cancelled = ToOccurrence(o), Next = ToOccurrence(next) });
        }
    }
}
