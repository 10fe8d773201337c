/*
 * A Xamarin.Forms view that holds an error code and forwards a bindable details command to the
 * showDetails element declared in its markup. The command is handed over once in the constructor
 * and again on every change of the property, so a command supplied after construction still
 * reaches that element.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;

namespace RalreLia.CreditScore.Controls
{
    public partial class CreditScoreTrackerException : ContentView
    {
        private string errorCode;

        public static readonly BindableProperty DetailsCommandProperty  =
            BindableProperty.Create(nameof(DetailsCommand), typeof(ICommand), typeof(CreditScoreTrackerInitial), default(ICommand), BindingMode.OneWay);

        public string ErrorCode
        {
            get
            {
                return errorCode;
            }
            set
            {
                // Ordinal comparison skips notification when the text is unchanged, including null
                // to null.
                if (string.Equals(errorCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                errorCode = value;
                OnPropertyChanged(nameof(ErrorCode));
            }
        }

        public AsyncCommand DetailsCommand
        {
            get
            {
                return (AsyncCommand)GetValue(DetailsCommandProperty);
            }
            set
            {
                if (Equals(DetailsCommand, value))
                {
                    return;
                }

                SetValue(DetailsCommandProperty, value);
                OnPropertyChanged(nameof(DetailsCommand));
            }
        }

        #region Construction

        public CreditScoreTrackerException()
        {
            InitializeComponent();
            // The property still holds its default null here, so this mainly clears the element
            // until the override below applies a real value.
            showDetails.Command = DetailsCommand;
        }

        #endregion

        #region Events

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Bindings change the value through SetValue without calling the property setter, so
            // this check is what keeps showDetails in step with bound commands.
            if (propertyName == DetailsCommandProperty.PropertyName)
            {
                showDetails.Command = DetailsCommand;
            }
        }
        #endregion
    }
}
