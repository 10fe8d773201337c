namespace Foundation.Encoding
{
    /// <summary>
    /// A binary-text encoding over a 32 character set.
    /// </summary>
    public interface IBase32Encoding : IBinaryTextEncoding
    {
    }
}
