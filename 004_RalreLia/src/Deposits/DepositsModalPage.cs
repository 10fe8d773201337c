/*
 * Runs the first step of a mobile check deposit. The user picks a destination account, types an
 * amount and captures front and back check images, and all of it collects in one DepositRequest
 * held by the page. Account and amount can arrive through the IAccountSelector and IAmountSelector
 * methods, or from the amount text read during validation. Images arrive through SetFrontImage and
 * SetBackImage. Tapping Next runs Validate, which marks every invalid field and, only when nothing
 * is wrong, hands the request and this page to DepositsVerifyModalPage. SetImageMissing paints a
 * slot red and the image setters undo that.
 */
namespace RalreLia.Deposits
{
    using FFImageLoading.Forms;
    using System;
    using System.Globalization;
    using System.Reflection;
    using RalreLia.Controls;
    using RalreLia.CustomRenderers;
    using RalreLia.Helpers;
    using RalreLia.SelectionRows;
    using Xamarin.Forms;

    /// <summary>
    /// Implements both selector interfaces, but a deposit has only one account side: GetToAccount
    /// throws and SetToAccount reroutes to SetFromAccount.
    /// </summary>
    public class DepositsModalPage : ContentPage, IAccountSelector, IAmountSelector
    {
        /// <summary>
        /// The pending request: account reference, amount and both images. It is created once in
        /// the constructor and is passed to the verify page when Next succeeds.
        /// </summary>
        Bank.Online.Deposits.DepositRequest deposit;

        /// <summary>
        /// Destination account cell; Validate puts its error on this cell when no account has been
        /// chosen.
        /// </summary>
        AccountSelectionCell fromAccount;
        /// <summary>
        /// Amount cell; Validate parses the text of its inner amount entry rather than trusting a
        /// stored value.
        /// </summary>
        NumberInputCell amount;

        /// <summary>
        /// Check marks for each image slot, hidden until a picture for that side has been set.
        /// </summary>
        FontAwesome5Label frontCheck;
        FontAwesome5Label backCheck;

        /// <summary>
        /// Strip under the amount; SetFromAccount rewrites it with the chosen account's deposit
        /// limits.
        /// </summary>
        AppLabel notice;

        public Image placeHolderBack;
        public Image placeHolderFront;

        /// <summary>
        /// Frames for the two image slots. Their background shows as a thin border around the white
        /// content and turns red when that side's image is missing.
        /// </summary>
        RelativeLayout front;
        RelativeLayout back;

        AppLabel frontLabel;
        AppLabel backLabel;

        /// <summary>
        /// Tap-to-retake hints under each slot, shown once a picture exists for that side.
        /// </summary>
        AppLabel frontRetake;
        AppLabel backRetake;

        /// <summary>
        /// Created on the first front-slot tap while the instructions setting is skipped, then
        /// reused for later taps.
        /// </summary>
        CameraManager manager;

        /// <summary>
        /// Message and icon under the slots, shared by both sides, so a single line reports any
        /// missing image.
        /// </summary>
        Label validation;
        FontAwesome5Label validationIcon;

        /// <summary>
        /// A positive bankReference preselects that account from the session cache. Zero, a
        /// negative value or a reference with no match leaves the account unset.
        /// </summary>
        public DepositsModalPage(int bankReference = 0)
        {
            this.Title = DepositsResources.MakeDepositTitle;
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            AutomationId = AutomationLabelResources.DepositsModalPage;
            this.BackgroundColor = Color.White;
            AppToolbarItem cancelItem = new AppToolbarItem { Text = AppResources.Cancel, StyleId = "DepositNext" };
            cancelItem.BlockingClicked += this.Cancel_Clicked;
            ToolbarItems.Add(cancelItem);

            // Must exist before SetFromAccount runs below, since that method writes the account
            // reference into it.
            this.deposit = new Bank.Online.Deposits.DepositRequest();

            // Init has to come before SetFromAccount, which writes to the fromAccount cell and the
            // notice label; both are created inside Init.
            Init();

            if (bankReference > 0)
            {
                // List Find returns null when no account matches, which the following check
                // covers.
                Bank.Online.Accounts.BankAccount account = RalreLia.Services.SessionCache.Accounts.Find(
                    delegate (Bank.Online.Accounts.BankAccount a)
                    {
                        return a.Reference == bankReference;
                    }
                    );

                if (account != null)
                {
                    this.SetFromAccount(account);
                }
            }
        }

