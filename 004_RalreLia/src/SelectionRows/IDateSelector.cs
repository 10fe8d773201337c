/*
 * Contract for a selection row that receives a chosen DateTime.
 */
using System;

namespace RalreLia.SelectionRows
{
    public interface IDateSelector
    {
        void SelectDate(DateTime selectedDate);
    }
}
