/*
 * Update state of a component, ranging from Missing through Critical.
 */
namespace Foundation
{
    public enum ComponentUpdate
    {
        Missing,
        None,
        Available,
        Critical
    }
}
