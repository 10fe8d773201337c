/*
 * Alignment positions: Start (0) is the default, then Center and End.
 */
namespace Core.Common.Public.Media
{
    public enum ContentAlignment
    {
        Start,
        Center,
        End
    }
}
