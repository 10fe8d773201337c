/*
 * Abstract base for document cells that adds nothing to DocumentComponent beyond a protected
 * constructor.
 */
namespace Bank.Online.Documents.Cells
{
    public abstract class CellBase : DocumentComponent
    {
        protected CellBase()
            : base()
        {
        }
    }
}
