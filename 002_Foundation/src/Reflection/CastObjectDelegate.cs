/*
 * Callback that converts one object value into another object.
 */
namespace Foundation.Reflection {
    public delegate object CastObjectDelegate(object value);
}
