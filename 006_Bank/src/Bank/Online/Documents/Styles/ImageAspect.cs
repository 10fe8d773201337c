/*
 * Image sizing choices: fit, clip or fill. Fit, being 0, is the default.
 */
namespace Bank.Online.Documents.Styles
{
    public enum ImageAspect
    {
        Fit,

        Clip,

        Fill,
    }
}
