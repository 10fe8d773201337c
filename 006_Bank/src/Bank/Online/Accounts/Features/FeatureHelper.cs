/*
 * Builds sample line-of-credit and loan features with fixed amounts. The next payment of each is
 * dated at the moment of the call.
 */
using System;

using Bank.Online.Scheduling;

namespace Bank.Online.Accounts.Features
{
    public static class FeatureHelper
    {
        public static LineOfCredit GetLineOfCreditFeatures()
        {
            // The payment of 1000 is well below the 10000 limit. Rate, InterestAccruedThisYear and
            // the other payment occurrences are left at their defaults, which is null.
            var amount = 1000;

            return new LineOfCredit()
            {
                CreditLimit = 10000,
                NextPayment = new PaymentOccurrence()
                {
                    Amount = amount,
                    Date = DateTime.Now,
                }
            };
        }

        public static LoanInformation GetLoanFeatures()
        {
            var amount = 90;

            return new LoanInformation()
            {
                NextPayment = new PaymentOccurrence()
                {
                    Amount = amount,
                    Date = DateTime.Now,
                }
            };
        }
    }
}
