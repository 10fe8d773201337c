/*
 * Contract for a selection row that is given a FrequencySelection value.
 */
namespace RalreLia.SelectionRows
{
    public interface IFrequencySelector
    {
        void SetFrequency(FrequencySelection id);
    }
}
