/*
 * Builds a popup dialog from three stacked sections (a title, a scrolling body and a button area)
 * and reports which button was tapped. Each constructor first calls Init, then fills the section
 * properties, and finally calls BuildPage, which reads those properties to assemble Content. Every
 * accept or action tap goes through AcceptButtonProcess, which either raises Accepted or sends a
 * MessagingCenter message. The shared bEventFired flag lets at most one of Accepted, Canceled or
 * Exited reach subscribers per dialog. It is also set when the message is sent, so closing the
 * page later does not also report Exited.
 */
using System;

using Xamarin.Forms;

using Rg.Plugins.Popup.Pages;

using RalreLia.CustomRenderers;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Animations;
using RalreLia.Helpers;

namespace RalreLia.Controls
{
    public class SytadorDialogPage : PopupPage
    {
        /// <summary>
        /// Once-only guard shared by the three On* raisers and AcceptButtonProcess; it is cleared
        /// only in Init, so after one event has reached a handler the other two are silently
        /// dropped.
        /// </summary>
        private bool bEventFired = false;
        public event SytadorDialogDelegate Accepted;
        public event SytadorDialogDelegate Canceled;
        public event SytadorDialogDelegate Exited;

        /// <summary>
        /// Raises only when a handler is attached and nothing has fired yet; with no subscriber the
        /// flag stays false, so a later Exited can still be reported.
        /// </summary>
        protected virtual void OnAccepted(SytadorDialogEventArgs e)
        {
            if (Accepted != null && bEventFired == false)
            {
                bEventFired = true;
                Accepted(this, e);
            }
        }

        /// <summary>
        /// Same rule as OnAccepted: firing here sets the flag before the page closes, so the Exited
        /// raised from OnDisappearing is suppressed.
        /// </summary>
        protected virtual void OnCanceled(SytadorDialogEventArgs e)
        {
            if (Canceled != null && bEventFired == false)
            {
                bEventFired = true;
                Canceled(this, e);
            }
        }

        protected virtual void OnExited(SytadorDialogEventArgs e)
        {
            if (Exited != null && bEventFired == false)
            {
                bEventFired = true;
                Exited(this, e);
            }
        }


        /// <summary>
        /// The three sections BuildPage stacks top to bottom; any left null is skipped there.
        /// </summary>
        StackLayout titleStack, bodyStack, buttonContainerStack;

        public StackLayout TitleStack
        {
            get { return titleStack; }
            set
            {
                if (object.Equals(titleStack, value))
                    return;

                titleStack = value;
                OnPropertyChanged("TitleStack");
            }
        }

        public StackLayout BodyStack
        {
            get { return bodyStack; }
            set
            {
                if (object.Equals(bodyStack, value))
                    return;

                bodyStack = value;
                OnPropertyChanged("BodyStack");
            }
        }

        public StackLayout ButtonContainerStack
        {
            get { return buttonContainerStack; }
            set
            {
                if (object.Equals(buttonContainerStack, value))
                    return;

                buttonContainerStack = value;
                OnPropertyChanged("ButtonContainerStack");
            }
        }

        /// <summary>
        /// Horizontal padding on each side of the dialog, subtracted twice in Init to size the
        /// buttons; it must be set before Init runs to affect button widths.
        /// </summary>
        private double borderWidth = 30;

        public double BorderWidth
        {
            get { return borderWidth; }
            set
            {
                if (borderWidth == value)
                    return;

                borderWidth = value;
                OnPropertyChanged("BorderWidth");
            }
        }

        /// <summary>
        /// Top padding of the title built by DefaultTitle; it is read only when the title is built,
        /// so changing it afterwards leaves an existing title as it was.
        /// </summary>
        private int topTitlePadding = 25;

        public int TopTitlePadding
        {
            get { return topTitlePadding; }
            set
            {
                if (topTitlePadding == value)
                    return;

                topTitlePadding = value;
                OnPropertyChanged("TopTitlePadding");
            }
        }

