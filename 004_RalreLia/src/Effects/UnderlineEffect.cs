/*
 * Resolves a platform effect registered under the name passed to the base.
 */
using Xamarin.Forms;


namespace RalreLia.Effects
{
    public class UnderlineEffect : RoutingEffect
    {
        public UnderlineEffect() : base("RalreLia.UnderlineEffect")
        { }
    }
}
