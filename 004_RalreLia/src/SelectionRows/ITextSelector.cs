/*
 * Contract for a selection row that accepts memo text.
 */
using Bank.Online.Scheduling;

namespace RalreLia.SelectionRows
{
    public interface ITextSelector
    {
        void setMemo(string text);
    }
}
