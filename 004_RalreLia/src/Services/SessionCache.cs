using Bank.Online.Accounts;
using Bank.Online.Accounts.Statements;
using Bank.Online.CreditScore;
using Bank.Online.DebitCards;
using Bank.Online.Deposits;
using Bank.Online.Org;
using Bank.Online.Payments;
using Bank.Online.Security;
using Bank.Online.Transfer;
using Bank.Online.WesternUnion;
using Bank.Vendors.CSID.Score;
using System.Collections.Generic;
using RalreLia.WesternUnion;
using Enterprise.Security;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.Services
{
    /// <summary>
    /// Used to cache commonly seen requests for use by the pages
    /// </summary>
    internal static class SessionCache
    {
        #region Reset
        /// <summary>
        /// Resets all cached information
        /// </summary>
        internal static void Reset()
        {
            // Clears every cached response, e.g. at sign-out, so no data outlives the session.
            // WUNonce and WUNavModalStackCount are not touched here.
            SessionCache.ResetAccounts();
            SessionCache.ResetTransfers();
            SessionCache.ResetBillPay();
            SessionCache.ResetLocations();
            SessionCache.ResetRemoteDeposits();
            SessionCache.ResetWesternUnion();
            SessionCache.ResetDebitCard();
            SessionCache.ResetEStatements();
            SessionCache.ResetUserProfile();
            // Null means access has not been checked yet, as opposed to allowed or denied.
            SessionCache.WesternUnionAccessAllowed = null;
            SessionCache.ResetCreditScoreProfile();
        }

        /// <summary>
        /// Resets prior call's accounts
        /// </summary>
        internal static void ResetAccounts()
        {
            SessionCache.Accounts = null;
        }

        /// <summary>
        /// Resets prior results for any transfer searches
        /// </summary>
        internal static void ResetTransfers()
        {
            SessionCache.TransferScheduled = null;
            SessionCache.TransferHistory = null;
        }

        /// <summary>
        /// Resets prior calls for any bill pay searches
        /// </summary>
        internal static void ResetBillPay()
        {
            SessionCache.Payments = null;
            SessionCache.PaymentHistory = null;
            SessionCache.PaymentProfile = null;
            SessionCache.Payees = null;
        }

        /// <summary>
        /// Resets prior locations response
        /// </summary>
        internal static void ResetLocations()
        {
            SessionCache.Locations = null;
        }

        /// <summary>
        /// Resets prior remote deposits response
        /// </summary>
        internal static void ResetRemoteDeposits()
        {
            SessionCache.RemoteDeposits = null;
            SessionCache.DepositProfile = null;
        }

        /// <summary>
        /// Resets previous western union calls
        /// </summary>
        internal static void ResetWesternUnion()
        {
            // Full Western Union reset, including helper data and membership, which the
            // per-transaction reset keeps.
            SessionCache.WUProfile = null;
            SessionCache.WUSearch = null;
            SessionCache.WUSendMoneyTransfer = null;
            SessionCache.WUReceiveMoneyTransfer = null;
            SessionCache.WUHelperData = null;
            SessionCache.WUMembership = null;
            SessionCache.WUSequence = null;
            SessionCache.WUNavStack = null;
        }

        /// <summary>
        /// Clears one send/receive flow but keeps WUHelperData and WUMembership for reuse in the
        /// next transaction.
        /// </summary>
        internal static void ResetWesternUnionTransaction()
        {
            SessionCache.WUProfile = null;
            SessionCache.WUSearch = null;
            SessionCache.WUSendMoneyTransfer = null;
            SessionCache.WUReceiveMoneyTransfer = null;
            SessionCache.WUSequence = null;
            SessionCache.WUNavStack = null;
        }

        /// <summary>
        /// Resets previous debit card calls
        /// </summary>
        internal static void ResetDebitCard()
        {
            // Also clears UserProfile, so a debit card reset forces the profile to be fetched
            // again.
            SessionCache.CardManagementProfile = null;
            SessionCache.DebitCards = null;
            SessionCache.UserProfile = null;
        }

        /// <summary>
        /// Resets the previous E-Statement call
        /// </summary>
        internal static void ResetEStatements()
        {
            SessionCache.EStatementsProfile = null;
        }

        /// <summary>
        /// Resets prior user profile requests
        /// </summary>
        internal static void ResetUserProfile()
        {
            SessionCache.UserProfile = null;
        }

        /// <summary>
        /// Resets the previous credit score management profile
        /// </summary>
        internal static void ResetCreditScoreProfile()
        {
            SessionCache.CreditScoreProfile = null;
            SessionCache.CreditScoreResponse = null;
            // Set to empty rather than null, so readers can use the string without a null check.
            SessionCache.CreditScoreUnenrolMessage = string.Empty;
        }

        /// <summary>
        /// Resets the previous credit score history - but not the summary info from the search
        /// </summary>
        internal static void ResetCreditScoreHistory()
        {
            // Keeps the summary in CreditScoreResponse and only clears history, the error flag and
            // the code; does nothing when no response is cached.
            if (SessionCache.CreditScoreResponse != null)
            {
                // An empty list rather than null, so readers can iterate without a null check.
                SessionCache.CreditScoreResponse.ScoreHistory = new List<Bank.Vendors.CSID.Score.CreditScore>();
                SessionCache.CreditScoreResponse.ErrorGettingData = false;
                SessionCache.CreditScoreResponse.Code = string.Empty;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The user's accessible accounts
        /// </summary>
        internal static BankAccountCollection Accounts { get; set; }

        /// <summary>
        /// The transfer search for scheduled transfers
        /// </summary>
        internal static TransferSearchCollection TransferScheduled { get; set; }

        /// <summary>
        /// The transfer search for transfer history
        /// </summary>
        internal static TransferSearchCollection TransferHistory { get; set; }

        /// <summary>
        /// The payments search for scheduled/in-process payments
        /// </summary>
        internal static PaymentSearchCollection Payments { get; set; }

        /// <summary>
        /// The payments search for paid/cancelled payments
        /// </summary>
        internal static PaymentSearchCollection PaymentHistory { get; set; }

        /// <summary>
        /// The bill pay profile call
        /// </summary>
        internal static PaymentProfileResponse PaymentProfile { get; set; }

        /// <summary>
        /// The bill pay payee retrieval
        /// </summary>
        internal static PayeeCollection Payees { get; set; }

        /// <summary>
        /// The location search response
        /// </summary>
        internal static LocationSearchResponse Locations { get; set; }

        /// <summary>
        /// The remote deposits search
        /// </summary>
        internal static DepositSearchResponse RemoteDeposits { get; set; }

        /// <summary>
        /// The remote deposits profile
        /// </summary>
        internal static DepositProfileResponse DepositProfile { get; set; }

        /// <summary>
        /// The western union profile results
        /// </summary>
        internal static WesternUnionProfileResponse WUProfile { get; set; }

        /// <summary>
        /// The western union search results
        /// </summary>
        internal static WesternUnionSearchResponse WUSearch { get; set; }

        /// <summary>
        /// The western union send money transfer results
        /// </summary>
        internal static SendMoneyTransferResponse WUSendMoneyTransfer { get; set; }

        /// <summary>
        /// The nonce value used for western union sending
        /// </summary>
        internal static string WUNonce { get; set; }

        /// <summary>
        /// The western union receive money transfer results
        /// </summary>
        internal static ReceiveMoneyTransferResponse WUReceiveMoneyTransfer { get; set; }

        /// <summary>
        /// The western union helper data results
        /// </summary>
        internal static WUHelperData WUHelperData { get; set; }

        /// <summary>
        /// The western union rewards membership results
        /// </summary>
        internal static CardMembership WUMembership { get; set; }

        /// <summary>
        /// The western union stored sequence results
        /// </summary>
        internal static SecurityToken WUSequence { get; set; }

        /// <summary>
        /// The western union navigation stack
        /// </summary>
        internal static INavigation WUNavStack { get; set; }

        /// <summary>
        /// The western union navigation modal stack count
        /// </summary>
        internal static int WUNavModalStackCount { get; set; }

        /// <summary>
        /// The debit card management profile call
        /// </summary>
        internal static DebitCardManagementProfile CardManagementProfile { get; set; }

        /// <summary>
        /// The debit card search
        /// </summary>
        internal static DebitCardCollection DebitCards { get; set; }

        /// <summary>
        /// The E-Statements profile
        /// </summary>
        internal static EStatementEnrollmentProfile EStatementsProfile { get; set; }

        /// <summary>
        /// The user's profile
        /// </summary>
        internal static UserProfile UserProfile { get; set; }

        /// <summary>
        /// The Western Union access state
        /// </summary>
        internal static bool? WesternUnionAccessAllowed { get; set; }

        /// <summary>
        /// The credit score management profile
        /// </summary>
        internal static CreditScoreManagementProfile CreditScoreProfile { get; set; }

        /// <summary>
        /// The credit score response
        /// </summary>
        internal static CreditScoreResponse CreditScoreResponse { get; set; }

        /// <summary>
        /// The credit score unenrolment message
        /// </summary>
        internal static string CreditScoreUnenrolMessage { get; set; }
        #endregion
    }
}
