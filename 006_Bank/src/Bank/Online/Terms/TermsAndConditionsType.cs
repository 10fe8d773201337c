/*
 * Terms-and-conditions kinds, each a single bit from 1 through 64, so several kinds can be OR-ed
 * into one value.
 */
namespace Bank.Online.Terms
{
    using Enterprise;

    public enum TermsAndConditionsType
    {
        Online           = 1 << 0,
        WesternUnion     = 1 << 1,
        BillPay          = 1 << 2,
        RemoteDeposit    = 1 << 3,
        CardManagement   = 1 << 4,
        Estatements      = 1 << 5,
        CreditScore      = 1 << 6
    }
}
