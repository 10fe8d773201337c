// Stand-in for the bank's online service (stubs/BankService): transfers between the user's accounts.
using System;
using System.Collections.Generic;
using System.Linq;
using Bank.Online.Accounts;
using Bank.Online.Scheduling;
using Bank.Online.Transfer;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class TransferEndpoints
    {
        public static void Map(WebApplication app)
        {
            app.Api<TransferSetupOptions>("POST", "transfer/options", Options);
            app.Api<TransferScheduleResponse>("POST", "transfer", Schedule);
            app.Api<TransferSearchResponse>("POST", "transfer/scheduled", Scheduled);
            app.Api<TransferSearchResponse>("POST", "transfer/history", History);
            app.Api<TransferSetupResponse>("POST", "transfer/send", Send);
            app.Api<TransferUpdateResponse>("PUT", "transfer", Update);
            app.Api<TransferCancelResponse>("DELETE", "transfer", Cancel);
        }

        /// <summary>The nonce a setup carries back, so a send is tied to the options the user saw.</summary>
        public static string Nonce(Call c, string purpose)
        {
            var nonce = BankStore.NewToken();
            c.Session.Bag[purpose] = nonce;
            return nonce;
        }

        public static TransferSchedule ToSchedule(Call c, ScheduleRecord s) =>
            Contract.New<TransferSchedule>(new
            {
                Id = s.Id.ToString(),
                Nonce = s.Id.ToString(),
                s.Amount,
                FromAccount = Reference(c, s.From),
                ToAccount = Reference(c, s.To),
                s.Memo,
                Created = (DateTime?)s.Created,
                StateModified = (DateTime?)s.Modified,
                State = Enum.Parse<TaskScheduleState>(s.State),
                From = (DateTime?)s.Start,
                s.Thru,
                s.MaxOccurrences,
                ProcessedOccurrences = (int?)s.Occurrences.Count(o => o.State == "Complete"),
                Frequency = Enum.Parse<DateFrequency>(s.Frequency),
                Interval = (int?)s.Interval,
            });

        private static BankAccountReference Reference(Call c, int id)
        {
            var account = c.User.FindAccount(id);
            return account == null ? null : Mapping.Reference(c.Bank, c.User, account);
        }

        public static TaskOccurrenceState State(OccurrenceRecord o) => Enum.Parse<TaskOccurrenceState>(o.State);

        public static TransferOccurrence ToOccurrence(OccurrenceRecord o) =>
            o == null ? null : Contract.New<TransferOccurrence>(new
            {
                Id = o.Id.ToString(),
                Nonce = o.Id.ToString(),
                o.Amount,
                o.Memo,
                StateModified = (DateTime?)o.Modified,
                State = State(o),
                ScheduledFor = (DateTime?)o.Date,
                OriginallyFor = (DateTime?)o.OriginallyFor,
                StartedAt = o.CompletedAt,
                o.CompletedAt,
                o.Message,
            });

        private static TransferSetupOptions Options(Call c)
        {
            Scheduler.Run(c.Bank, c.User);
            var withAccounts = c.Text("accounts") != "false";
            var sources = new BankAccountReferenceCollection();
            var destinations = new BankAccountReferenceCollection();
            if (withAccounts)
            {
                foreach (var a in c.User.Accounts)
                {
                    var access = Mapping.Access(a).ToString();
                    if (access.Contains("TransferFrom") || access == "All") sources.Add(Mapping.Reference(c.Bank, c.User, a));
                    if (access.Contains("TransferTo") || access == "All") destinations.Add(Mapping.Reference(c.Bank, c.User, a));
                }
            }
            return Contract.Fill(new TransferSetupOptions(), new { Nonce = Nonce(c, "transfer"), Sources = sources, Destinations = destinations });
        }

        private static TransferSetupResponse Send(Call c)
        {
            var request = c.Require<TransferSetupRequest>("request");
            if (!int.TryParse(request.FromAccount, out var fromId) || c.User.FindAccount(fromId) == null)
            {
                throw new Fault(400, "Choose the account to transfer from.", "from_account");
            }
            if (!int.TryParse(request.ToAccount, out var toId) || c.User.FindAccount(toId) == null)
            {
                throw new Fault(400, "Choose the account to transfer to.", "to_account");
            }
            if (fromId == toId)
            {
                throw new Fault(400, "The accounts to transfer from and to must be different.", "to_account");
            }
            if (request.Amount == null || request.Amount <= 0)
            {
                throw new Fault(400, "Enter an amount greater than zero.", "amount");
            }
            var from = c.User.FindAccount(fromId);
            var start = (request.Schedule?.From ?? DateTime.Today).Date;
            if (start <= DateTime.Today && from.Balance < request.Amount)
            {
                throw new Fault(400, $"The transfer is more than the available balance of {from.Nickname} ({from.Balance:C}).", "amount");
            }
            var schedule = Scheduler.Create(c.Bank, c.User, "transfer", fromId, toId, request.Amount.Value, request.Memo, request.Schedule);
            var first = schedule.Occurrences.First();
            if (first.State == "Failed")
            {
                throw new Fault(400, first.Message, "amount");
            }
            return Contract.Fill(new TransferSetupResponse(), new { Schedule = ToSchedule(c, schedule), Occurrence = ToOccurrence(first) });
        }

        private static TransferSearchCollection Results(Call c, IEnumerable<(ScheduleRecord, OccurrenceRecord)> rows)
        {
            var list = new TransferSearchCollection();
            list.AddRange(rows.Select(r => Contract.New<TransferSearchResult>(new { Schedule = ToSchedule(c, r.Item1), Occurrence = ToOccurrence(r.Item2) })));
            return list;
        }

        /// <summary>Rows after the paging's "after" id, at most its max.</summary>
        public static List<(ScheduleRecord, OccurrenceRecord)> Page(List<(ScheduleRecord, OccurrenceRecord)> rows, string after, int? offset, int? max)
        {
            if (!string.IsNullOrEmpty(after))
            {
                var index = rows.FindIndex(r => r.Item2.Id.ToString() == after);
                rows = index < 0 ? rows : rows.Skip(index + 1).ToList();
            }
            return rows.Skip(offset ?? 0).Take(max ?? 50).ToList();
        }

        private static TransferSearchResponse Scheduled(Call c)
        {
            Scheduler.Run(c.Bank, c.User);
            var paging = c.Arg<TransferPaging>("paging");
            var rows = c.User.Schedules.Where(s => s.Kind == "transfer" && s.State == "Active")
                .Select(s => (s, Scheduler.Pending(s))).Where(r => r.Item2 != null).OrderBy(r => r.Item2.Date).ToList();
            return Contract.Fill(new TransferSearchResponse(), new { Transfers = Results(c, Page(rows, paging?.After, paging?.Offset, paging?.Max)) });
        }

        private static TransferSearchResponse History(Call c)
        {
            Scheduler.Run(c.Bank, c.User);
            var criteria = c.Arg<TransferSearchRequest>("criteria");
            var paging = c.Arg<TransferPaging>("paging");
            var rows = c.User.Schedules.Where(s => s.Kind == "transfer")
                .SelectMany(s => s.Occurrences.Where(o => o.State != "Pending").Select(o => (s, o)))
                .Where(r => criteria?.From == null || r.o.Date.Date >= criteria.From.Value.Date)
                .Where(r => criteria?.Thru == null || r.o.Date.Date <= criteria.Thru.Value.Date)
                .Where(r => criteria?.State == null || State(r.o) == (TaskOccurrenceState)criteria.State)
                .OrderByDescending(r => r.o.Modified).ToList();
            return Contract.Fill(new TransferSearchResponse(), new { Transfers = Results(c, Page(rows, paging?.After, paging?.Offset, paging?.Max)) });
        }

        /// <summary>One transfer: its schedule, the occurrence asked for, the dates still to come and what has happened.</summary>
        private static TransferScheduleResponse Schedule(Call c)
        {
            Scheduler.Run(c.Bank, c.User);
            var request = c.Require<TransferScheduleRequest>("request");
            var (s, o) = Scheduler.Find(c.User, "transfer", request.Id);
            var future = new FutureTransferCollection();
            var pending = Scheduler.Pending(s);
            if (pending != null)
            {
                var date = pending.Date;
                for (var i = 0; i < (request.Future ?? 3) && date != DateTime.MaxValue && (s.Thru == null || date <= s.Thru); i++)
                {
                    future.Add(Contract.New<FutureTransfer>(new { Id = pending.Id.ToString(), Nonce = pending.Id.ToString(), Amount = (decimal?)pending.Amount, pending.Memo, ScheduledFor = (DateTime?)date, OriginallyFor = (DateTime?)date }));
                    date = Scheduler.Next(s, date);
                }
            }
            var history = new TransferHistoryCollection();
            history.AddRange(s.Occurrences.Where(x => x.State != "Pending")
                .Where(x => request.From == null || x.Date >= request.From).Where(x => request.Thru == null || x.Date <= request.Thru)
                .OrderByDescending(x => x.Date).Select(ToOccurrence));
            return Contract.Fill(new TransferScheduleResponse(), new { Schedule = ToSchedule(c, s), Occurrence = ToOccurrence(o), Future = future, History = history });
        }

        private static TransferUpdateResponse Update(Call c)
        {
            var request = c.Require<TransferUpdateRequest>("request");
            var (s, o) = Scheduler.Find(c.User, "transfer", request.Id);
            if (o.State != "Pending")
            {
                throw new Fault(409, "Only a scheduled transfer that has not been processed can be changed.");
            }
            if (request.Amount != null && request.Amount <= 0)
            {
                throw new Fault(400, "Enter an amount greater than zero.", "amount");
            }
            if (request.ScheduledFor != null && request.ScheduledFor.Value.Date < DateTime.Today)
            {
                throw new Fault(400, "The date can't be in the past.", "scheduled_for");
            }
            var wholeSchedule = request.Scope != null && (TransferMaintenanceScope)request.Scope == TransferMaintenanceScope.Schedule;
            if (wholeSchedule)
            {
                s.Amount = request.Amount ?? s.Amount;
                s.Memo = request.Memo ?? s.Memo;
            }
            o.Amount = request.Amount ?? o.Amount;
            o.Memo = request.Memo ?? o.Memo;
            o.Date = request.ScheduledFor?.Date ?? o.Date;
            o.Modified = s.Modified = DateTime.Now;
            Scheduler.Run(c.Bank, c.User);
            return Contract.Fill(new TransferUpdateResponse(), new { Schedule = ToSchedule(c, s), Occurrence = ToOccurrence(o) });
        }

        private static TransferCancelResponse Cancel(Call c)
        {
            var request = c.Require<TransferCancelRequest>("request");
            var (s, o) = Scheduler.Find(c.User, "transfer", request.Id);
            var wholeSchedule = request.Scope == null || (TransferMaintenanceScope)request.Scope == TransferMaintenanceScope.Schedule;
            var next = Scheduler.Cancel(c.Bank, s, o, wholeSchedule);
            return Contract.Fill(new TransferCancelResponse(), new { Schedule = ToSchedule(c, s), Cancelled = ToOccurrence(o), Next = ToOccurrence(next) });
        }
    }
}
