/*
 * Image cell that adds an image string and an optional aspect to TextCell. Its Build override
 * returns BuildUnknownElement's result.
 */
using Bank.Online.Documents.Styles;
using Enterprise.Serialization;
using System;

namespace Bank.Online.Documents.Cells
{
    [DataRoot("image_cell")]
    public class ImageCell : TextCell
    {
        [DataProperty("image")]
        public String Image { get; set; }

        [DataProperty("aspect")]
        public ImageAspect? Aspect { get; set; }

        public override Xamarin.Forms.Element Build(DocumentContext context, DocumentComponent parent = null)
        {
            return base.BuildUnknownElement();
        }
    }
}
