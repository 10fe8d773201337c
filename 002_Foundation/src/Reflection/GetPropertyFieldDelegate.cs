/*
 * Callback that reads a property or field value from an object.
 */
namespace Foundation.Reflection {
    public delegate object GetPropertyFieldDelegate(object obj);
}
