/*
 * An ExtendedEntry subtype adding no members; its empty constructor only runs the base
 * constructor.
 */
namespace RalreLia.CustomRenderers
{
    using Xamarin.Forms;

    public class DoneEntry : ExtendedEntry
    {
        public DoneEntry()
        {
            
        }
    }
}