        /// <summary>
        /// Half of the usable width, computed in Init; two-button rows use it per button, single
        /// and action buttons use twice it. With a 400-wide screen and the default border, (400 -
        /// 60) * 0.5 gives 170.
        /// </summary>
        double widthOfButtons;

        public double WidthOfButtons
        {
            get { return widthOfButtons; }
            set
            {
                if (widthOfButtons == value)
                    return;

                widthOfButtons = value;
                OnPropertyChanged("WidthOfButtons");
            }
        }

        /// <summary>
        /// Applied to accept and action labels when they are built, so it must be set before the
        /// button builders run, as the style-taking constructor does.
        /// </summary>
        private Style acceptLabelButtonStyle = StyleHelper.ApplyLabelAsButtonWhiteText;
        public Style AcceptLabelButtonStyle
        {
            get { return acceptLabelButtonStyle; }
            set
            {
                if (object.Equals(acceptLabelButtonStyle, value))
                    return;

                acceptLabelButtonStyle = value;
                OnPropertyChanged("AcceptLabelButtonStyle");
            }
        }

        /// <summary>
        /// Read only by DefaultLabelButtons for the accept cell; the single button and the action
        /// buttons use StyleHelper.ButtonGreen directly.
        /// </summary>
        private Color acceptLabelBackgroundColor = StyleHelper.ButtonGreen;

        public Color AcceptLabelBackgroundColor
        {
            get
            {
                return acceptLabelBackgroundColor;
            }
            set
            {
                if (acceptLabelBackgroundColor == value)
                    return;

                acceptLabelBackgroundColor = value;
                this.OnPropertyChanged("AcceptLabelBackgroundColor");
            }
        }

        /// <summary>
        /// Message name sent through MessagingCenter in message mode, with this page as an object
        /// sender and the tapped label's text as the string argument.
        /// </summary>
        private string dialogAcceptMessageSenderText = "ActionDialogTap";

        /// <summary>
        /// When true, accept and action taps send a message instead of raising Accepted, and the
        /// page is not closed by the tap.
        /// </summary>
        private bool useMessagesForEvents;
        public bool UseMessagesForEvents
        {
            get
            {
                return useMessagesForEvents;
            }
            set
            {
                if (useMessagesForEvents == value)
                    return;

                useMessagesForEvents = value;
                this.OnPropertyChanged("UseMessagesForEvents");
            }
        }

        /// <summary>
        /// Used only in event mode; when false the dialog stays open after Accepted, and further
        /// accept taps raise nothing more because the flag is already set.
        /// </summary>
        private bool closeAfterAccept = true;
        public bool CloseAfterAccept
        {
            get
            {
                return closeAfterAccept;
            }
            set
            {
                if (closeAfterAccept == value)
                    return;

                closeAfterAccept = value;
                this.OnPropertyChanged("CloseAfterAccept");
            }
        }

        public string DialogAcceptMessageSenderText
        {
            get
            {
                return dialogAcceptMessageSenderText;
            }
            set
            {
                if (string.Equals(dialogAcceptMessageSenderText, value, StringComparison.Ordinal))
                    return;

                dialogAcceptMessageSenderText = value;
                this.OnPropertyChanged("DialogAcceptMessageSenderText");
            }
        }

        /// <summary>
        /// Builds no sections and leaves Content null; the caller sets the stacks or uses the
        /// Default* helpers, then calls BuildPage.
        /// </summary>
        public SytadorDialogPage()
        {
            Content = null;
            Init();
        }

        /// <summary>
        /// Init must come first because the button builders read WidthOfButtons, which Init
        /// computes.
        /// </summary>
        public SytadorDialogPage(string sTitleText, StackLayout sBody, string btnAcceptText)
        {
            Init();
            this.TitleStack = DefaultTitle(sTitleText);
            this.BodyStack = sBody;
            SingleDialogLabelButton(btnAcceptText);
            this.BuildPage();
        }

