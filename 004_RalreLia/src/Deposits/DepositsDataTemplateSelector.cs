/*
 * Picks the list cell for each item. Items that are not DepositsModel get no template, models
 * marked IsEmpty get the NoDepositsViewCell template, and all others get the DepositsViewCell
 * template. Both templates are built once and reused for every item.
 */
using Bank.Online.Deposits;
using Xamarin.Forms;

namespace RalreLia.Deposits
{
    public class DepositsDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate depositsDataTemplate;
        private readonly DataTemplate noDepositsDataTemplate;

        public DepositsDataTemplateSelector()
        {
            depositsDataTemplate = new DataTemplate(typeof(DepositsViewCell));
            noDepositsDataTemplate = new DataTemplate(typeof(NoDepositsViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var deposit = item as DepositsModel;
            if (deposit == null)
                return null;

            return deposit.IsEmpty ? noDepositsDataTemplate : depositsDataTemplate;
        }
    }
}
