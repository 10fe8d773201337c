/*
 * Provides a reusable view with an error line, a message line and a containing stack, named
 * errorText, messageText and errorStack in the XAML. Three two-way bindable properties drive them.
 * A change made through a CLR setter or a binding reaches the OnPropertyChanged override, which
 * copies the new value onto the matching child control. DisplayOn and DisplayOff write to the
 * child controls directly and leave the properties untouched, so the two can differ until a
 * property next changes.
 */
using System;
using RalreLia.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Controls.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InlineErrorStackView : ContentView
    {
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(
            nameof(ErrorText),
            typeof(string),
            typeof(InlineErrorStackView),
            defaultBindingMode: BindingMode.TwoWay
        );

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set
            {
                // Ordinal comparison skips the update when the text is unchanged. Null equals null
                // here, so setting null over a null value does nothing.
                if (string.Equals(ErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(ErrorTextProperty, value);
                OnPropertyChanged(nameof(ErrorText));
            }
        }


        public static readonly BindableProperty MessageTextProperty = BindableProperty.Create(
            nameof(MessageText),
            typeof(string),
            typeof(InlineErrorStackView),
            defaultBindingMode: BindingMode.TwoWay
        );

        public string MessageText
        {
            get => (string)GetValue(MessageTextProperty);
            set
            {
                if (string.Equals(MessageText, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(MessageTextProperty, value);
                OnPropertyChanged(nameof(MessageText));
            }
        }


        public static readonly BindableProperty ShowErrorProperty = BindableProperty.Create(
            nameof(ShowError),
            typeof(bool),
            typeof(InlineErrorStackView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay
        );

        public bool ShowError
        {
            get => (bool)GetValue(ShowErrorProperty);
            set
            {
                if (ShowError == value)
                    return;
                SetValue(ShowErrorProperty, value);
                OnPropertyChanged(nameof(ShowError));
            }
        }

        public InlineErrorStackView()
        {
            // InitializeComponent must run first because it creates the named child controls that
            // the following lines assign to.
            InitializeComponent();

            // At construction the properties hold their defaults (null texts and false), so the
            // labels start empty and the stack starts hidden. Values bound later arrive through
            // OnPropertyChanged.
            errorText.Text = ErrorText;
            messageText.Text = MessageText;
            errorStack.IsVisible = ShowError;
        }

        public void DisplayOn(string _errorText, string _messageText)
        {
            errorText.Text = _errorText;
            messageText.Text = _messageText;
            // Visibility is forced on whatever ShowError holds, and ShowError keeps its previous
            // value.
            errorStack.IsVisible = true;
        }

        public void DisplayOff()
        {
            errorText.Text = String.Empty;
            messageText.Text = String.Empty;
            errorStack.IsVisible = false;
        }

        /// <summary>
        /// Bindings set values through SetValue without calling the CLR setters, so this override
        /// is where changes to the three properties are mirrored onto the child controls. Base runs
        /// first so that normal change notification is kept.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ErrorTextProperty.PropertyName)
            {
                errorText.Text = ErrorText;
            }

            if (propertyName == MessageTextProperty.PropertyName)
            {
                messageText.Text = MessageText;
            }

            if (propertyName == ShowErrorProperty.PropertyName)
            {
                errorStack.IsVisible = ShowError;
            }
        }

    }
}
