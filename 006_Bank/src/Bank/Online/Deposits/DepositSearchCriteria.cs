/*
 * Criteria element serialized as "criteria" that declares no filter fields of its own.
 */
using Enterprise.Serialization;

namespace Bank.Online.Deposits
{
    [DataRoot("criteria")]
    public class DepositSearchCriteria
    {
    }
}
