/*
 * Picks a list-cell template for each bill-payment row. Items that are not a BillPaymentsModel get
 * no template, empty placeholder items get a "no scheduled" or "no history" cell, and real items
 * get a schedule or history cell, chosen by the item's IsEmpty and IsScheduled flags.
 */
using System;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    public class BillPayDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The four templates are built once in the constructor and reused for every row instead of
        /// being created for each item.
        /// </summary>
        readonly DataTemplate scheduleDataTemplate;
        readonly DataTemplate historyDataTemplate;
        readonly DataTemplate noScheduleTransactionTemplate;
        readonly DataTemplate noHistoryTransactionTemplate;

        public BillPayDataTemplateSelector()
        {
            scheduleDataTemplate = new DataTemplate(typeof(BillPayScheduleViewCell));
            historyDataTemplate = new DataTemplate(typeof(BillPayHistoryViewCell));
            noScheduleTransactionTemplate = new DataTemplate(typeof(NullPaymentScheduleViewCell));
            noHistoryTransactionTemplate = new DataTemplate(typeof(NullPaymentHistoryViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {

            //Return proper Template based on Type of Transaction object
            var isSchedule = item as BillPaymentsModel;
            if (isSchedule == null)
            {
                return null;
            }

            if (isSchedule.IsEmpty)
            {
                return isSchedule.IsScheduled ? noScheduleTransactionTemplate : noHistoryTransactionTemplate;
            }

            return !isSchedule.IsScheduled ? historyDataTemplate : scheduleDataTemplate;
        }
    }
}
