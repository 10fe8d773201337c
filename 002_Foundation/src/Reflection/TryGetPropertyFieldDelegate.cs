/*
 * Try-style property or field read that reports whether a value was obtained.
 */
namespace Foundation.Reflection {
    public delegate bool TryGetPropertyFieldDelegate(object obj,out object value);
}
