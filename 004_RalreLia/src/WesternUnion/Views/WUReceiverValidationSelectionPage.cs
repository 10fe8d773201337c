/*
 * Lets the user pick how a receiver is validated, either by a valid ID or by a test question and
 * answer. Tapping the ID row updates the view model and, if that row ends up selected, moves on at
 * once. The test-question row is meant to reveal the question and answer fields with their own
 * Next button. Both paths meet in ProcessNextButtonClick, which asks the view model's
 * NextButtonValidation for a result and, only when it is non-null, raises
 * ReceiverValidationSelected and navigates back. Visibility, counters and error texts all come
 * from bindings to view model properties named by string.
 */
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    /// <summary>
    /// Carries the chosen ReceiverValidations value to the subscriber of
    /// ReceiverValidationSelected.
    /// </summary>
    public class ReceiverValidationSelectedEventArg : System.EventArgs
    {
        public ReceiverValidationSelectedEventArg(ReceiverValidations selectedReceiverValidation)
        {
            SelectedReceiverValidation = selectedReceiverValidation;
        }

        public ReceiverValidations SelectedReceiverValidation { get; set; }
    }
    public class WUReceiverValidationSelectionPage : ContentPage
    {
        public event ReceiverValidationSelectedEventHandler ReceiverValidationSelected;
        /// <summary>
        /// Handlers run before the view model's back navigation, so they see the result while this
        /// page is still shown.
        /// </summary>
        protected virtual void OnReceiverValidationSelected(ReceiverValidationSelectedEventArg e)
        {
            if (ReceiverValidationSelected != null)
                ReceiverValidationSelected(this, e);
            _vm.BackToolbar_Clicked(null,null);
        }
        /// <summary>
        /// Read once when the page is constructed, so a later change in screen size does not reach
        /// the Next button width.
        /// </summary>
        double iScreenWidth = App.ScreenSize.Width;
        #region ViewModel
        private WUReceiverValidationSelectionViewModel _vm => this.BindingContext as WUReceiverValidationSelectionViewModel;

        #endregion
        public WUReceiverValidationSelectionPage(ReceiverValidations sValidation)
        {
            Title = WesternUnionResources.ReceiverValidation;
            BindingContext = new WUReceiverValidationSelectionViewModel(Navigation, sValidation);
            BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
        }

        /// <summary>
        /// Builds the entire layout on each appearance, hooking the view model's focus and text
        /// handlers to new entry instances every time.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();


            // ExtendedState "29" matches the 29 passed to QAStack for the question, as "10" does
            // for the answer below, so change each pair together.
            var txtQuestion = new DoneEntry { Placeholder = WesternUnionResources.Required, PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray), BackgroundColor = Color.White, HorizontalOptions = LayoutOptions.FillAndExpand, Style = StyleHelper.InputScreenOptionInput, HorizontalTextAlignment = TextAlignment.End, ExtendedState = "29"};
            txtQuestion.Focused += _vm.TxtQuestion_Focused;
            txtQuestion.Unfocused += _vm.TxtQuestion_Unfocused;
            txtQuestion.TextChanged += _vm.TxtQuestion_TextChanged;
            // A two-way binding writes typed text into Question while the Focused, Unfocused and
            // TextChanged handlers above also run on the same entry.
            txtQuestion.SetBinding(Entry.TextProperty, new Binding("Question", BindingMode.TwoWay));
            var txtAnswer = new DoneEntry { Placeholder = WesternUnionResources.Required, PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray), BackgroundColor = Color.White, HorizontalOptions = LayoutOptions.FillAndExpand, Style = StyleHelper.InputScreenOptionInput, HorizontalTextAlignment = TextAlignment.End, ExtendedState = "10" };
            txtAnswer.Focused += _vm.TxtAnswer_Focused;
            txtAnswer.Unfocused += _vm.TxtAnswer_Unfocused;
            txtAnswer.TextChanged += _vm.TxtAnswer_TextChanged;
            txtAnswer.SetBinding(Entry.TextProperty, new Binding("Answer", BindingMode.TwoWay));


            var btnNext = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.NextButton, "NextButton", StyleHelper.ButtonLabel, null);
            btnNext.BlockingClicked += (sender, e) =>  ProcessNextButtonClick() ;
            btnNext.HorizontalOptions = LayoutOptions.EndAndExpand;
            // The detail stack pads 20 on each side, so subtracting 40 makes the button span the
            // padded width. For example, a 375-wide screen gives a 335-wide button.
            btnNext.WidthRequest = iScreenWidth - 40;
            btnNext.HeightRequest = 35;
            var vFooter = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 30, 0, 10),
                Children =
                            {
                                btnNext
                            }
            };


            var vDetailStack = new StackLayout
            {
                Padding = new Thickness(20, 15),
                Orientation = StackOrientation.Vertical,
                Children ={
                    new AppLabel{Text=WesternUnionResources.ReceiverValidationText,Style=StyleHelper.HeadlineTableLabel},
                    QAStack (WesternUnionResources.Question,txtQuestion, 29,"QuestionRemaing","IsRemainingQuestionVisible","QuestionErrorText","IsQuestionErrorTextVisible"),
                    QAStack (WesternUnionResources.Answer,txtAnswer, 10,"AnswerRemaing","IsRemainingAnswerVisible","AnswerErrorText","IsAnswerErrorTextVisible"),
                    vFooter
                        }
            };
            // The question fields, the counters and the Next button are all inside this stack, so
            // while IsTestQuestionStackVisible is false the ID tap handler is the only way
            // forward.
            vDetailStack.SetBinding(IsVisibleProperty, "IsTestQuestionStackVisible");
            
            var vValidIdRow = CreateCheckMarkStack(WesternUnionResources.ReceiverValidationHasValidId, "IsValidIdCheckmarkVisible", "IsValidIdSelectedCheckmarkVisible", AutomationLabelResources.WesternUnion_ReceiverValidation_ValidId);
            
            var vValidIdTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The view model handles the tap first, and only then is
            // IsValidIdSelectedCheckmarkVisible read. If that tap left the ID option selected, the
            // page proceeds without a Next press; otherwise it stays put.
            vValidIdTap.Tapped += (sender, e) =>
            {
                _vm.NavigateValidIdTap_Tapped(sender, e);
                if (_vm.IsValidIdSelectedCheckmarkVisible)
                {
                    ProcessNextButtonClick();
                }
            };
            vValidIdRow.GestureRecognizers.Add(vValidIdTap);

            // Unlike the ID row, this row gets no automation id.
            var vTestQuestionRow = CreateCheckMarkStack(WesternUnionResources.ReceiverValidationTestQuestionAndAnswer, "IsTestQuestionCheckmarkVisible", "IsTestQuestionSelectedCheckmarkVisible");
            var vTestQuestionTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Wired straight to the view model with no auto-advance, so this path goes on only
            // through the Next button.
            vTestQuestionTap.Tapped += _vm.NavigateTestQuestionTap_Tapped;
            vTestQuestionRow.GestureRecognizers.Add(vTestQuestionTap);


            // Shows SelectionRequiredErrorText under both option rows when
            // IsSelectionRequiredErrorTextVisible is true.
            var vErrorMessageStack = WUHelper.InLineErrorStack("SelectionRequiredErrorText", "IsSelectionRequiredErrorTextVisible");
            vErrorMessageStack.Padding = new Thickness(20, 5);
            
            ScrollView scroolView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Order is heading, option rows with their error line, then the detail stack, all
            // inside one vertical scroll view.
            StackLayout vMainLayout = new StackLayout { Orientation = StackOrientation.Vertical, Padding = 0 };
            vMainLayout.Children.Add(new StackLayout
            {
                Padding = new Thickness(20, 15),
                Children ={new AppLabel{Text=WesternUnionResources.ReceiverValidationSelectionText,Style=StyleHelper.HeadlineTableLabel},
                                            }
            });
            vMainLayout.Children.Add(new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Children = { vValidIdRow, vTestQuestionRow, vErrorMessageStack }
            });
            vMainLayout.Children.Add(vDetailStack);
            scroolView.Content = vMainLayout;
            Content = scroolView;
        }

        /// <summary>
        /// Shared by the Next button and the ID tap. A null result from NextButtonValidation raises
        /// no event and leaves the page in place.
        /// </summary>
        void ProcessNextButtonClick()
        {
            var selectReceiverValidation = _vm.NextButtonValidation();
            if (selectReceiverValidation != null)
            {
                OnReceiverValidationSelected(new ReceiverValidationSelectedEventArg(selectReceiverValidation));
            }
        }

        /// <summary>
        /// Builds one selectable row with the name label on the left and a checkmark on the right,
        /// whose two images are bound to the given view model property names.
        /// </summary>
        StackLayout CreateCheckMarkStack(string sValidationName, string sCheckMarkBinding, string sSelectedCheckMarkBinding, string automationId = null)
        {
            var vNameLabel = new AppLabel { Style = StyleHelper.TransactionDetailPrimaryItem, Text = sValidationName };
            // The automation id is applied only when one is passed, so rows without one keep the
            // label's default.
            if (automationId != null)
            {
                vNameLabel.AutomationId = automationId;
            }

            var vNameLabelStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children      =   {vNameLabel}
            };

            var vCheckMarkStack = WUHelper.CheckMarkSelectionStack(sCheckMarkBinding, sSelectedCheckMarkBinding, null );
            vCheckMarkStack.HorizontalOptions = LayoutOptions.EndAndExpand;

            return
            new StackLayout
            {
                Children =
                            {
                                vNameLabelStack,
                                vCheckMarkStack
                            },
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = new Thickness(20),
                BackgroundColor = Color.White
            };
        }

        /// <summary>
        /// Builds one block: prompt, entry, a row with the maximum length and the remaining count,
        /// then an inline error line. The binding names arrive as strings, so they must match the
        /// view model spelling exactly, including names such as QuestionRemaing. A mismatch in
        /// Xamarin.Forms just leaves the label unbound rather than throwing.
        /// </summary>
        StackLayout QAStack(string sPrompt, ExtendedEntry entryField, int maxCharacters , string sRemainFieldTextBinding, string sRemainFieldVisibilityBinding, string sErrorTextBinding, string sErrorVisibilityBinding)
        {
            // The maximum label is formatted from maxCharacters. For the question, 29 fills the
            // MaxCharactersFormat placeholder.
            var labelMaxCharacter = new AppLabel { Text = string.Format(WesternUnionResources.MaxCharactersFormat, maxCharacters), Style = StyleHelper.TransactionDetailSubText, HorizontalTextAlignment=TextAlignment.Start, HorizontalOptions= LayoutOptions.StartAndExpand };
            var labelMaxCharactersRemaining = new AppLabel {                                                                                       Style = StyleHelper.TransactionDetailSubText, HorizontalTextAlignment=TextAlignment.End,   HorizontalOptions= LayoutOptions.EndAndExpand};
            // The remaining-count label takes both its text and its visibility from the view
            // model, so the page itself computes no count.
            labelMaxCharactersRemaining.SetBinding(Label.TextProperty, new Binding(sRemainFieldTextBinding, BindingMode.TwoWay));
            labelMaxCharactersRemaining.SetBinding(View.IsVisibleProperty, new Binding(sRemainFieldVisibilityBinding, BindingMode.TwoWay));

            var vErrorMessageStack = WUHelper.InLineErrorStack(sErrorTextBinding, sErrorVisibilityBinding);

            return new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0,5,0,0),
                Spacing = 5,
                Children ={new AppLabel { Text = sPrompt, Style = StyleHelper.TransactionDetailPrimaryItem }
                          , entryField
                          , new StackLayout{Orientation = StackOrientation.Horizontal
                                           , Padding = new Thickness(0)
                                           , Children = {labelMaxCharacter
                                                        ,labelMaxCharactersRemaining}
                                           }
                          , vErrorMessageStack
                          }
            };
        }
    }
}
