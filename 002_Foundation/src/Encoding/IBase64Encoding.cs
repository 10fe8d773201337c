namespace Foundation.Encoding
{
    /// <summary>
    /// A binary-text encoding over a 64 character set.
    /// </summary>
    public interface IBase64Encoding : IBinaryTextEncoding
    {
    }
}
