/*
 * Kinds of collection shape a type can have; None is zero.
 */
namespace Foundation.Reflection {
    public enum CollectionStyle {
        None,
        Array,
        List,
        GenericList,
        Dictionary,
        GenericDictionary,
        GenericSet,
        GenericCollection
    }
}
