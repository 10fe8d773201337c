/*
 * Chooses a list cell per item: a Receivers item whose IsEmpty is true gets the
 * no-previous-receivers cell, any other Receivers item gets the previous-receivers cell, and any
 * other item gets no template.
 */
using Xamarin.Forms;
namespace RalreLia.WesternUnion.ViewCells
{
    public class WUSendMoneyDataTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate receiverHistoryDataTemplate;
        readonly DataTemplate noReceiverHistoryDataTemplate;

        /// <summary>
        /// The two templates are built once and reused for every item, since a DataTemplateSelector
        /// must keep returning the same template instances.
        /// </summary>
        public WUSendMoneyDataTemplateSelector()
        {
            receiverHistoryDataTemplate = new DataTemplate(typeof(SendMoneyPreviousReceiversViewCell));
            noReceiverHistoryDataTemplate = new DataTemplate(typeof(SendMoneyNoPreviousReceiversViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var receiver = item as Receivers;
            if (receiver == null)
            {
                return null;
            }

            return receiver.IsEmpty ? noReceiverHistoryDataTemplate : receiverHistoryDataTemplate;
        }
    }
}