        public SytadorDialogPage(StackLayout sTitle, StackLayout sBody, string btnAcceptText)
        {
            Init();
            this.TitleStack = sTitle;
            this.BodyStack = sBody;
            SingleDialogLabelButton(btnAcceptText);
            this.BuildPage();
        }

        public SytadorDialogPage(StackLayout sTitle, StackLayout sBody, string btnAcceptText, string btnCancelText)
        {
            Init();
            this.TitleStack = sTitle;
            this.BodyStack = sBody;
            DefaultLabelButtons(btnAcceptText, btnCancelText);
            this.BuildPage();
        }

        public SytadorDialogPage(string sTitleText, StackLayout sBody, string btnAcceptText, string btnCancelText)
        {
            Init();
            this.TitleStack = DefaultTitle(sTitleText);
            this.BodyStack = sBody;
            DefaultLabelButtons(btnAcceptText, btnCancelText);
            this.BuildPage();
        }

		/// <summary>
		/// A blank button text falls back to the resource texts inside the builders;
		/// bAcceptButtonOnly chooses one full-width accept button instead of the cancel and accept
		/// pair.
		/// </summary>
		public SytadorDialogPage(string sTitleText, string sBodyText, string btnAcceptText = "", string btnCancelText = "", bool bAcceptButtonOnly = false)
        {
            Init();
            this.TitleStack = DefaultTitle(sTitleText);
            DefaultBody(sBodyText);

            if (bAcceptButtonOnly == false)
            {
                DefaultLabelButtons(btnAcceptText, btnCancelText);
            }
            else
            {
                SingleDialogLabelButton(btnAcceptText);
            }
            this.BuildPage();
        }

		/// <summary>
		/// The style is stored before the buttons are built so the accept label picks it up; a null
		/// style keeps the default.
		/// </summary>
		public SytadorDialogPage(string sTitleText, string sBodyText, Style acceptButtonTextstyle, string btnAcceptText = "", string btnCancelText = "", bool bAcceptButtonOnly = false)
        {
            if (acceptButtonTextstyle != null)
            {
                this.AcceptLabelButtonStyle = acceptButtonTextstyle;
            }
            Init();
            this.TitleStack = DefaultTitle(sTitleText);
            DefaultBody(sBodyText);

            if (bAcceptButtonOnly == false)
            {
                DefaultLabelButtons(btnAcceptText, btnCancelText);
            }
            else
            {
                SingleDialogLabelButton(btnAcceptText);
            }
            this.BuildPage();
        }

        /// <summary>
        /// Chains to the centering overload with centerText set to true.
        /// </summary>
        public SytadorDialogPage(string sTitleText, string sBodyText, string btnAcceptText) : this(sTitleText, sBodyText, btnAcceptText, true)
        {
        }

        /// <summary>
        /// Builds a body whose text alignment follows centerText and a single accept button.
        /// </summary>
        public SytadorDialogPage(string sTitleText, string sBodyText, string btnAcceptText, bool centerText)
        {
            Init();
            this.TitleStack = DefaultTitle(sTitleText);
            DefaultBody(sBodyText, centerText);
            SingleDialogLabelButton(btnAcceptText);
            this.BuildPage();
        }

        /// <summary>
        /// Builds an action sheet: ActionStack installs the button area and returns its inner
        /// stack, and each text becomes a full-width button whose tap reaches AcceptButtonProcess
        /// with that text. The trailing cancel entry is built the same way, so it raises Accepted
        /// with the cancel text, not Canceled. The body is built only for non-blank text, and a
        /// null array throws at the foreach.
        /// </summary>
        public SytadorDialogPage(string sTitleText, string sBodyText, string[] actionButtonsText, string btnCancelText = "")
        {
            Init();
            this.TitleStack = DefaultTitle(sTitleText);
            var bodyStackLayout = ActionStack();
            if (string.IsNullOrWhiteSpace(sBodyText) == false)
            {
                DefaultBody(sBodyText);
            }

            foreach (var item in actionButtonsText)
            {
                bodyStackLayout.Children.Add(ActionSheetStack(item));
            }

            // Gap between the action buttons and the cancel entry.
            bodyStackLayout.Children.Add(ScheduleTransferHelpers.SpacerStack(5));

            // Cancel button
            bodyStackLayout.Children.Add(ActionSheetStack(string.IsNullOrWhiteSpace(btnCancelText) ? DebitCardResources.CancelText : btnCancelText, Xamarin.Forms.Color.FromHex(ColorResources.VeryVeryLightGray), StyleHelper.WhiteLabelAsButtonLabel));

            this.BuildPage();
        }

