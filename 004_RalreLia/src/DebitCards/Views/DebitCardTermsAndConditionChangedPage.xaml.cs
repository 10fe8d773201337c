/*
 * Builds a dialog whose two actions both raise OnAccepted and then call CloseUp. Tapping
 * AcceptStack passes an empty string, while clicking the added link passes "ShowFaq", so a
 * listener tells them apart only by that argument.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;

namespace RalreLia.DebitCards.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebitCardTermsAndConditionChangedPage : SytadorDialogPage
    {
        public DebitCardTermsAndConditionChangedPage()
        {
            // InitializeComponent must run first, because AcceptStack and bodyStack come from the
            // XAML and are used below.
            InitializeComponent();
            
            var acceptButtonTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            acceptButtonTap.Tapped += (s, e) =>
            {
                OnAccepted(new SytadorDialogEventArgs(string.Empty));

                CloseUp();
            };

            AcceptStack.GestureRecognizers.Add(acceptButtonTap);

            var link = new URLLabel {
                Style = StyleHelper.ActionableLinkGreenSmall,
                UrlContent = new UrlClickableContent
                {
                    Content = DebitCardResources.DebitCardTermsUpdatedLinkText,
                    Links = new List<UrlRange>
                    {
                        new UrlRange
                        {
                            // One range from 0 to the text's length makes the whole label
                            // clickable, and its Link value is the display text itself.
                            Link = DebitCardResources.DebitCardTermsUpdatedLinkText,
                            Start = 0,
                            Length = DebitCardResources.DebitCardTermsUpdatedLinkText.Length,
                        }
                    }
                }
            };
            link.ClickedUrl += (object sender, UrlClickEventArgs e) =>
            {
                OnAccepted(new SytadorDialogEventArgs("ShowFaq"));

                CloseUp();
            };
            // Added after the XAML content, so the link sits below bodyStack's existing children.
            bodyStack.Children.Add(link);
        }
    }
}
