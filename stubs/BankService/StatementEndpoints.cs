// Stand-in for the bank's online service (stubs/BankService): eStatements. A statement is drawn up
// from the account's history for its period and sent as a one-page PDF.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Bank.Online.Accounts;
using Bank.Online.Accounts.Statements;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class StatementEndpoints
    {
        public static void Map(WebApplication app)
        {
            app.Api<EStatementSummaryResponse>("POST", "account/estatement/profile", Summary);
            app.Api<EStatementSearchResponse>("POST", "account/estatement", List);
            app.Api<PaperlessEnrollmentResponse>("POST", "account/estatement/enroll", Enroll);
            app.Api<EStatementUpdateResponse>("PUT", "account/estatement", Update);
            app.Api<EStatementResponse>("POST", "account/estatement/view", View);
        }

        public static EStatementEnrollmentProfile Profile(UserRecord user) =>
            Contract.New<EStatementEnrollmentProfile>(new
            {
                Nonce = "estatement-" + user.Username,
                IsAllowed = true,
                IsEnrolled = user.EStatementsEnrolled != null,
                TermsAcceptedDateTime = user.EStatementsEnrolled,
            });

        private static EStatementSummaryResponse Summary(Call c) =>
            Contract.Fill(new EStatementSummaryResponse(), new { EStatementsProfile = Profile(c.User), Accounts = Mapping.Accounts(c.Bank, c.User) });

        private static EStatementSearchResponse List(Call c)
        {
            var account = AccountEndpoints.Find(c, c.Number("account"), "account");
            var results = new EStatementCollection();
            results.AddRange(c.User.Statements.Where(s => s.Account == account.Id).OrderByDescending(s => s.PeriodEnd)
                .Select(s => Contract.New<EStatement>(new { s.Id, Date = s.PeriodEnd })));
            return Contract.Fill(new EStatementSearchResponse(), new { Account = Mapping.Account(c.Bank, c.User, account), Results = results });
        }

        private static PaperlessEnrollmentResponse Enroll(Call c)
        {
            var request = c.Require<PaperlessEnrollmentRequest>("request");
            if (request.TermsAccepted != true)
            {
                throw new Fault(400, "Accept the eStatement terms to enroll.", "terms_accepted");
            }
            c.User.EStatementsEnrolled ??= DateTime.Now;
            return Contract.Fill(new PaperlessEnrollmentResponse(), new
            {
                Profile = Contract.New<PaperlessEnrollmentProfile>(new { Nonce = "estatement-" + c.User.Username, IsAllowed = true, IsEnrolled = true, TermsAcceptedOn = c.User.EStatementsEnrolled }),
            });
        }

        private static EStatementUpdateResponse Update(Call c)
        {
            var request = c.Require<EStatementUpdateRequest>("request");
            var account = AccountEndpoints.Find(c, request.Account, "account");
            if (c.User.EStatementsEnrolled == null)
            {
                throw new Fault(400, "Enroll in eStatements before going paperless.");
            }
            account.Paperless = request.Paperless ?? account.Paperless;
            return Contract.Fill(new EStatementUpdateResponse(), new { Account = Mapping.Account(c.Bank, c.User, account) });
        }

        private static EStatementResponse View(Call c)
        {
            var account = AccountEndpoints.Find(c, c.Number("account"), "account");
            var id = c.Text("statement");
            var statement = c.User.Statements.FirstOrDefault(s => s.Account == account.Id && s.Id == id) ?? throw new Fault(404, "The statement was not found.", "statement");
            var pdf = Pdf(Lines(c, account, statement));
            return Contract.Fill(new EStatementResponse(), new
            {
                ContentType = "application/pdf",
                EncodedContent = Convert.ToBase64String(pdf),
                AttachmentName = $"{statement.Id}.pdf",
            });
        }

        /// <summary>The statement's text: opening balance, the period's transactions, closing balance.</summary>
        private static List<string> Lines(Call c, AccountRecord account, StatementRecord s)
        {
            var us = CultureInfo.GetCultureInfo("en-US");
            var during = account.Transactions.Where(t => t.Date.Date >= s.PeriodStart && t.Date.Date <= s.PeriodEnd && t.Status != "Pending").OrderBy(t => t.Date).ToList();
            var after = account.Transactions.Where(t => t.Date.Date > s.PeriodEnd).Sum(t => t.Amount);
            var closing = account.Balance - after;
            var opening = closing - during.Sum(t => t.Amount);
            var lines = new List<string>
            {
                c.Bank.Institution.Name,
                $"Statement for {c.User.FullName}",
                $"{account.Nickname} {account.Mask}",
                $"Period {s.PeriodStart:MM/dd/yyyy} - {s.PeriodEnd:MM/dd/yyyy}",
                string.Empty,
                $"Opening balance {opening.ToString("C", us)}",
            };
            lines.AddRange(during.Select(t => $"{t.Date:MM/dd}  {t.Description}  {t.Amount.ToString("C", us)}"));
            lines.Add($"Closing balance {closing.ToString("C", us)}");
            return lines;
        }

        /// <summary>A one-page PDF with the given lines of text.</summary>
        public static byte[] Pdf(IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 11 Tf 14 TL 50 760 Td\n");
            foreach (var line in lines)
            {
                var safe = new string(line.Select(ch => ch < 32 || ch > 126 ? '?' : ch).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
                text.Append('(').Append(safe).Append(") Tj T*\n");
            }
            text.Append("ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append($"{offset:D10} 00000 n \n");
            }
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
