/*
 * Callback that adds a key and value to an untyped dictionary object.
 */
namespace Foundation.Reflection {
    public delegate void AddDictionaryItemDelegate(object collection,object key,object value);
}
