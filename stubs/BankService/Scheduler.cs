// Stand-in for the bank's online service (stubs/BankService): scheduled transfers and bill payments.
// An occurrence due today or earlier is carried out when the user's data is next read; a repeating
// schedule then gets its next occurrence.
using System;
using System.Linq;
using Bank.Online.Scheduling;

namespace BankService
{
    public static class Scheduler
    {
        public static DateTime Next(ScheduleRecord s, DateTime date)
        {
            var interval = Math.Max(1, s.Interval);
            switch (s.Frequency)
            {
                case "Daily": return date.AddDays(interval);
                case "Weekly": return date.AddDays(7 * interval);
                case "Monthly": return date.AddMonths(interval);
                default: return DateTime.MaxValue;
            }
        }

        public static OccurrenceRecord Pending(ScheduleRecord s) =>
            s.Occurrences.Where(o => o.State == "Pending").OrderBy(o => o.Date).FirstOrDefault();

        /// <summary>Sets up a schedule from the app's request, with its first occurrence, and carries out what is due.</summary>
        public static ScheduleRecord Create(BankStore bank, UserRecord user, string kind, int from, int to, decimal amount, string memo, TaskScheduleRequest request)
        {
            var start = (request?.From ?? DateTime.Today).Date;
            if (start < DateTime.Today)
            {
                throw new Fault(400, "The date can't be in the past.", "from");
            }
            var frequency = request?.Frequency == null ? "None" : ((DateFrequency)request.Frequency).ToString();
            if (request?.Thru != null && frequency != "None" && request.Thru.Value.Date < start)
            {
                throw new Fault(400, "The end date must be after the start date.", "thru");
            }
            var schedule = new ScheduleRecord
            {
                Id = bank.NextId(),
                Kind = kind,
                From = from,
                To = to,
                Amount = amount,
                Memo = memo,
                Created = DateTime.Now,
                Modified = DateTime.Now,
                Frequency = frequency,
                Interval = request?.Interval ?? 1,
                Start = start,
                Thru = frequency == "None" ? start : request?.Thru?.Date,
                MaxOccurrences = frequency == "None" ? 1 : request?.MaxOccurrences,
            };
            schedule.Occurrences.Add(NewOccurrence(bank, schedule, start));
            user.Schedules.Add(schedule);
            Run(bank, user);
            return schedule;
        }

        private static OccurrenceRecord NewOccurrence(BankStore bank, ScheduleRecord s, DateTime date) => new OccurrenceRecord
        {
            Id = bank.NextId(),
            Date = date,
            OriginallyFor = date,
            Amount = s.Amount,
            Memo = s.Memo,
            Modified = DateTime.Now,
        };

        /// <summary>Carries out every occurrence that has come due.</summary>
        public static void Run(BankStore bank, UserRecord user)
        {
            DepositEndpoints.Run(user);
            foreach (var s in user.Schedules.Where(s => s.State == "Active").ToList())
            {
                OccurrenceRecord due;
                while (s.State == "Active" && (due = Pending(s)) != null && due.Date.Date <= DateTime.Today)
                {
                    Execute(user, s, due);
                    PlanNext(bank, s, due.OriginallyFor);
                }
            }
        }

        /// <summary>Adds the next occurrence of a repeating schedule, or completes the schedule.</summary>
        public static void PlanNext(BankStore bank, ScheduleRecord s, DateTime after)
        {
            if (Pending(s) != null)
            {
                return;
            }
            var next = Next(s, after);
            var count = s.Occurrences.Count(o => o.State != "Cancelled");
            if (next == DateTime.MaxValue || (s.Thru != null && next > s.Thru.Value) || (s.MaxOccurrences != null && count >= s.MaxOccurrences))
            {
                s.State = "Complete";
                return;
            }
            s.Occurrences.Add(NewOccurrence(bank, s, next));
        }

        private static void Execute(UserRecord user, ScheduleRecord s, OccurrenceRecord o)
        {
            o.Modified = DateTime.Now;
            var from = user.FindAccount(s.From);
            if (from == null || from.Balance < o.Amount)
            {
                o.State = "Failed";
                o.Message = "Insufficient funds in the account.";
                return;
            }
            if (s.Kind == "transfer")
            {
                var to = user.FindAccount(s.To);
                from.Post(-o.Amount, $"TRANSFER TO {to.Nickname} {to.Mask}" + Memo(o), "Transfer");
                to.Post(o.Amount, $"TRANSFER FROM {from.Nickname} {from.Mask}" + Memo(o), "Transfer");
            }
            else
            {
                var payee = user.Payees.First(p => p.Id == s.To);
                from.Post(-o.Amount, $"BILL PAYMENT {payee.Name}" + Memo(o), "Bill Payment");
            }
            o.State = "Complete";
            o.CompletedAt = DateTime.Now;
            Console.WriteLine($"[bank] {user.Username}: {s.Kind} {s.Id} of {o.Amount:0.00} carried out");
        }

        private static string Memo(OccurrenceRecord o) => string.IsNullOrWhiteSpace(o.Memo) ? string.Empty : " - " + o.Memo;

        /// <summary>The schedule and occurrence an id names: the app sends an occurrence's id (or a schedule's).</summary>
        public static (ScheduleRecord, OccurrenceRecord) Find(UserRecord user, string kind, string id)
        {
            foreach (var s in user.Schedules.Where(s => s.Kind == kind))
            {
                var o = s.Occurrences.FirstOrDefault(x => x.Id.ToString() == id);
                if (o != null)
                {
                    return (s, o);
                }
                if (s.Id.ToString() == id)
                {
                    return (s, Pending(s) ?? s.Occurrences.Last());
                }
            }
            throw new Fault(404, kind == "transfer" ? "The transfer was not found." : "The payment was not found.", "id");
        }

        /// <summary>Cancels one pending occurrence (a repeating schedule goes on) or the whole schedule.</summary>
        public static OccurrenceRecord Cancel(BankStore bank, ScheduleRecord s, OccurrenceRecord o, bool wholeSchedule)
        {
            if (o.State != "Pending")
            {
                throw new Fault(409, "Only a scheduled item that has not been processed can be cancelled.");
            }
            o.State = "Cancelled";
            o.Modified = DateTime.Now;
            s.Modified = DateTime.Now;
            if (wholeSchedule || s.Frequency == "None")
            {
                foreach (var other in s.Occurrences.Where(x => x.State == "Pending"))
                {
                    other.State = "Cancelled";
                }
                s.State = "Cancelled";
                return null;
            }
            PlanNext(bank, s, o.OriginallyFor);
            return Pending(s);
        }
    }
}
