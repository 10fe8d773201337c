/*
 * Callback that writes a value into a property or field of an object.
 */
namespace Foundation.Reflection {
    public delegate void SetPropertyFieldDelegate(object obj,object setTo);
}
