/*
 * Three-way emit choice: default behaviour, always emit, or never emit.
 */
namespace Foundation.Serialization
{
    public enum EmitValue
    {
        Default,
        Always,
        Never
    }
}
