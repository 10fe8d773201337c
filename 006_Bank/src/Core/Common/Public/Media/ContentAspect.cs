/*
 * Content fitting modes: Contain (0) is the default, then Cover, Fill and Clip.
 */
namespace Core.Common.Public.Media
{
    public enum ContentAspect
    {
        Contain,
        Cover,
        Fill,
        Clip
    }
}
