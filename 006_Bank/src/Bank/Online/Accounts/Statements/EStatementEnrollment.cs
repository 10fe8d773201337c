/*
 * Adds no members to ServiceEnrollment; it only gives it the estatement root and its own contract
 * name.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Bank.Online.Accounts.Statements
{
    [DataRoot("estatement")]
    [DataContract(Name = "EStatementEnrollment", Namespace = "urn:bank:online:enrollment")]
    public class EStatementEnrollment : Bank.Online.Enrollment.ServiceEnrollment
    {
    }
}
