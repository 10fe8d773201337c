/*
 * Values a breakable row callback returns to continue or stop reading.
 */
namespace Foundation.Data
{
    public enum DataIterationStatement
    {
        Continue,
        Break,
        BreakResultSet
    }
}
