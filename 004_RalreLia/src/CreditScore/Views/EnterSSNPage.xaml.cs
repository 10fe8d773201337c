/*
 * Collects a number in a dialog page. A "SSNValid" message from any sender makes the page report
 * the view model's number as accepted. The `_accepted` flag then stops the later disappearance
 * from also reporting a cancel.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using RalreLia.Controls;
using RalreLia.CreditScore.ViewModels;

namespace RalreLia.CreditScore.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterSSNPage : SytadorDialogPage
    {
        /// <summary>
        /// Becomes null if BindingContext is replaced by another type.
        /// </summary>
        EnterSSNViewModel _vm => BindingContext as EnterSSNViewModel;
        bool _accepted;
        public EnterSSNPage()
        {
            BindingContext = new EnterSSNViewModel(Navigation);
            InitializeComponent();
            SSN.Focus();
            MessagingCenter.Subscribe<Object>(this, "SSNValid", (sender) =>
            {
                // Unsubscribing at the first message means acceptance is raised once.
                MessagingCenter.Unsubscribe<Object>(this, "SSNValid");
                CloseAfterAccept = false;
                // Set before OnAccepted, so OnDisappearing skips the cancel.
                _accepted = true;
                OnAccepted(new SytadorDialogEventArgs(_vm.Social.SSN.Number));
            });
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs on every disappearance, but callers receive a cancel with an empty string
            // only when the digits were not accepted.
            if (!_accepted)
                OnCanceled(new SytadorDialogEventArgs(string.Empty));
        }
    }
}
