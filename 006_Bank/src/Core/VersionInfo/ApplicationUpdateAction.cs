/*
 * Update actions: None is 0 and the default, Recommend 1 and Force 2.
 */
namespace Core.VersionInfo
{
    using Enterprise;

    public enum ApplicationUpdateAction
    {
        None,
        Recommend,
        Force
    }
}
