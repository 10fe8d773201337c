/*
 * Abstract base that marks a view as a layout, adding nothing to ViewBase beyond a protected
 * constructor.
 */
using Bank.Online.Documents.Views;

namespace Bank.Online.Documents.Layouts
{
    public abstract class LayoutBase : ViewBase
    {
        protected LayoutBase()
            : base()
        {
        }
    }
}
