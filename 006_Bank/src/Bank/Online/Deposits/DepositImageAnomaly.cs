/*
 * Lets an AnomalyDictionary stand wherever an IDepositImage is expected, serialized as "anomaly".
 */
using Enterprise.ServiceModel;
using Enterprise.Serialization;

namespace Bank.Online.Deposits
{
    [DataRoot("anomaly")]
    public class DepositImageAnomaly : AnomalyDictionary, IDepositImage
    {
    }
}
