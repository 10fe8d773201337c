/*
 * Size kinds numbered 0 to 2. Absolute, being 0, is the default.
 */
namespace Bank.Online.Documents.Styles
{
    public enum SizeType
    {
        Absolute = 0,

        Star = 1,

        Auto = 2,
    }
}
