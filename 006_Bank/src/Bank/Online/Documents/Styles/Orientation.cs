/*
 * Layout direction. Vertical, being 0, is the default value.
 */
namespace Bank.Online.Documents.Styles
{
    public enum Orientation
    {
        Vertical = 0,

        Horizontal = 1,
    }
}