        /// <summary>
        /// Stacks, top to bottom in a scroll view: account cell, hairline divider, amount cell,
        /// limit notice strip, spacer, image slots with their messages, then the Next button with
        /// disclaimers and links.
        /// </summary>
        private void Init()
        {
            var scrollView = new ScrollView {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
            };

            var layout = new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 20, 0, 0),
                Spacing = 0,
            };
            scrollView.Content = layout;



            // The cell gets this page as its IAccountSelector, together with the To direction.
            this.fromAccount = new AccountSelectionCell(
                    DepositsResources.DepositTo,
                    this,
                    Bank.Online.Security.TransferDirection.To,
                    false,
                    true,
                    AutomationLabelResources.DepositsModalPage_FromAccount,
                    AutomationLabelResources.AccountAutoFillField
                );
            layout.Children.Add(this.fromAccount);
            layout.Children.Add(new BoxView
            {
                Color = Color.Gray,
                HeightRequest = .25,
                Opacity = 1,
            });

            // The cell gets this page as its IAmountSelector, whose SetAmount stores a value into
            // the request.
            this.amount = new NumberInputCell(TransfersResources.Amount, TransfersResources.EnterAmount, this, 9, true, false, false, AutomationLabelResources.DepositsModalPage_Amount);
            layout.Children.Add(this.amount);

