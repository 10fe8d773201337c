// Stand-in for the bank's online service and its credit score provider (stubs/BankService): terms,
// enrolment checked against the last four digits of the user's SSN, the score history, and what
// in the user's banking helps or hurts it.
using System;
using System.Collections.Generic;
using System.Linq;
using Bank.Online.Enrollment;
using Bank.Vendors.CSID.Enrollment;
using Bank.Vendors.CSID.Score;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class CreditScoreEndpoints
    {
        public const int SsnAttempts = 3;

        public static void Map(WebApplication app)
        {
            app.Api<CreditScoreResponse>("GET", "credit_score/score", Score);
            app.Api<CreditScoreEnrollmentResponse>("POST", "credit_score/terms", Terms);
            app.Api<CreditScoreEnrollmentResponse>("POST", "credit_score/enroll", Enroll);
            app.Api<CreditScoreEnrollmentResponse>("POST", "credit_score/unenroll", Unenroll);
        }

        public static CreditScoreEnrollment Enrollment(UserRecord user) =>
            Contract.New<CreditScoreEnrollment>(new
            {
                Decision = user.CreditTermsAccepted != null ? OptInDecision.OptIn : OptInDecision.Undecided,
                AgreeToTerms = user.CreditTermsAccepted != null,
                LastChanged = user.CreditScoreEnrolled ?? user.CreditTermsAccepted,
                EnrollmentUtc = user.CreditScoreEnrolled?.ToUniversalTime(),
                IsLocked = user.CreditLocked,
            });

        private static string Nonce(UserRecord user) => "credit-" + user.Username;

        private static CreditScoreEnrollmentResponse Answer(UserRecord user, bool? invalidSsn = null) =>
            Contract.Fill(new CreditScoreEnrollmentResponse(), new
            {
                Nonce = Nonce(user),
                InvalidLast4Ssn = invalidSsn,
                IsLocked = user.CreditLocked,
                Enrollment = Enrollment(user),
                SystemProtection = AccountEndpoints.Open(),
            });

        private static CreditScoreEnrollmentResponse Terms(Call c)
        {
            var request = c.Require<CreditScoreEnrollmentRequest>("request");
            var decision = request.Decision == null ? OptInDecision.Undecided : (OptInDecision)request.Decision;
            if (decision == OptInDecision.Undecided)
            {
                throw new Fault(400, "Accept or decline the credit score terms.", "decision");
            }
            c.User.CreditTermsAccepted = decision == OptInDecision.OptIn ? DateTime.Now : (DateTime?)null;
            return Answer(c.User);
        }

        private static CreditScoreEnrollmentResponse Enroll(Call c)
        {
            var request = c.Require<CreditScoreEnrollmentRequest>("request");
            if (c.User.CreditTermsAccepted == null)
            {
                throw new Fault(400, "Accept the credit score terms first.");
            }
            if (c.User.CreditLocked)
            {
                throw new Fault(403, "Credit score enrolment is locked. Please call us.");
            }
            var digits = new string((request.SSN ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digits.Length < 4 || !digits.EndsWith(c.User.SsnLast4))
            {
                c.User.CreditLocked = ++c.User.SsnTries >= SsnAttempts;
                return Answer(c.User, true);
            }
            c.User.SsnTries = 0;
            c.User.CreditScoreEnrolled = DateTime.Now;
            Console.WriteLine($"[bank] {c.User.Username} enrolled in credit score");
            return Answer(c.User, false);
        }

        private static CreditScoreEnrollmentResponse Unenroll(Call c)
        {
            if (c.Text("nonce") != Nonce(c.User))
            {
                throw new Fault(400, "The request is out of date. Open credit score again.", "nonce");
            }
            c.User.CreditScoreEnrolled = null;
            c.User.CreditTermsAccepted = null;
            return Answer(c.User);
        }

        private static CreditScoreResponse Score(Call c)
        {
            if (c.User.CreditScoreEnrolled == null)
            {
                throw new Fault(400, "Enroll in credit score to see your score.");
            }
            var (positive, negative) = Factors(c.User);
            var history = c.User.CreditScores.OrderBy(s => s.Date).Select(s => Contract.New<CreditScore>(new
            {
                s.Date,
                s.Score,
                s.Bureau,
                PositiveFactors = positive,
                NegativeFactors = negative,
            })).ToList();
            return Contract.Fill(new CreditScoreResponse(), new { ErrorGettingData = false, ScoreHistory = history, SystemProtection = AccountEndpoints.Open() });
        }

        /// <summary>What in the user's banking helps or hurts the score.</summary>
        private static (List<ScoreFactor>, List<ScoreFactor>) Factors(UserRecord user)
        {
            var positive = new List<ScoreFactor>();
            var negative = new List<ScoreFactor>();
            var paid = user.Schedules.Count(s => s.Kind == "payment" && s.Occurrences.Any(o => o.State == "Complete"));
            var failed = user.Schedules.Sum(s => s.Occurrences.Count(o => o.State == "Failed"));
            var savings = user.Accounts.Where(Mapping.IsSavings).Sum(a => a.Balance);
            var years = (DateTime.Today - user.Accounts.Min(a => a.Opened)).TotalDays / 365.25;
            if (paid > 0)
                positive.Add(Factor(10, "Bills paid on time", $"{paid} bill payment(s) were made on time.", "Keep paying every bill by its due date."));
            if (years >= 5)
                positive.Add(Factor(11, "Long banking history", $"Your oldest account is {years:0} years old.", "Keep your oldest accounts open."));
            if (savings >= 5000)
                positive.Add(Factor(12, "Healthy savings", "Your savings cover several months of expenses.", "Keep adding to savings."));
            if (failed > 0)
                negative.Add(Factor(20, "Missed payments", $"{failed} scheduled payment(s) failed for insufficient funds.", "Keep enough money in the account you pay from."));
            if (savings < 5000)
                negative.Add(Factor(21, "Low savings", "Your savings are below three months of expenses.", "Set up a recurring transfer to savings."));
            if (years < 5)
                negative.Add(Factor(22, "Short banking history", "Your accounts are fairly new.", "Time helps: keep accounts in good standing."));
            return (positive, negative);
        }

        private static ScoreFactor Factor(int code, string text, string details, string tip) =>
            Contract.New<ScoreFactor>(new { Code = code, ShortDescription = text, DetailedDescription = details, ScoreTip = tip });
    }
}
