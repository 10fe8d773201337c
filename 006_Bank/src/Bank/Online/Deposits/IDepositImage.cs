namespace Bank.Online.Deposits
{
    /// <summary>
    /// An image slot of a deposit: the image itself or the anomaly that stands in its place.
    /// </summary>
    public interface IDepositImage
    {
    }
}
