/*
 * Backs a screen where a receiver is validated either by a valid ID or by a test question with an
 * answer. Tap handlers flip paired checkmark flags so that at most one option shows as selected,
 * and the question inputs show only for the test-question option. Entry handlers keep a
 * remaining-characters hint and undo rejected edits. NextButtonValidation reads the flags and
 * texts and returns a new ReceiverValidations, or null after setting error texts. Every property
 * setter skips equal values, so bound views get one change notice per real change.
 */
using System;
using Xamarin.Forms;
using RalreLia.Services;
using RalreLia.Views;
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.Helpers;
using RalreLia.CustomRenderers;
using WesternUnionAPI = Bank.Online.WesternUnion;

namespace RalreLia.WesternUnion.ViewModels
{
    public class WUReceiverValidationSelectionViewModel : BaseWesternUnionViewModel
    {
        private string _Question;
        public string Question
        {
            get => _Question;
            set
            {
                // The comparison is ordinal, so a change in case alone, such as "who" to "Who",
                // still counts as a change and is announced.
                if (string.Equals(_Question, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Question = value;
                OnPropertyChanged(nameof(Question));
            }
        }

        private string _QuestionRemaing;
        /// <summary>
        /// Holds the text from SetRemainingText for the question entry. It is refreshed on focus
        /// and on every accepted edit.
        /// </summary>
        public string QuestionRemaing
        {
            get => _QuestionRemaing;
            set
            {
                if (string.Equals(_QuestionRemaing, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionRemaing = value;
                OnPropertyChanged(nameof(QuestionRemaing));
            }
        }

        private bool _IsRemainingQuestionVisible;
        /// <summary>
        /// True only while the question entry has focus; the focus handlers set and clear it.
        /// </summary>
        public bool IsRemainingQuestionVisible
        {
            get => _IsRemainingQuestionVisible;
            set
            {
                if (_IsRemainingQuestionVisible == value)
                {
                    return;
                }

                _IsRemainingQuestionVisible = value;
                OnPropertyChanged(nameof(IsRemainingQuestionVisible));
            }
        }

        private string _QuestionErrorText;
        public string QuestionErrorText
        {
            get => _QuestionErrorText;
            set
            {
                if (string.Equals(_QuestionErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionErrorText = value;
                // The visibility flag follows the text: null or empty hides the label, and
                // anything else shows it. The flag is updated and announced before
                // QuestionErrorText itself.
                IsQuestionErrorTextVisible = !string.IsNullOrEmpty(_QuestionErrorText);
                OnPropertyChanged(nameof(QuestionErrorText));
            }
        }

        private bool _IsQuestionErrorTextVisible;
        public bool IsQuestionErrorTextVisible
        {
            get => _IsQuestionErrorTextVisible;
            set
            {
                if (_IsQuestionErrorTextVisible == value)
                {
                    return;
                }

                _IsQuestionErrorTextVisible = value;
                OnPropertyChanged(nameof(IsQuestionErrorTextVisible));
            }
        }

        private string _Answer;
        /// <summary>
        /// Holds the test answer. The constructor may prefill it, and NextButtonValidation copies
        /// it into the result.
        /// </summary>
        public string Answer
        {
            get => _Answer;
            set
            {
                if (string.Equals(_Answer, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Answer = value;
                OnPropertyChanged(nameof(Answer));
            }
        }

        private string _AnswerRemaing;
        public string AnswerRemaing
        {
            get => _AnswerRemaing;
            set
            {
                if (string.Equals(_AnswerRemaing, value, StringComparison.Ordinal))
                {
                    return;
                }

                _AnswerRemaing = value;
                OnPropertyChanged(nameof(AnswerRemaing));
            }
        }

        private bool _IsRemainingAnswerVisible;
        public bool IsRemainingAnswerVisible
        {
            get => _IsRemainingAnswerVisible;
            set
            {
                if (_IsRemainingAnswerVisible == value)
                {
                    return;
                }

                _IsRemainingAnswerVisible = value;
                OnPropertyChanged(nameof(IsRemainingAnswerVisible));
            }
        }

        private string _AnswerErrorText;
        public string AnswerErrorText
        {
            get => _AnswerErrorText;
            set
            {
                if (string.Equals(_AnswerErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _AnswerErrorText = value;
                // Same rule as for the question: a null or empty error text hides the answer error
                // label.
                IsAnswerErrorTextVisible = !string.IsNullOrEmpty(_AnswerErrorText);
                OnPropertyChanged(nameof(AnswerErrorText));
            }
        }

        private bool _IsAnswerErrorTextVisible;
        public bool IsAnswerErrorTextVisible
        {
            get => _IsAnswerErrorTextVisible;
            set
            {
                if (_IsAnswerErrorTextVisible == value)
                {
                    return;
                }

                _IsAnswerErrorTextVisible = value;
                OnPropertyChanged(nameof(IsAnswerErrorTextVisible));
            }
        }

        private bool _IsTestQuestionStackVisible;
        /// <summary>
        /// Controls whether the question and answer inputs are shown. Only
        /// NavigateTestQuestionTap_Tapped sets it to true.
        /// </summary>
        public bool IsTestQuestionStackVisible
        {
            get => _IsTestQuestionStackVisible;
            set
            {
                if (_IsTestQuestionStackVisible == value)
                {
                    return;
                }

                _IsTestQuestionStackVisible = value;
                OnPropertyChanged(nameof(IsTestQuestionStackVisible));
            }
        }

        //ValidId checkmark

        private bool _IsValidIdSelectedCheckmarkVisible;
        /// <summary>
        /// The selected and unselected checkmark flags come in pairs. Every place that sets them
        /// makes one of a pair true and the other false.
        /// </summary>
        public bool IsValidIdSelectedCheckmarkVisible
        {
            get => _IsValidIdSelectedCheckmarkVisible;
            set
            {
                if (_IsValidIdSelectedCheckmarkVisible == value)
                {
                    return;
                }

                _IsValidIdSelectedCheckmarkVisible = value;
                OnPropertyChanged(nameof(IsValidIdSelectedCheckmarkVisible));
            }
        }

        private bool _IsValidIdCheckmarkVisible;
        public bool IsValidIdCheckmarkVisible
        {
            get => _IsValidIdCheckmarkVisible;
            set
            {
                if (_IsValidIdCheckmarkVisible == value)
                {
                    return;
                }

                _IsValidIdCheckmarkVisible = value;
                OnPropertyChanged(nameof(IsValidIdCheckmarkVisible));
            }
        }

        //Test question checkmark

        private bool _IsTestQuestionSelectedCheckmarkVisible;
        /// <summary>
        /// NextButtonValidation checks this flag only after the valid-ID flag, so the valid-ID
        /// choice wins if both ever read true.
        /// </summary>
        public bool IsTestQuestionSelectedCheckmarkVisible
        {
            get => _IsTestQuestionSelectedCheckmarkVisible;
            set
            {
                if (_IsTestQuestionSelectedCheckmarkVisible == value)
                {
                    return;
                }

                _IsTestQuestionSelectedCheckmarkVisible = value;
                OnPropertyChanged(nameof(IsTestQuestionSelectedCheckmarkVisible));
            }
        }

        private bool _IsTestQuestionCheckmarkVisible;
        public bool IsTestQuestionCheckmarkVisible
        {
            get => _IsTestQuestionCheckmarkVisible;
            set
            {
                if (_IsTestQuestionCheckmarkVisible == value)
                {
                    return;
                }

                _IsTestQuestionCheckmarkVisible = value;
                OnPropertyChanged(nameof(IsTestQuestionCheckmarkVisible));
            }
        }


        private string _SelectionRequiredErrorText;
        public string SelectionRequiredErrorText
        {
            get => _SelectionRequiredErrorText;
            set
            {
                if (string.Equals(_SelectionRequiredErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _SelectionRequiredErrorText = value;
                // A null or empty text hides the selection-required label; any other text shows
                // it.
                IsSelectionRequiredErrorTextVisible = !string.IsNullOrEmpty(_SelectionRequiredErrorText);
                OnPropertyChanged(nameof(SelectionRequiredErrorText));
            }
        }

        private bool _IsSelectionRequiredTextVisible;
        public bool IsSelectionRequiredErrorTextVisible
        {
            get => _IsSelectionRequiredTextVisible;
            set
            {
                if (_IsSelectionRequiredTextVisible == value)
                {
                    return;
                }

                _IsSelectionRequiredTextVisible = value;
                OnPropertyChanged(nameof(IsSelectionRequiredErrorTextVisible));
            }
        }

        //Constructor

        public WUReceiverValidationSelectionViewModel(INavigation nav, ReceiverValidations validationType) : base(nav)
        {
            // The backing fields already start false, so these three setters return early and
            // raise no notices.
            IsTestQuestionStackVisible = false;
            IsRemainingQuestionVisible = false;
            IsRemainingAnswerVisible = false;

            // Matching uses exact, case-sensitive equality against resource texts. A null
            // validationType or ValidationName throws NullReferenceException here.
            if (validationType.ValidationName.Equals(WesternUnionResources.ReceiverValidationHasValidId))
            {
                // The handlers ignore both arguments, so passing nulls reuses the tap logic to
                // preselect the valid-ID option.
                NavigateValidIdTap_Tapped(null, null);
            }
            else if (validationType.ValidationName.Equals(WesternUnionResources.ReceiverValidationTestQuestionAndAnswer) || validationType.ValidationName.Equals(WesternUnionResources.ReceiverValidationTestQuestion))
            {
                // Both the test-question-and-answer name and the test-question name land here, and
                // they prefill the entries before the option is selected.
                Question = validationType.TestQuestion;
                Answer = validationType.TestAnswer;

                NavigateTestQuestionTap_Tapped(null, null);
            }
            else
            {
                // Any other name leaves both options unselected, so NextButtonValidation reports
                // that a selection is required until the user taps one.
                IsTestQuestionSelectedCheckmarkVisible = false;
                IsTestQuestionCheckmarkVisible = true;
                IsValidIdSelectedCheckmarkVisible = false;
                IsValidIdCheckmarkVisible = true;
            }
        }

        //Button Logic

        public override void ResetErrorText()
        {
            // Each setter hides its own error label, because its text becomes empty.
            SelectionRequiredErrorText = string.Empty;
            QuestionErrorText = string.Empty;
            AnswerErrorText = string.Empty;
        }

        /// <summary>
        /// Selects valid ID: it clears the test-question selection and hides the question inputs,
        /// but keeps any typed question and answer.
        /// </summary>
        public void NavigateValidIdTap_Tapped(object sender, EventArgs e)
        {
            IsTestQuestionSelectedCheckmarkVisible = false;
            IsTestQuestionCheckmarkVisible = true;

            IsValidIdCheckmarkVisible = false;
            IsValidIdSelectedCheckmarkVisible = true;

            IsTestQuestionStackVisible = false;
        }

        /// <summary>
        /// Selects the test question and shows its inputs, and switches the valid-ID pair back to
        /// unselected.
        /// </summary>
        public void NavigateTestQuestionTap_Tapped(object sender, EventArgs e)
        {
            IsValidIdSelectedCheckmarkVisible = false;
            IsValidIdCheckmarkVisible = true;

            IsTestQuestionSelectedCheckmarkVisible = true;
            IsTestQuestionCheckmarkVisible = false;

            IsTestQuestionStackVisible = true;
        }

        public void TxtQuestion_Focused(object sender, FocusEventArgs e)
        {
            // Focusing this entry clears every error message, not only the question's own.
            ResetErrorText();

            IsRemainingQuestionVisible = true;
            // sender must be a DoneEntry; any other control throws InvalidCastException on this
            // cast.
            QuestionRemaing = SetRemainingText((DoneEntry)sender);
        }

        public void TxtQuestion_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An edit is undone if IsTextToLong reports too much text or if the new text holds a
            // question mark. For example, typing ? after "Who" gives "Who?", and the entry is set
            // back to "Who". Setting Text raises TextChanged again with the restored value, and
            // this same handler checks it again.
            if (IsTextToLong((DoneEntry)sender) || (e.NewTextValue != null && e.NewTextValue.Contains("?")))
            {
                ((DoneEntry)sender).Text = e.OldTextValue;
                return;
            }

            QuestionRemaing = SetRemainingText((DoneEntry)sender);
        }

        public void TxtQuestion_Unfocused(object sender, FocusEventArgs e)
        {
            // Losing focus hides the counter but leaves QuestionRemaing as it was last set.
            IsRemainingQuestionVisible = false;
        }

        public void TxtAnswer_Focused(object sender, FocusEventArgs e)
        {
            ResetErrorText();

            IsRemainingAnswerVisible = true;
            AnswerRemaing = SetRemainingText((DoneEntry)sender);
        }

        public void TxtAnswer_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the question, the answer may contain a question mark; only the length rule
            // applies.
            if (IsTextToLong((DoneEntry)sender))
            {
                ((DoneEntry)sender).Text = e.OldTextValue;
                return;
            }

            AnswerRemaing = SetRemainingText((DoneEntry)sender);
        }

        public void TxtAnswer_Unfocused(object sender, FocusEventArgs e)
        {
            IsRemainingAnswerVisible = false;
        }

        /// <summary>
        /// Returns a new ReceiverValidations for a complete choice, and null otherwise with error
        /// texts set to show why. Valid ID needs nothing more. The test question needs both a
        /// question and an answer that WUHelper.IsEmptyOrDefault does not reject.
        /// </summary>
        public ReceiverValidations NextButtonValidation()
        {
            ReceiverValidations result = null;
            // Errors from an earlier press are cleared first, so only the current problems show.
            ResetErrorText();

            if (IsValidIdSelectedCheckmarkVisible)
            {
                result = new ReceiverValidations
                {
                    ValidationName = WesternUnionResources.ReceiverValidationHasValidId
                };
            }
            else if (!IsTestQuestionSelectedCheckmarkVisible)
            {
                SelectionRequiredErrorText = WesternUnionResources.ReceiverValidationSelectionRequired;
            }
            else
            {
                var isValid = true;

                // Both checks run even if the first fails, so a missing question and a missing
                // answer are reported together.
                if (WUHelper.IsEmptyOrDefault(Question))
                {
                    isValid = false;
                    QuestionErrorText = WesternUnionResources.ReceiverValidationTestQuestionRequired;
                }

                if (WUHelper.IsEmptyOrDefault(Answer))
                {
                    isValid = false;
                    AnswerErrorText = WesternUnionResources.ReceiverValidationAnswerRequired;
                }

                if (isValid)
                {
                    // The result always uses the plain test-question name, even when the screen
                    // was opened with the question-and-answer name.
                    result = new ReceiverValidations
                    {
                        ValidationName = WesternUnionResources.ReceiverValidationTestQuestion,
                        TestQuestion = Question,
                        TestAnswer = Answer
                    };
                }
            }
            // A null return tells the caller the input is incomplete; the error properties hold
            // the messages.
            return result;
        }
    }
}
