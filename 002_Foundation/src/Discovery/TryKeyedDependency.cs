/*
 * Try-pattern callback that takes a string index, reports success and yields an object.
 */
namespace Foundation.Discovery
{
    public delegate bool TryKeyedDependency(string index, out object value);
}
