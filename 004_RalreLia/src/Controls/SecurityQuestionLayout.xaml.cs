/*
 * Exposes one security question row as a bindable control. The question number text and the answer
 * visibility are bindable properties, and OnPropertyChanged pushes their new values into the XAML
 * elements questionNumberText and answerText. The constructor copies the starting values once
 * InitializeComponent has created those elements. IsShowEntryField and IsActive are plain fields
 * that only raise change notifications and touch no element.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using RalreLia.Helpers;

namespace RalreLia.Controls
{
    public partial class SecurityQuestionLayout : ContentView
    {

        private bool isShowEntryField;
        private bool isActive;

        public AsyncCommand Command
        {
            get
            {
                return (AsyncCommand)GetValue(CommandProperty);
            }
            set
            {
                if (Equals(Command, value))
                    return;
                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }

        /// <summary>
        /// Registered two-way, so a value the control sets here flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SecurityQuestionLayout), null, BindingMode.TwoWay);

        public string QuestionNumberText
        {
            get
            {
                return (string)GetValue(QuestionTextProperty);
            }
            set
            {
                if (string.Equals(QuestionNumberText, value, StringComparison.Ordinal))
                    return;
                SetValue(QuestionTextProperty, value);
                OnPropertyChanged(nameof(QuestionNumberText));
            }
        }

        /// <summary>
        /// Its PropertyName is "QuestionNumberText", the string OnPropertyChanged compares against
        /// to decide when to refresh the label.
        /// </summary>
        public static readonly BindableProperty QuestionTextProperty =
               BindableProperty.Create(nameof(QuestionNumberText), typeof(string), typeof(SecurityQuestionLayout), null, BindingMode.TwoWay);

        public string QuestionSelected
        {
            get
            {
                return (string)GetValue(ItemTextProperty);
            }
            set
            {
                if (string.Equals(QuestionSelected, value, StringComparison.Ordinal))
                    return;
                SetValue(ItemTextProperty, value);
                OnPropertyChanged(nameof(QuestionSelected));
            }
        }

        /// <summary>
        /// Backs QuestionSelected; OnPropertyChanged refreshes no element when this value changes.
        /// </summary>
        public static readonly BindableProperty ItemTextProperty =
               BindableProperty.Create(nameof(QuestionSelected), typeof(string), typeof(SecurityQuestionLayout), null, BindingMode.TwoWay);

        public bool IsEntryVisible
        {
            get
            {
                return (bool)GetValue(IsEntryVisibleProperty);
            }
            set
            {
                if (IsEntryVisible == value)
                    return;
                SetValue(IsEntryVisibleProperty, value);
                OnPropertyChanged(nameof(IsEntryVisible));
            }
        }

        /// <summary>
        /// Defaults to false, so the answer entry stays hidden until a binding or caller sets it to
        /// true.
        /// </summary>
        public static readonly BindableProperty IsEntryVisibleProperty =
              BindableProperty.Create(nameof(IsEntryVisible), typeof(bool), typeof(SecurityQuestionLayout), false, BindingMode.TwoWay);

        /// <summary>
        /// Backed by a plain field rather than a BindableProperty, so it cannot be a binding
        /// target; setting it only raises a change notification.
        /// </summary>
        public bool IsShowEntryField
        {
            get
            {
                return isShowEntryField;
            }
            set
            {
                if (isShowEntryField == value)
                    return;
                isShowEntryField = value;
                OnPropertyChanged(nameof(IsShowEntryField));
            }
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (isActive == value)
                    return;
                isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

        public SecurityQuestionLayout()
        {
            InitializeComponent();
            // At this point the properties still hold their defaults (null text and false
            // visibility); later values reach these elements through OnPropertyChanged.
            questionNumberText.Text = QuestionNumberText;

            answerText.IsVisible = IsEntryVisible;

        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Dispatches on the property name: a QuestionNumberText change rewrites the label text
            // and an IsEntryVisible change shows or hides the answer entry. Any other name, such
            // as QuestionSelected, goes only to the base handler.
            if (propertyName == QuestionTextProperty.PropertyName)
            {
                questionNumberText.Text = QuestionNumberText;
            }
            else if (propertyName == IsEntryVisibleProperty.PropertyName)
            {
                answerText.IsVisible = IsEntryVisible;
            }
        }
    }
}
