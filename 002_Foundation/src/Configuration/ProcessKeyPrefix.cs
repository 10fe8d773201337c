/*
 * Handler given a writer, an environment, a key and a value; it returns a bool.
 */
namespace Foundation.Configuration
{
    public delegate bool ProcessKeyPrefix(IConfigurationWriter writer, IConfigurationEnvironment environment, string key, object? value);
}
