// Stand-in for the bank's online service (stubs/BankService): the signed-in user's summary, accounts and activity.
using System;
using System.Collections.Generic;
using System.Linq;
using Bank.Online;
using Bank.Online.Accounts;
using Bank.Online.Accounts.Statements;
using Bank.Online.CreditScore;
using Bank.Online.DebitCards;
using Bank.Online.Enrollment;
using Bank.Online.Security;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class AccountEndpoints
    {
        public const int DefaultPageSize = 25;

        public static void Map(WebApplication app)
        {
            app.Api<OnlineSummaryResponse>("POST", "summary", Summary);
            app.Api<AccountSummaryResponse>("GET", "account", Accounts);
            app.Api<AccountResponse>("POST", "account", Account);
            app.Api<TransactionSearchResponse>("POST", "account/activity", Activity);
        }

        public static ProtectedSystemInformation Open() => Contract.New<ProtectedSystemInformation>(new { Blocking = false });

        private static OnlineSummaryResponse Summary(Call c)
        {
            var user = c.User;
            var bank = c.Bank;
            var response = new OnlineSummaryResponse();
            Contract.Fill(response, new
            {
                UserProfile = Contract.New<UserProfile>(new
                {
                    SessionStarted = DateTime.Now,
                    Name = Mapping.Name(user),
                    EStatements = Contract.New<Bank.Online.Enrollment.EStatementEnrollment>(new { Decision = Decision(user.EStatementsEnrolled != null), AgreeToTerms = user.EStatementsEnrolled != null }),
                    RemoteDeposit = Contract.New<RemoteDepositEnrollment>(new { Decision = Decision(user.DepositTermsAccepted != null), AgreeToTerms = user.DepositTermsAccepted != null }),
                    Billpay = Contract.New<BillPayEnrollment>(new { Decision = Decision(true), AgreeToTerms = true }),
                    CardManagement = Contract.New<CardManagementEnrollment>(new { Decision = Decision(user.CardManagementEnrolled), AgreeToTerms = user.CardManagementEnrolled }),
                }),
                CardManagementProfile = Contract.New<DebitCardManagementProfile>(new { Nonce = "card-" + user.Username, IsEligible = user.Cards.Count > 0, SystemProtection = Open() }),
                EStatementsProfile = StatementEndpoints.Profile(user),
                CreditScoreProfile = Contract.New<CreditScoreManagementProfile>(new
                {
                    Nonce = "credit-" + user.Username,
                    IsEligible = true,
                    Enrollment = CreditScoreEndpoints.Enrollment(user),
                    SystemProtection = Open(),
                }),
                Accounts = Mapping.Accounts(bank, user),
                DebitCards = new DebitCardCollection(user.Cards.Select(card => Mapping.Card(bank, user, card))),
            });
            return response;
        }

        public static OptInDecision Decision(bool enrolled) => enrolled ? OptInDecision.OptIn : OptInDecision.Undecided;

        private static AccountSummaryResponse Accounts(Call c) => Mapping.Accounts(c.Bank, c.User);

        private static AccountResponse Account(Call c)
        {
            var account = Find(c, c.Number("id"));
            return Mapping.Account(c.Bank, c.User, account);
        }

        public static AccountRecord Find(Call c, int? id, string field = "id")
        {
            if (id == null)
            {
                throw new Fault(400, "Choose an account.", field);
            }
            return c.User.FindAccount(id.Value) ?? throw new Fault(404, "The account was not found.", field);
        }

        /// <summary>
        /// The account's history, newest first: filtered by dates, text and pending/posted, paged by
        /// the last transaction the app already has.
        /// </summary>
        private static TransactionSearchResponse Activity(Call c)
        {
            var account = Find(c, c.Number("id"));
            var criteria = c.Arg<TransactionSearchCriteria>("criteria") ?? new TransactionSearchCriteria();
            IEnumerable<TransactionRecord> found = account.Transactions.OrderByDescending(t => t.Date).ThenByDescending(t => t.Id);
            if (criteria.From != null)
            {
                found = found.Where(t => t.Date.Date >= criteria.From.Value.Date);
            }
            if (criteria.Thru != null)
            {
                found = found.Where(t => t.Date.Date <= criteria.Thru.Value.Date);
            }
            if (criteria.IncludePending == false)
            {
                found = found.Where(t => t.Status != "Pending");
            }
            if (criteria.IncludePosted == false)
            {
                found = found.Where(t => t.Status == "Pending");
            }
            if (!string.IsNullOrWhiteSpace(criteria.Query))
            {
                var query = criteria.Query.Trim();
                found = found.Where(t => (t.Description ?? string.Empty).Contains(query, StringComparison.OrdinalIgnoreCase) ||
                                         (t.Type ?? string.Empty).Contains(query, StringComparison.OrdinalIgnoreCase) ||
                                         Math.Abs(t.Amount).ToString("0.00").Contains(query) ||
                                         (t.Serial?.ToString() ?? string.Empty) == query);
            }
            var list = found.ToList();
            if (!string.IsNullOrEmpty(criteria.AfterTransaction))
            {
                var index = list.FindIndex(t => t.Id == criteria.AfterTransaction);
                list = index < 0 ? list : list.Skip(index + 1).ToList();
            }
            var max = criteria.Max ?? DefaultPageSize;
            var page = list.Take(max).ToList();

            var transactions = new TransactionCollection();
            transactions.AddRange(page.Select(Mapping.Transaction));
            return new TransactionSearchResponse
            {
                Criteria = criteria,
                Account = Mapping.Reference(c.Bank, c.User, account),
                IsEnd = list.Count <= max,
                Transactions = transactions,
            };
        }
    }
}
