/*
 * Text alignment using LayoutAlignment's values 0 to 2, without a Fill member.
 */
namespace Bank.Online.Documents.Styles
{
    public enum TextAlignment
    {
        Start = 0,

        Center = 0x1,

        End = 0x2,
    }
}
