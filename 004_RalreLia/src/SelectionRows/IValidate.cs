/*
 * Contract for showing an error made of an icon and a message, or for clearing it.
 */
namespace RalreLia.SelectionRows
{
    public interface IValidate
    {
        void ClearError();
        void SetError(string icon, string error);
    }
}
