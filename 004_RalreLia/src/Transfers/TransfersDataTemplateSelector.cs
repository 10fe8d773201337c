/*
 * Chooses a row cell for each UpcomingTransferModel from two flags: whether the item is a
 * placeholder for an empty list, and whether it belongs to history or to scheduled transfers.
 * Those two flags give four combinations, and each combination has its own cell type.
 */
using Xamarin.Forms;

namespace RalreLia.Transfers
{
    public class TransfersDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate transfersScheduledTemplate;
        private readonly DataTemplate transfersHistoryTemplate;
        private readonly DataTemplate noTransferScheduledTemplate;
        private readonly DataTemplate noTransferHistoryTemplate;

        /// <summary>
        /// The four templates are built once and reused for every item the list asks about.
        /// </summary>
        public TransfersDataTemplateSelector()
        {
            transfersScheduledTemplate = new DataTemplate(typeof(TransfersScheduledViewCell));
            transfersHistoryTemplate = new DataTemplate(typeof(TransfersHistoryViewCell));
            noTransferScheduledTemplate = new DataTemplate(typeof(NullTransfersScheduledViewCell));
            noTransferHistoryTemplate = new DataTemplate(typeof(NullTransfersHistoryViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var overViewItem = item as UpcomingTransferModel;
            DataTemplate template = null;

            // An item that is null or not an UpcomingTransferModel gets no template.
            if (overViewItem == null)
                return null;

            // For example, an item with IsEmpty true and IsHistory false gets the
            // NullTransfersScheduledViewCell template.
            if (overViewItem.IsEmpty)
            {
                if (overViewItem.IsHistory)
                    template = noTransferHistoryTemplate;
                else
                    template = noTransferScheduledTemplate;
            }
            else
            {
                if (overViewItem.IsHistory)
                    template = transfersHistoryTemplate;
                else
                    template = transfersScheduledTemplate;
            }
            
            return template;
        }
    }
}
