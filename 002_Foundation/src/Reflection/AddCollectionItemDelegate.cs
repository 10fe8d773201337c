/*
 * Callback that adds one item to a collection passed as object.
 */
namespace Foundation.Reflection {
    public delegate void AddCollectionItemDelegate(object collection,object item);
}