        /// <summary>
        /// The width uses BorderWidth as it stands at this point, 30 by default, so later border
        /// changes do not resize buttons that are already built.
        /// </summary>
        void Init()
        {
            WidthOfButtons = (App.ScreenSize.Width - (BorderWidth * 2)) * 0.5;
            this.bEventFired = false;

            Animation = new RalreLia.Helpers.UserAnimationBasicFade();

            // Background taps do not dismiss the dialog, so it closes only through its own buttons
            // or CloseUp.
            CloseWhenBackgroundIsClicked = false;

            AutomationId = AutomationLabelResources.General_DialogPage;
        }

        /// <summary>
        /// Builds a horizontal row with cancel on the left and accept on the right, each
        /// WidthOfButtons wide, and stores it in ButtonContainerStack, replacing any previous
        /// button area.
        /// </summary>
        public void DefaultLabelButtons(string sAcceptText = "", string sCancelText = "")
        {
            var acceptLabel = new AppLabel
            {
                Text = string.IsNullOrWhiteSpace(sAcceptText) ? DebitCardResources.ApplyText : sAcceptText,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = AcceptLabelButtonStyle,
                AutomationId = AutomationLabelResources.Popup_AcceptButton
            };

            var cancelLabel = new AppLabel
            {
                Text = string.IsNullOrWhiteSpace(sCancelText) ? DebitCardResources.CancelText : sCancelText,
                Style = StyleHelper.WhiteLabelAsButtonLabel,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.VeryVeryLightGray),
                AutomationId = AutomationLabelResources.Popup_CancelButton
            };

            var acceptStack = new StackLayout
            {
                HeightRequest = 50,
                WidthRequest = WidthOfButtons,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = AcceptLabelBackgroundColor
            };
            acceptStack.Children.Add(acceptLabel);

            var cancelStack = new StackLayout
            {
                HeightRequest = 50,
                WidthRequest = WidthOfButtons,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.VeryVeryLightGray)
            };
            cancelStack.Children.Add(cancelLabel);

