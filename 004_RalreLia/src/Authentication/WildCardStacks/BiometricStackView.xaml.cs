/*
 * Wraps a biometric-prompt layout in a reusable view whose bindable properties drive its child
 * controls. Each property stores its value through SetValue, and the OnPropertyChanged override
 * copies the new value onto the matching element: the continue button, the tap recognizer on the
 * "can't use" stack, that stack's visibility, and the error label and its container. The
 * constructor pushes the initial values once, after the XAML elements exist.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.WildCardStacks
{
    public partial class BiometricStackView : ContentView
    {
        /// <summary>
        /// Created in the constructor and attached to cantuseStack, so later CantUseCommand changes
        /// only need to swap its Command rather than add a new recognizer.
        /// </summary>
        TapGestureRecognizer cantUseTap;

        public static readonly BindableProperty ContinueCommandProperty =
            BindableProperty.Create(nameof(ContinueCommand),
                typeof(ICommand),
                typeof(BiometricStackView),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty CantUseCommandProperty =
            BindableProperty.Create(nameof(CantUseCommand),
                typeof(ICommand),
                typeof(BiometricStackView),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Defaults to true, so the "can't use" stack is shown unless a binding turns it off.
        /// </summary>
        public static readonly BindableProperty IsCantUseVisibleProperty =
            BindableProperty.Create(nameof(IsCantUseVisible),
                typeof(bool),
                typeof(BiometricStackView),
                defaultValue: true,
                defaultBindingMode: BindingMode.Default);

        /// <summary>
        /// TwoWay, so changes made through this property flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText),
                typeof(string),
                typeof(BiometricStackView),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public AsyncCommand ContinueCommand
        {
            get => (AsyncCommand)GetValue(ContinueCommandProperty);
            set
            {
                // Skips SetValue when the same command instance is already set, so no change
                // notification is raised.
                if (object.Equals(ContinueCommand, value))
                {
                    return;
                }
                SetValue(ContinueCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public AsyncCommand CantUseCommand
        {
            get => (AsyncCommand)GetValue(CantUseCommandProperty);
            set
            {
                if (object.Equals(CantUseCommand, value))
                {
                    return;
                }
                SetValue(CantUseCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsCantUseVisible
        {
            get => (bool)GetValue(IsCantUseVisibleProperty);
            set
            {
                if (IsCantUseVisible != value)
                {
                    SetValue(IsCantUseVisibleProperty, value);
                    OnPropertyChanged();
                }
            }
        }

        public string ErrorText 
        {
            get => (string)GetValue(ErrorTextProperty);
            set
            {
                // Ordinal comparison treats two nulls as equal and differs on any character or
                // case change, e.g. "Error" and "error" count as different.
                if (!string.Equals(ErrorText, value, StringComparison.Ordinal))
                {
                    SetValue(ErrorTextProperty, value);
                    OnPropertyChanged();
                }
            } 
        }

        /// <summary>
        /// Defaults to false, so the error area starts hidden.
        /// </summary>
        public static readonly BindableProperty ShowErrorProperty =
            BindableProperty.Create(nameof(ShowError),
                typeof(bool),
                typeof(BiometricStackView),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay);

        public bool ShowError
        {
            get => (bool)GetValue(ShowErrorProperty);
            set
            {
                if (ShowError != value)
                {
                    SetValue(ShowErrorProperty, value);
                    OnPropertyChanged();
                }
            }
        }

        public BiometricStackView()
        {
            // Must run first because it assigns continueButton, cantuseStack, errorText and
            // errorStack, which every following line uses.
            InitializeComponent();

            // Copies the current values, which are the defaults here, into the controls; later
            // changes arrive through OnPropertyChanged.
            continueButton.Command = ContinueCommand;

            cantUseTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            cantUseTap.Command = CantUseCommand;

            cantuseStack.GestureRecognizers.Add(cantUseTap);

            cantuseStack.IsVisible = IsCantUseVisible;

            errorText.Text = ErrorText;
            errorStack.IsVisible = ShowError;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            // Runs the base notification first, so PropertyChanged subscribers are told before the
            // child controls are updated.
            base.OnPropertyChanged(propertyName);

            // SetValue reports changes under the bindable property's name, so values set by XAML
            // bindings, which bypass the CLR setters, also reach this branch; names matching none
            // of the five properties leave the controls untouched.
            if (propertyName == ContinueCommandProperty.PropertyName)
            {
                continueButton.Command = ContinueCommand;
            }
            else if (propertyName == CantUseCommandProperty.PropertyName)
            {
                cantUseTap.Command = CantUseCommand;
            }
            else if (propertyName == IsCantUseVisibleProperty.PropertyName)
            {
                cantuseStack.IsVisible = IsCantUseVisible;
            }
            else if (propertyName == ErrorTextProperty.PropertyName)
            {
                errorText.Text = ErrorText;
            }
            else if (propertyName == ShowErrorProperty.PropertyName)
            {
                errorStack.IsVisible = ShowError;
            }
        }
    }
}
