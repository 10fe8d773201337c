/*
 * Chooses a list cell per item: a WUDataModel whose IsEmpty is true gets the no-history
 * placeholder, any other WUDataModel gets the full history row, and any other item gets no
 * template.
 */
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;
namespace RalreLia.WesternUnion.ViewCells
{
    public class WUDataTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate historyDataTemplate;
        readonly DataTemplate noHistoryDataTemplate;

        /// <summary>
        /// Both templates are created once per selector and the same instances are returned for
        /// every item, which Xamarin.Forms requires of a DataTemplateSelector.
        /// </summary>
        public WUDataTemplateSelector()
        {
            historyDataTemplate = new DataTemplate(typeof(WUSendReceiveHistoryViewCell));
            noHistoryDataTemplate = new DataTemplate(typeof(WUNoHistoryViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var section = item as WUDataModel;
            if (section == null)
            {
                return null;
            }

            return section.IsEmpty ? noHistoryDataTemplate : historyDataTemplate;
        }
    }
}