            layout.Children.Add(
                new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                    HeightRequest = 25,
                    Padding = new Thickness(0, 5, 17, 5),
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        (this.notice = new AppLabel()
                        {
                            Text = DepositsResources.LimitNotice,
                             VerticalOptions = LayoutOptions.CenterAndExpand,
                             HorizontalTextAlignment = TextAlignment.End,
                             VerticalTextAlignment = TextAlignment.Center,
                            Style = StyleHelper.InformationalMessage
                        })
                    }
                }
            );

            layout.Children.Add(new BoxView { HeightRequest = 10 });

            // The image slots are built before the submit block, so they sit above the Next
            // button.
            layout.Children.Add(this.AddMobileDepositIcons());
            layout.Children.Add(this.AddSubmitPlusTips());

            this.Content = scrollView;

        }

        /// <summary>
        /// Builds the Next button, the deposit disclaimer and a row holding the terms link and the
        /// photo tips link.
        /// </summary>
        private StackLayout AddSubmitPlusTips()
        {
            var width = App.ScreenSize.Width;

            AppButton nextButton = StyleHelper.GreenButtonRoundedBorder(AppResources.Next, "NextDepositsButton", StyleHelper.ButtonLabel);
            // Button width follows the screen: on a screen 360 wide it requests 328.
            nextButton.WidthRequest = width - 32;
            nextButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            nextButton.BlockingClicked += this.Next_Clicked;

            FontAwesome5Label termsIcon = new FontAwesome5Label
            {
                Text = "\uF05A",
                FontSize = 14,
                TextColor = StyleHelper.ButtonGreen,
                VerticalTextAlignment = TextAlignment.Center
            };

            AppLabel termsLink = new AppLabel
            {
                Style = StyleHelper.ActionableLink,
                Text = DepositsResources.Terms,
                VerticalTextAlignment = TextAlignment.Center,
                AutomationId = AutomationLabelResources.DepositsModalPage_TermsAndConditionsLink
            };

            FontAwesome5Label tipsIcon = new FontAwesome5Label
            {
                Text = "\uF05A",
                FontSize = 14,
                TextColor = StyleHelper.ButtonGreen,
                VerticalTextAlignment = TextAlignment.Center
            };

            AppLabel tipsLink = new AppLabel
            {
                Style = StyleHelper.ActionableLink,
                Text = DepositsResources.PhotoTips,
                VerticalTextAlignment = TextAlignment.Center,
                AutomationId = AutomationLabelResources.DepositsModalPage_PhotoTipsLink
            };

            // A single recognizer is attached to both the icon and the link, so tapping either one
            // opens the tips page.
            TapGestureRecognizer tipsTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tipsTap.Tapped += TipsClicked;
            tipsIcon.GestureRecognizers.Add(tipsTap);
            tipsLink.GestureRecognizers.Add(tipsTap);

            // Same sharing for the terms pair: icon and text both open the terms page.
            TapGestureRecognizer termsTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            termsTap.Tapped += TcTap_Tapped;
            termsIcon.GestureRecognizers.Add(termsTap);
            termsLink.GestureRecognizers.Add(termsTap);

            StackLayout outer = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(17),
                Children =
                {
                    nextButton,
                    new BoxView()
                    {
                        HeightRequest = 20
                    },
                    new StackLayout {
                        Padding = new Thickness(5, 10, 5, 0),
                        Orientation = StackOrientation.Horizontal,
                        Children = {
                            new AppLabel
                            {
                                Text = DepositsResources.DepositsNotice,
                                Style = StyleHelper.InputScreenDisclaimerSmallText
                            }
                        }
                    },
                    new StackLayout {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(5, 10, 5, 0),
                        Children = {
                            termsIcon,
                            termsLink,
                            new BoxView()
                            {
                                WidthRequest = 25
                            },
                            tipsIcon,
                            tipsLink
                        }
                    }
                }
            };

            return outer;
        }

        /// <summary>
        /// Opens the mobile deposit terms in a web page pushed onto this navigation stack.
        /// </summary>
        private async void TcTap_Tapped(object sender, EventArgs e)
        {
            SytadorWebPage page = new SytadorWebPage(DepositsResources.TermsTitle, Constants.MobileDepositTerms,false);
            await Navigation.PushAsyncSingle(page, App.IsAnimationEnabled);
        }

        /// <summary>
        /// Validate returns true when anything is wrong, hence the negation. On failure the page
        /// stays put with its errors showing.
        /// </summary>
        private async void Next_Clicked(object sender, EventArgs e)
        {
            if (! this.Validate())
            {
                // The verify page receives the request built here and a reference back to this
                // page.
                DepositsVerifyModalPage page = new DepositsVerifyModalPage(this.deposit,this);

                await Navigation.PushAsyncSingle(page, App.IsAnimationEnabled);
            }
        }

        /// <summary>
        /// Runs every check without stopping at the first failure, so all errors appear together,
        /// and returns true if any check failed. As a side effect it writes the parsed amount into
        /// the request.
        /// </summary>
        private bool Validate()
        {
            // Each check sets this on failure; none reset it, so one failed check decides the
            // result.
            bool hasError = false;

            decimal temp = 0.00M;

            // Only a missing account is flagged here; nothing clears an earlier account error when
            // an account is present.
            if (this.deposit.Account == null) {
                this.fromAccount.SetError("\uF06A", DepositsResources.ErrorDepositAccount);
                hasError = true;
            }

            // Allows forms such as " $1,250.50 " or "5-". Parentheses and exponents are not
            // allowed, so "(5)" and "1e3" fail to parse.
            NumberStyles amountStyle = NumberStyles.AllowCurrencySymbol | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign | NumberStyles.AllowTrailingWhite;

            // Parsing uses en-US regardless of device locale, so a comma is always read as a
            // thousands separator and a period as the decimal point.
            if (!string.IsNullOrWhiteSpace(this.amount.amount.Text) && decimal.TryParse(this.amount.amount.Text, amountStyle, new CultureInfo("en-US"), out temp))
            {
                this.deposit.Amount = temp;
                // Rejects zero and negatives after a successful parse. For example, "5-" parses to
                // -5 and lands here with the amount error.
                if (this.deposit.Amount == null || this.deposit.Amount <= 0 || this.amount.amount.Text.Length ==0)
                {
                    this.amount.SetError("\uF06A", TransfersResources.ErrorAmount);
                    hasError = true;
                }
                else
                {
                    this.amount.ClearError();
                }
            }
            else
            {
                // Empty, whitespace or unparseable text. deposit.Amount is not reset here, so it
                // keeps whatever value it had before.
                this.amount.SetError("\uF06A", TransfersResources.ErrorAmount);
                hasError = true;
            }

            // The limit check needs both account and amount. It uses deposit.Amount even when this
            // pass failed to parse, in which case that is the earlier value.
            if (RalreLia.Services.SessionCache.Accounts != null && this.deposit.Account != null && this.deposit.Amount != null)
            {
                // Looks the selected account up again in the session cache to read its
                // per-transaction settings.
                foreach (Bank.Online.Transactions.TransactionSettings limits in RalreLia.Services.SessionCache.Accounts.Find(delegate (Bank.Online.Accounts.BankAccount a)
                {
                    return a.Reference == this.deposit.Account.Value;
                }).Transactions)
                {
                    // Only remote deposit settings count, and every matching entry is checked in
                    // turn.
                    if (limits.Transaction == Bank.Online.Transactions.OnlineTransactionType.RemoteDeposit)
                    {
                        // Either limit alone is enough to fail. An amount of 600 against a daily
                        // limit of 500 and a monthly limit of 2000 fails on the daily value and
                        // replaces any amount message with the limits error.
                        if (this.deposit.Amount > limits.DailyAmount || this.deposit.Amount > limits.MonthlyAmount)
                        {
                            this.amount.SetError("\uF06A", DepositsResources.ErrorLimits);
                            hasError = true;
                        }
                    }
                }
            }


            // Both sides are checked independently, so a request missing both images gets both
            // slots painted red.
            if (this.deposit.BackImage == null)
            {
                SetImageMissing(false);
                hasError = true;
            }

            if (this.deposit.FrontImage == null)
            {
                SetImageMissing(true);
                hasError = true;
            }

            return hasError;
        }

        /// <summary>
        /// Shows the shared missing-images message and paints the chosen side's label and frame
        /// red. isFront picks the slot; the message text is the same for either side.
        /// </summary>
        private void SetImageMissing(bool isFront)
        {
            this.validation.IsVisible = true;
            this.validationIcon.IsVisible = true;

            this.validation.Text = DepositsResources.ErrorMissingImages;
            if (isFront)
            {
                this.frontLabel.TextColor = Color.FromHex(ColorResources.RejectedRed);
                this.front.BackgroundColor = Color.FromHex(ColorResources.RejectedRed);
            }
            else {
                this.backLabel.TextColor = Color.FromHex(ColorResources.RejectedRed);
                this.back.BackgroundColor = Color.FromHex(ColorResources.RejectedRed);
            }
        }

        /// <summary>
        /// Opens the full photo tips page on this navigation stack.
        /// </summary>
        private async void TipsClicked(object sender, EventArgs e)
        {
            DepositsInstructionsFullModal img = new DepositsInstructionsFullModal();
            await Navigation.PushAsyncSingle(img, App.IsAnimationEnabled);
        }

        /// <summary>
        /// Builds the two-column slot grid, the shared validation line and the retake hints. Every
        /// size is derived from the screen width.
        /// </summary>
        private StackLayout AddMobileDepositIcons()
        {

            double width = App.ScreenSize.Width;
            // On a screen 360 wide, each slot is 140 wide and the grid row is 115 tall.
            double imgWidth = (width - 80) / 2;
            double imgHeigth = imgWidth - 25;

            StackLayout indent = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                StyleId = "Container",
                WidthRequest = width,
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical
            };



            var grid = new Grid()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                StyleId = "Grid",
                ColumnSpacing = 10
            };
            indent.Children.Add(grid);

            // Two fixed columns of (width − 40) / 2 each, which is 160 apiece on a screen 360
            // wide, so the columns are wider than the slots they hold.
            grid.ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition(){ Width = new GridLength((width-40)/2, GridUnitType.Absolute) },
                new ColumnDefinition(){ Width = new GridLength((width-40)/2, GridUnitType.Absolute) }
            };

            grid.RowDefinitions = new RowDefinitionCollection();

            // The image row has a fixed height equal to the slot height minus 25, while the frames
            // request imgWidth as their height.
            var firstRow = new RowDefinition { Height = new GridLength(imgHeigth, GridUnitType.Absolute) };
            grid.RowDefinitions.Add(firstRow);

            // The frame's background shows through the 1-unit gaps its children leave, which is
            // the border that SetImageMissing and the image setters recolor.
            this.front = new RelativeLayout
            {
                WidthRequest = imgWidth,
                HeightRequest = imgWidth * 1,
                StyleId = "Front",
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayLine),
            };

            StackLayout frontTitle = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 2, 10, 2),
                WidthRequest = imgWidth
            };

            // InputTransparent lets taps on the white area reach the frame's tap recognizer.
            BoxView whiteBackground = new BoxView
            {
                BackgroundColor = Color.White,
                InputTransparent = true
            };

            // Starts as the take-picture prompt image; SetFrontImage replaces the source with the
            // captured picture.
            this.placeHolderFront = new Image()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Source = Constants.TakePictureImage,
                Aspect = Aspect.AspectFit,
                MinimumWidthRequest = imgHeigth,
                MinimumHeightRequest = imgHeigth * 1,

            };

            // Title strip at (1,1) with width parent − 2, leaving a 1-unit margin at the left,
            // right and top.
            front.Children.Add(
                frontTitle,
                xConstraint: Constraint.RelativeToParent((parent) => { return 1; }),
                yConstraint: Constraint.RelativeToParent((parent) => { return 1; }),
                widthConstraint: Constraint.RelativeToParent((parent) => { return parent.Width - 2; })
                );

            // White area below the title with height parent − (title + 1). For a frame 140 tall
            // and a title 24 tall, it starts at y = 24, is 115 tall and ends at 139, leaving a
            // 1-unit bottom margin.
            front.Children.Add(
                whiteBackground,
                xConstraint: Constraint.RelativeToView(frontTitle, (parent, sibling) => { return 1; }),
                yConstraint: Constraint.RelativeToView(frontTitle, (parent, sibling) => { return frontTitle.Height; }),
                widthConstraint: Constraint.RelativeToParent((parent) => { return parent.Width - 2; }),
                heightConstraint: Constraint.RelativeToParent((parent) => { return parent.Height - (frontTitle.Height + 1); })
                );


            // Placed on the same rectangle as the white area and added after it, so the picture
            // draws on top of the white.
            front.Children.Add(placeHolderFront,
                xConstraint: Constraint.RelativeToView(frontTitle, (parent, sibling) => { return 1; }),
                yConstraint: Constraint.RelativeToView(frontTitle, (parent, sibling) => { return frontTitle.Height; }),
                widthConstraint: Constraint.RelativeToParent((parent) => { return parent.Width - 2; }),
                heightConstraint: Constraint.RelativeToParent((parent) => { return parent.Height - (frontTitle.Height + 1); })
                );


            // Hidden until SetFrontImage runs.
            frontCheck = new FontAwesome5Label
            {
                Text = "\uF058",
                TextColor = StyleHelper.ButtonGreen,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsVisible = false,
                FontSize = 18

            };

            frontLabel = new AppLabel
            {
                Text = DepositsResources.CheckFrontLabel,
                TextColor = Color.FromHex(ColorResources.DarkGrayText),
                VerticalTextAlignment = TextAlignment.Center
            };

            frontTitle.Children.Add(frontLabel);
            frontTitle.Children.Add(frontCheck);

            TapGestureRecognizer frontTapRecognizer = new TapGestureRecognizer();
            frontTapRecognizer.NumberOfTapsRequired = 1;

            // When the DoNotShow setting is on, the instructions page is skipped and the camera
            // opens directly. Otherwise the instructions modal is pushed with this page set as its
            // parent.
            frontTapRecognizer.Tapped += async (sender, e) =>
            {
                // The modal is built on every tap, even on the camera path, where it is not used.
                DepositsInstructionsModal modal = new DepositsInstructionsModal(true);
                modal.parent = this;
                if (RalreLia.Helpers.Settings.DoNotShow)
                {
                    if (this.manager == null)
                    {
                        // The true argument matches the flag the front instructions modal
                        // receives.
                        this.manager = new CameraManager(this, true);
                    }
                    this.manager.TakePicture();
                }
                else
                {
                    await Navigation.PushAsyncSingle(modal, App.IsAnimationEnabled);
                }
            };

            front.GestureRecognizers.Add(frontTapRecognizer);


            // Back slot, built the same way as the front slot with its own title, white area,
            // placeholder and check.
            this.back = new RelativeLayout
            {
                WidthRequest = imgWidth,
                HeightRequest = imgWidth * 1,
                StyleId = "Back",
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayLine),
            };

            StackLayout backTitle = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 2, 10, 2),
                WidthRequest = imgWidth
            };

            this.placeHolderBack = new Image()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Source = Constants.TakePictureImage,
                Aspect = Aspect.AspectFit,
                MinimumWidthRequest = imgHeigth,
                MinimumHeightRequest = imgHeigth * 1,

            };

            BoxView whiteBackground1 = new BoxView
            {
                BackgroundColor = Color.White,
                InputTransparent = true
            };

            back.Children.Add(
                backTitle,
                xConstraint: Constraint.RelativeToParent((parent) => { return 1; }),
                yConstraint: Constraint.RelativeToParent((parent) => { return 1; }),
                widthConstraint: Constraint.RelativeToParent((parent) => { return parent.Width - 2; })
                );

            back.Children.Add(
                whiteBackground1,
                xConstraint: Constraint.RelativeToView(backTitle, (parent, sibling) => { return 1; }),
                yConstraint: Constraint.RelativeToView(backTitle, (parent, sibling) => { return backTitle.Height; }),
                widthConstraint: Constraint.RelativeToParent((parent) => { return parent.Width - 2; }),
                heightConstraint: Constraint.RelativeToParent((parent) => { return parent.Height - (backTitle.Height + 1); })
                );


            back.Children.Add(placeHolderBack,
                xConstraint: Constraint.RelativeToView(backTitle, (parent, sibling) => { return 1; }),
                yConstraint: Constraint.RelativeToView(backTitle, (parent, sibling) => { return backTitle.Height; }),
                widthConstraint: Constraint.RelativeToParent((parent) => { return parent.Width - 2; }),
                heightConstraint: Constraint.RelativeToParent((parent) => { return parent.Height - (backTitle.Height + 1); })
                );


            backCheck = new FontAwesome5Label
            {
                Text = "\uF058",
                TextColor = StyleHelper.ButtonGreen,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                FontSize = 18

            };

            backLabel = new AppLabel
            {

                VerticalTextAlignment = TextAlignment.Center,
                Text = DepositsResources.CheckBackLabel,
                TextColor = Color.FromHex(ColorResources.DarkGrayText)
            };

            backTitle.Children.Add(backLabel);
            backTitle.Children.Add(backCheck);

            TapGestureRecognizer backTapRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // Unlike the front slot, the back tap always shows the instructions page and does not
            // consult the DoNotShow setting.
            backTapRecognizer.Tapped += async (sender, e) =>
            {
                DepositsInstructionsModal modal = new DepositsInstructionsModal(false);
                modal.parent = this;

                await Navigation.PushAsyncSingle(modal, App.IsAnimationEnabled);
            };
            back.GestureRecognizers.Add(backTapRecognizer);


            // Front slot goes in column 0 and back slot in column 1 of the single fixed row.
            grid.Children.Add(this.front, 0, 0);
            grid.Children.Add(this.back, 1, 0);

            // One validation line for both slots, hidden until SetImageMissing shows it.
            StackLayout validationInformation = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0),
                Children = {
                    (validationIcon = new FontAwesome5Label
                    {
                        IsVisible = false,
                         TextColor = Color.FromHex(ColorResources.RejectedRed),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start,
                        FontSize = 10,
                            Text = "\uF06A"
                    }),
                    (validation = new AppLabel()
                    {
                        IsVisible = false,
                        Style = StyleHelper.InlineError,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    })
                }
            };
            indent.Children.Add(validationInformation);

            this.frontRetake = new AppLabel()
            {
                Style = StyleHelper.TransactionDetailLabel,
                Text = DepositsResources.TapToRetake,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            this.backRetake = new AppLabel()
            {
                Style = StyleHelper.TransactionDetailLabel,
                Text = DepositsResources.TapToRetake,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // Retake hints go in grid row 1, beneath their slots.
            grid.Children.Add(this.frontRetake, 0, 1);
            grid.Children.Add(this.backRetake, 1, 1);

            return indent;

        }

        /// <summary>
        /// Asks for confirmation first. Only accepting the dialog closes the modal; declining
        /// leaves the page and its entered data as they were.
        /// </summary>
        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            SytadorDialogPage wfDialog = new SytadorDialogPage(AppResources.Cancel, DepositsResources.CancelDeposit, DepositsResources.CancelDepositButton, TransfersResources.DoNotCancel, false);

            wfDialog.Accepted += async delegate (object o, SytadorDialogEventArgs ex)
            {
                // Pops the modal this page sits in, discarding the unsubmitted request.
                await this.Navigation.PopModalAsync();
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(wfDialog);
        }

        /// <summary>
        /// Returns the selected account reference, or 0 when none has been chosen yet.
        /// </summary>
        public int GetFromAccount()
        {
            if (this.deposit.Account.HasValue) {
                return this.deposit.Account.Value;
            }
            return 0;
        }

        /// <summary>
        /// A deposit has only a destination account, which this page stores as its from side.
        /// </summary>
        public int GetToAccount()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Stores the reference, shows the account in the cell and rewrites the notice. With limits
        /// of 500 daily and 2000 monthly, those two values are formatted into the limit notice.
        /// </summary>
        public void SetFromAccount(Bank.Online.Accounts.BankAccount account)
        {
            this.deposit.Account = account.Reference;

            this.fromAccount.SetBankAccount(account);

            foreach (Bank.Online.Transactions.TransactionSettings limits in account.Transactions)
            {
                if (limits.Transaction == Bank.Online.Transactions.OnlineTransactionType.RemoteDeposit)
                {
                    // Returns at the first remote deposit entry, so later entries of that type
                    // never affect the notice.
                    this.notice.Text = string.Format(DepositsResources.LimitNoticeValues, limits.DailyAmount , limits.MonthlyAmount );
                    return;
                }
            }

            // Reached when the account has no remote deposit settings. This resets the notice so a
            // previous account's limits don't linger.
            this.notice.Text = DepositsResources.LimitNotice;

        }

        public void SetToAccount(Bank.Online.Accounts.BankAccount account)
        {
            // Routes to the single account slot, so either selector side ends up in the same
            // place.
            this.SetFromAccount(account);
        }

        /// <summary>
        /// Stores the amount and clears the error without a range check; Validate later re-parses
        /// the text field and overwrites this value.
        /// </summary>
        public void SetAmount(decimal amount)
        {
            this.deposit.Amount = amount;
            this.amount.ClearError();
        }

        /// <summary>
        /// Shows the captured picture and stores its data in the request. It restores the normal
        /// colors that SetImageMissing may have set, and shows the check mark and retake hint.
        /// </summary>
        public void SetBackImage(RalreLia.Helpers.Camera.CameraResult backImage)
        {
            this.placeHolderBack.Source = backImage.Picture;
            // Content type is fixed to JPEG, whatever the camera produced.
            this.deposit.BackImage = new Bank.Online.Deposits.DepositImage() { Data = backImage.Data, ContentType = "image/jpeg" };

            backCheck.IsVisible = true;
            backRetake.IsVisible = true;
            backLabel.TextColor = Color.FromHex(ColorResources.DarkGrayText);
            back.BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayLine);

            // The shared message stays visible while the front image is still missing.
            if (this.deposit.FrontImage != null && this.deposit.BackImage != null)
            {
                validation.IsVisible = false;
                validationIcon.IsVisible = false;
            }

        }

        /// <summary>
        /// Mirror of SetBackImage for the front slot; the shared message hides only once the back
        /// image is present too.
        /// </summary>
        public void SetFrontImage(RalreLia.Helpers.Camera.CameraResult frontImage)
        {
            this.placeHolderFront.Source = frontImage.Picture;
            deposit.FrontImage = new Bank.Online.Deposits.DepositImage() { Data = frontImage.Data, ContentType = "image/jpeg" };

            this.frontCheck.IsVisible = true;
            this.frontRetake.IsVisible = true;
            this.frontLabel.TextColor = Color.FromHex(ColorResources.DarkGrayText);
            this.front.BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayLine);

            if (this.deposit.FrontImage != null && this.deposit.BackImage != null)
            {
                validation.IsVisible = false;
                validationIcon.IsVisible = false;
            }
        }

        /// <summary>
        /// Loads the built-in sample check images into every open deposit page.
        /// </summary>
        public void LoadFrontAndBackImages()
        {
            var assembly = typeof(DepositsModalPage).GetTypeInfo().Assembly;
            // Reads the front image data as text from an embedded resource.
            var stream = assembly.GetManifestResourceStream("RalreLia.Automation.good_front_image_data.txt");
            string frontImageData = "";
            using (var reader = new System.IO.StreamReader(stream))
            {
                frontImageData = reader.ReadToEnd();
            }

            var backStream = assembly.GetManifestResourceStream("RalreLia.Automation.good_back_image_data.txt");

            string backImageData = "";
            using (var reader = new System.IO.StreamReader(backStream))
            {
                backImageData = reader.ReadToEnd();
            }

            // Pairs an embedded preview image with the text data read above, in the same shape the
            // camera path supplies.
            var frontPictureResult = new RalreLia.Helpers.Camera.CameraResult()
            {
                Picture = ImageSource.FromResource("RalreLia.Automation.check_sample_front.jpg"),
                Data = frontImageData,
            };
            var backPictureResult = new RalreLia.Helpers.Camera.CameraResult()
            {
                Picture = ImageSource.FromResource("RalreLia.Automation.check_sample_back.jpg"),
                Data = backImageData,
            };

            // Looks only at NavigationPages on the main page's modal stack and updates any
            // DepositsModalPage inside them. A deposit page pushed as a modal without a
            // NavigationPage wrapper is not reached.
            foreach (Page p in ((App)App.Current).MainPage.Navigation.ModalStack)
            {
                if (p is NavigationPage)
                {
                    NavigationPage navPage = (NavigationPage)p;
                    foreach (Page page in navPage.Pages)
                    {
                        if (page is DepositsModalPage)
                        {
                            DepositsModalPage depositsModalPage = (DepositsModalPage)page;

                            // The same two result objects are passed to every matching page.
                            depositsModalPage.SetFrontImage( frontPictureResult );
                            depositsModalPage.SetBackImage( backPictureResult );
                        }
                    }
                }
            }
        }
    }
}
