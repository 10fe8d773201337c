/*
 * A dialog on SytadorDialogPage with a title, a single button and a body. The body holds
 * explanatory text and a tappable icon label that acts as a checkbox. Each tap swaps the label
 * between two glyphs and raises Clicked with a Boolean State. The constructor sets the title and
 * button first, then assigns BodyStack, and only then calls BuildPage.
 */
using System;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.DebitCards.ViewModels;
using Xamarin.Forms;

namespace RalreLia.DebitCards.Views
{
    public class DebitCardInternationalUnBlockEventArgs : EventArgs
    {
        public Boolean State { get; set; }

        public DebitCardInternationalUnBlockEventArgs(Boolean state)
        {
            this.State = state;
        }
    }

    public class DebitCardInternationalUnBlockPage : SytadorDialogPage
    {
        public event DebitCardInternationalUnBlockDelegate Clicked;

        /// <summary>
        /// There is no once-only guard here, so Clicked is raised on every tap that has a
        /// subscriber.
        /// </summary>
        protected virtual void OnClicked(DebitCardInternationalUnBlockEventArgs e)
        {
            if (Clicked != null)
            {               
                Clicked(this, e);
            }
        }

        public DebitCardInternationalUnBlockPage()
        {
            TitleStack = DefaultTitle(DebitCardResources.UnblockInternationalTitle);
            SingleDialogLabelButton(DebitCardResources.UnblockInternationalButtonText);

            BuildBodyPage();
            BuildPage();
        }

        private void BuildBodyPage()
        {
            // The label's text is the only record of the checkbox state; the tap handler reads it
            // back to decide which way to toggle.
            FontAwesome5Label checkBox = new FontAwesome5Label()
            {
                Text = "\uF0C8",
                AutomationId = AutomationLabelResources.ManageDebitCard_NotePopup_CheckBox
            };

            var checkBoxTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };

            // Moving away from the starting glyph reports State false, and moving back reports
            // true. For example, the first tap sends false, the second true and the third false
            // again.
            checkBoxTap.Tapped += (a, c) => {

                if (checkBox.Text == "\uF0C8")
                {
                    checkBox.Text = "\uF14A";
                    OnClicked(new DebitCardInternationalUnBlockEventArgs(false));

                }else{
                    checkBox.Text = "\uF0C8";
                    OnClicked(new DebitCardInternationalUnBlockEventArgs(true));
                }
            };

            checkBox.GestureRecognizers.Add(checkBoxTap);


            // The outer stack only adds bottom padding. The inner stack holds the body text above
            // a horizontal row that pairs the checkbox with its message.
            StackLayout bodyStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(0, 0, 0, 20),
                Spacing = 10,
                Children = {
                    new StackLayout(){
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.FromHex(ColorResources.White),
                        Padding = new Thickness(20, 5, 20, 10),
                        Spacing = 20,
                        Children = {
                            new AppLabel(){ Text = DebitCardResources.UnblockInternationalBodyText, Style = StyleHelper.LookupSelectionLabelText},
                            new StackLayout(){
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    checkBox,
                                    new AppLabel(){ Text = DebitCardResources.UnblockInternationalMessageText, Style = StyleHelper.LookupSelectionLabelText},
                                }
                            }
                        }
                    },
                }
            };

            // The body is assigned before BuildPage runs in the constructor.
            BodyStack = bodyStackLayout;
        }
    }
}
