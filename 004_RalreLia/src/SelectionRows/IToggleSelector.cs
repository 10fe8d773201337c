/*
 * Contract for a selection row that receives a boolean selection.
 */
namespace RalreLia.SelectionRows
{
    public interface IToggleSelector
    {
        void SetSelection(bool selection);
    }
}