            var cancelTap = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };

            // Canceled is raised before CloseUp, so the flag is already set when OnDisappearing
            // tries to report Exited.
            cancelTap.Tapped += (object sender, EventArgs e) =>
            {
                OnCanceled(new SytadorDialogEventArgs(cancelLabel.Text));
                this.CloseUp();
            };

            cancelStack.GestureRecognizers.Add(cancelTap);

            var acceptTap = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };

            // Passes the label's displayed text, which may be the resource fallback, so handlers
            // can tell which button was tapped.
            acceptTap.Tapped += (object sender, EventArgs e) =>
            {
                AcceptButtonProcess(acceptLabel.Text);
            };

            acceptStack.GestureRecognizers.Add(acceptTap);

            var buttonStack = new StackLayout
            {
                BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.VeryVeryLightGray),
                Padding = new Thickness(0),
                Children = {
                    new StackLayout {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0,
                        Children = {
                            cancelStack,
                            acceptStack
                        }
                    }
                }
            };
            ButtonContainerStack = buttonStack;
        }

        /// <summary>
        /// Builds one accept button twice WidthOfButtons wide, with a fixed green background, and
        /// stores it as the button area.
        /// </summary>
        public void SingleDialogLabelButton(string sAcceptText = "")
        {
            var acceptLabel = new AppLabel
            {
                Text = string.IsNullOrWhiteSpace(sAcceptText)
                    ? DebitCardResources.ApplyText
                    : sAcceptText,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = StyleHelper.ButtonGreen,
                Style = AcceptLabelButtonStyle,
                AutomationId = AutomationLabelResources.SingleDialog_AcceptButton
            };

            var acceptStack = new StackLayout
            {
                HeightRequest = 50,
                WidthRequest = WidthOfButtons * 2,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = StyleHelper.ButtonGreen
            };
            acceptStack.Children.Add(acceptLabel);

            var acceptTap = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };

            acceptTap.Tapped += (object sender, EventArgs e) =>
            {
                AcceptButtonProcess(acceptLabel.Text);
            };

            acceptStack.GestureRecognizers.Add(acceptTap);

            var buttonStack = new StackLayout
            {
                BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.VeryVeryLightGray),
                Padding = new Thickness(0),
                Children = {
                    new StackLayout {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0,
                        Children = {
                            acceptStack
                        }
                    }
                }
            };
            ButtonContainerStack = buttonStack;
        }

        /// <summary>
        /// Action entries default to the green background and the accept label style.
        /// </summary>
        private StackLayout ActionSheetStack(string sActionText)
        {
            return ActionSheetStack(sActionText, StyleHelper.ButtonGreen);
        }

        /// <summary>
        /// Label and cell share the background color; a null style falls back to
        /// AcceptLabelButtonStyle.
        /// </summary>
        private StackLayout ActionSheetStack(string sActionText, Color backgroundColor, Style style = null)
        {
            var actionLabel = new AppLabel
            {
                Text = sActionText,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = backgroundColor,
                Style = style ?? AcceptLabelButtonStyle
            };

            var actionStack = new StackLayout
            {
                HeightRequest = 50,
                WidthRequest = WidthOfButtons * 2,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = backgroundColor
            };
            actionStack.Children.Add(actionLabel);

            var actionTap = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };

            actionTap.Tapped += (object sender, EventArgs e) =>
            {
                AcceptButtonProcess(actionLabel.Text);
            };

            actionStack.GestureRecognizers.Add(actionTap);

            return actionStack;
        }

        /// <summary>
        /// Uses the dark gray dialog title style with the default horizontal padding of 20.
        /// </summary>
        public StackLayout DefaultTitle(string sTitle)
        {
            return DefaultTitle(sTitle, StyleHelper.DialogTitleDarkGrayLabel);
        }

        /// <summary>
        /// Returns the title stack without assigning it, so the caller sets TitleStack, unlike
        /// DefaultBody, which assigns BodyStack itself.
        /// </summary>
        public StackLayout DefaultTitle(string sTitle, Style style, int horizontalPadding = 20)
        {
            var titleStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.White),
                Padding = new Thickness(horizontalPadding, this.TopTitlePadding, horizontalPadding, 10),
                Spacing = 0
            };

            titleStackLayout.Children.Add(new AppLabel
            {
                Text = sTitle,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = style
            });

            return titleStackLayout;
        }

        /// <summary>
        /// Assigns BodyStack as well as returning it; the body is hidden only for null or empty
        /// text, so whitespace-only text still shows an empty area.
        /// </summary>
        public StackLayout DefaultBody(string sBodyText, bool bCenterText)
        {
            var labelDependingAlignment = new AppLabel
            {
                Text = sBodyText,
                Style = StyleHelper.LookupSelectionLabelText
            };

            if (bCenterText)
            {
                labelDependingAlignment.HorizontalTextAlignment = TextAlignment.Center;
            }

            var bodyStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.White),
                Padding = new Thickness(0, 0, 0, 20),
                Spacing = 10,
                IsVisible = !string.IsNullOrEmpty(sBodyText),
                Children =
                {
                    new StackLayout
                    {
                        Orientation=StackOrientation.Vertical,
                        BackgroundColor =Xamarin.Forms.Color.FromHex(ColorResources.White),
                        Padding=new Thickness(20,10),
                        Spacing=20,
                        Children=
                        {
                           labelDependingAlignment
                        }
                    }
                }
            };
            BodyStack = bodyStackLayout;
            return BodyStack;
        }
        /// <summary>
        /// Same layout as the centering overload but without centering, and with an automation id
        /// on the label; a null style falls back to the lookup selection label style.
        /// </summary>
        public StackLayout DefaultBody(string sBodyText, Style style = null)
        {
            var bodyStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.White),
                Padding = new Thickness(0, 0, 0, 20),
                Spacing = 10,
                IsVisible = !string.IsNullOrEmpty(sBodyText),
                Children =
                {
                    new StackLayout
                    {
                        Orientation=StackOrientation.Vertical,
                        BackgroundColor =Xamarin.Forms.Color.FromHex(ColorResources.White),
                        Padding=new Thickness(20,10),
                        Spacing=20,
                        Children=
                        {
                            new AppLabel
                            {
                                Text = sBodyText,
                                Style = style ?? StyleHelper.LookupSelectionLabelText,
                                AutomationId = AutomationLabelResources.General_Dialog_BodyText
                            }
                        }
                    }
                }
            };
            BodyStack = bodyStackLayout;
            return BodyStack;
        }

        /// <summary>
        /// Besides returning the inner stack that receives action buttons, this replaces
        /// ButtonContainerStack with a container holding that stack.
        /// </summary>
        private StackLayout ActionStack()
        {
            //entire body
            var bodyStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.White),
                Padding = new Thickness(20, 10),
                Spacing = 2
            };

            var buttonStack = new StackLayout
            {
                BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.VeryVeryLightGray),
                Padding = new Thickness(0),
                Children = {
                    new StackLayout {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Xamarin.Forms.Color.FromHex(ColorResources.White),
                        Padding = new Thickness(0, 0, 0, 20),
                        Spacing = 10,
                        Children  = {
                            bodyStackLayout
                        }
                    }
                }
            };
            ButtonContainerStack = buttonStack;

            return bodyStackLayout;
        }

        /// <summary>
        /// Reports Exited with empty text however the popup closes, unless an event has already
        /// fired or a message was sent.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            OnExited(new SytadorDialogEventArgs(string.Empty));
        }
        /// <summary>
        /// Returning true marks the hardware back press as handled, so it never closes the dialog.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Ignore Hardware back Button
            return true;
        }

        /// <summary>
        /// Reads the three sections at call time, so it must run after they are set; calling it
        /// again rebuilds Content from their current values.
        /// </summary>
        public void BuildPage()
        {
            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var mainStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Padding = new Thickness(BorderWidth, 0),
                Margin = new Thickness(0, 20)
            };

            // Only the body is wrapped in the scroll view, so long text scrolls while the title
            // and buttons stay in place.
            scrollView.Content = this.BodyStack;
            if (this.TitleStack != null)
                mainStack.Children.Add(this.TitleStack);

            if (this.BodyStack != null)
                mainStack.Children.Add(scrollView);

            if (this.ButtonContainerStack != null)
                mainStack.Children.Add(this.ButtonContainerStack);

            Content = mainStack;
        }

        /// <summary>
        /// In event mode Accepted is raised and the page may close; in message mode the flag is set
        /// directly, so no Accepted, Canceled or later Exited reaches subscribers, and the page
        /// stays open.
        /// </summary>
        private void AcceptButtonProcess(string sMessageText)
        {
            if (UseMessagesForEvents == false)
            {
                OnAccepted(new SytadorDialogEventArgs(sMessageText));
                if (this.CloseAfterAccept)
                {
                    this.CloseUp();
                }
            }
            else
            {
                // Set before sending so that closing the page afterwards does not also raise
                // Exited.
                this.bEventFired = true;
                MessagingCenter.Send<object, string>(this, this.DialogAcceptMessageSenderText, sMessageText);
            }
        }

        /// <summary>
        /// Pops the topmost popup on the Rg.Plugins.Popup stack without awaiting it, animated
        /// according to App.IsAnimationEnabled.
        /// </summary>
        public void CloseUp()
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
        }
    }
}
