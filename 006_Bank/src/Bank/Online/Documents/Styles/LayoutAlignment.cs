/*
 * Layout alignment. Fill is 3, which is Center and End combined numerically.
 */
namespace Bank.Online.Documents.Styles
{
    public enum LayoutAlignment
    {
        Start = 0,

        Center = 0x1,

        End = 0x2,

        Fill = 0x3
    }
}
