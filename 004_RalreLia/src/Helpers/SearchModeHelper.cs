/*
 * Process-wide static search flag and transaction filter, off and All by default.
 */
using RalreLia.Transactions;

namespace RalreLia.Helpers
{
    public static class SearchModeHelper
    {
        public static bool SearchMode { get; set; } = false;
        public static TransactionFilter filter = TransactionFilter.All;
    }
}
