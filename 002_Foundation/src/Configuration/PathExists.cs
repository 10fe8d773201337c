/*
 * Existence requirement for paths given to IConfigurationWriter.Set and SetLocal.
 */
namespace Foundation.Configuration
{
    public enum PathExists
    {
        Optional,
        Required,
        Missing
    }
}
