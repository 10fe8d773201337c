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

        /// <summary>
        /// What in the user's banking helps or hurts the score: eight factors rated from the user's
        /// data; the four rated best are the positive factors (told as strengths), the four rated
        /// worst the negative ones (told as what to work on); the provider always reports four of each.
        /// </summary>
        private static (List<ScoreFactor>, List<ScoreFactor>) Factors(UserRecord user)
        {
            var paid = user.Schedules.Count(s => s.Kind == "payment" && s.Occurrences.Any(o => o.State == "Complete"));
            var failed = user.Schedules.Sum(s => s.Occurrences.Count(o => o.State == "Failed"));
            var savings = user.Accounts.Where(Mapping.IsSavings).Sum(a => a.Balance);
            var years = (DateTime.Today - user.Accounts.Min(a => a.Opened)).TotalDays / 365.25;
            var overdrawn = user.Accounts.Count(a => a.Balance < 0);
            var deposits = user.Accounts.SelectMany(a => a.Transactions).Count(t => t.Amount > 0 && t.Date >= DateTime.Today.AddDays(-90));
            var scores = user.CreditScores.OrderBy(s => s.Date).Select(s => s.Score).ToList();
            var trend = scores.Count > 1 ? scores[^1] - scores[^2] : 0;
            var rated = new List<(double rating, int code, ScoreFactor good, ScoreFactor bad)>
            {
                Rated(10, paid - 3.0 * failed, ("Bills paid on time", $"{paid} bill payment(s) were made on time."), ("Payment history", $"{paid} bill payment(s) on time, {failed} scheduled payment(s) failed."), "Keep enough money in the account you pay from."),
                Rated(11, years - 5, ("Long banking history", $"Your oldest account is {years:0} years old."), ("Length of banking history", $"Your oldest account is {years:0} year(s) old."), "Keep your oldest accounts open."),
                Rated(12, (double)savings / 1000 - 5, ("Healthy savings", $"Your savings of {savings:0.00} cover several months of expenses."), ("Savings balance", $"Your savings of {savings:0.00} could cover more months of expenses."), "Set up a recurring transfer to savings."),
                Rated(13, user.Accounts.Count - 2, ("Several accounts in good standing", $"You keep {user.Accounts.Count} accounts with us."), ("Few accounts", $"You keep {user.Accounts.Count} account(s) with us."), "A mix of accounts in good standing helps."),
                Rated(14, 1 - 3.0 * overdrawn, ("No overdrawn accounts", "None of your accounts is overdrawn."), ("Overdrawn accounts", $"{overdrawn} account(s) overdrawn."), "Bring overdrawn accounts back above zero."),
                Rated(15, deposits - 2, ("Regular deposits", $"{deposits} deposit(s) in the last 90 days."), ("Few recent deposits", $"{deposits} deposit(s) in the last 90 days."), "Regular income deposits show stability."),
                Rated(16, trend, ("Score rising", $"Your score changed by {trend:+0;-0;0} points since the last report."), ("Score trend", $"Your score changed by {trend:+0;-0;0} points since the last report."), "Check your report for changes you don't recognize."),
                Rated(17, scores.Count == 0 ? 0 : (scores[^1] - 670) / 20.0, ("Good score range", "Your score is above the national average."), ("Score range", scores.Count == 0 ? "No score yet." : $"Your score of {scores[^1]} against the national average."), "Paying on time is the biggest factor."),
            };
            var ordered = rated.OrderByDescending(r => r.rating).ThenBy(r => r.code).ToList();
            return (ordered.Take(4).Select(r => r.good).ToList(), ordered.Skip(4).Reverse().Select(r => r.bad).ToList());
        }

        private static (double rating, int code, ScoreFactor good, ScoreFactor bad) Rated(int code, double rating, (string text, string details) good, (string text, string details) bad, string tip) =>
            (rating, code, Factor(code, good.text, good.details, tip), Factor(code, bad.text, bad.details, tip));

        private static ScoreFactor Factor(int code, string text, string details, string tip) =>
            Contract.New<ScoreFactor>(new { Code = code, ShortDescription = text, DetailedDescription = details, ScoreTip = tip });
    }
}
