/*
 * Selection row contract for an until-cancelled flag that can also update a TaskScheduleRequest.
 */
using Bank.Online.Scheduling;

namespace RalreLia.SelectionRows
{
    public interface IRepeatSelector
    {
        void SetUntilCancelled(bool selected);

        bool GetUntilCancelled();

        void UpdateTask(TaskScheduleRequest task);
    }
}
