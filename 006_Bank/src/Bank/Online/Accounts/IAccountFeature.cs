using Enterprise.Serialization;

namespace Bank.Online.Accounts
{
    /// <summary>
    /// A feature of an account, such as a line of credit or a loan. A feature whose type is not
    /// known reads as an UnknownAccountFeature.
    /// </summary>
    [DataRoot("feature", DefaultType = typeof(Features.UnknownAccountFeature))]
    public interface IAccountFeature
    {
    }
}
