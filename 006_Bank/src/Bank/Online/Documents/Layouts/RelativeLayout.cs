/*
 * Relative layout with no properties of its own, serialized as "relative". Build returns
 * BuildUnknownElement's result.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Layouts
{
    [DataRoot("relative")]
    public class RelativeLayout : LayoutBase
    {
        public override Xamarin.Forms.Element Build(DocumentContext context, DocumentComponent parent = null)
        {
            return base.BuildUnknownElement();
        }
    }
}
