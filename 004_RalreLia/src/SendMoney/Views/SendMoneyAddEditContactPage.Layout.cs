/*
 * Builds the contact form in code as a scrolling stack of entries and error labels, each bound by
 * property name to the page's binding context, with mobile and email fields shown as alternative
 * groups.
 */
using System.Timers;
using Core;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.SendMoney.ViewModels;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Resources;

namespace RalreLia.SendMoney.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendMoneyAddEditContactPage : ContentPage
    {
        public SendMoneyAddEditContactPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            toolBarItem = new ToolbarItem();
            ToolbarItems.Add(toolBarItem);

            var headerLabel = new Label();
            headerLabel.SetBinding(Label.TextProperty, nameof(SendMoneyAddEditContactViewModel.HeaderText));

            var firstNameEntry = CreateEntry(nameof(SendMoneyAddEditContactViewModel.FirstNameText));
            var firstNameError = CreateErrorLabel(
                nameof(SendMoneyAddEditContactViewModel.IsFirstNameInValid),
                nameof(SendMoneyAddEditContactViewModel.FirstNameErrorText));

            var lastNameEntry = CreateEntry(nameof(SendMoneyAddEditContactViewModel.LastNameText));
            var lastNameError = CreateErrorLabel(
                nameof(SendMoneyAddEditContactViewModel.IsLastNameInValid),
                nameof(SendMoneyAddEditContactViewModel.LastNameErrorText));

            mobile = new SfRadioButton();
            email = new SfRadioButton();
            radioGroupType = new SfRadioGroup();
            radioGroupType.Children.Add(mobile);
            radioGroupType.Children.Add(email);

            var mobilePhonesLayout = new StackLayout();
            mobilePhonesLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(SendMoneyAddEditContactViewModel.IsMobilePhonesVisible));
            mobilePhonesLayout.Children.Add(CreateEntry(nameof(SendMoneyAddEditContactViewModel.PhoneNumberText)));
            mobilePhonesLayout.Children.Add(CreateEntry(nameof(SendMoneyAddEditContactViewModel.ConfirmPhoneNumberText)));
            mobilePhonesLayout.Children.Add(CreateErrorLabel(
                nameof(SendMoneyAddEditContactViewModel.IsPhoneNumberInValid),
                nameof(SendMoneyAddEditContactViewModel.PhoneNumberErrorText)));

            var eMailsLayout = new StackLayout();
            eMailsLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(SendMoneyAddEditContactViewModel.IsEMailsVisible));
            eMailsLayout.Children.Add(CreateEntry(nameof(SendMoneyAddEditContactViewModel.EMailText)));
            eMailsLayout.Children.Add(CreateEntry(nameof(SendMoneyAddEditContactViewModel.ConfirmEMailText)));
            eMailsLayout.Children.Add(CreateErrorLabel(
                nameof(SendMoneyAddEditContactViewModel.IsEMailInValid),
                nameof(SendMoneyAddEditContactViewModel.EMailErrorText)));

            var securityQuestionEntry = CreateEntry(nameof(SendMoneyAddEditContactViewModel.SecurityQuestionText));
            var securityQuestionError = CreateErrorLabel(
                nameof(SendMoneyAddEditContactViewModel.IsSecurityQuestionInValid),
                nameof(SendMoneyAddEditContactViewModel.SecurityQuestionErrorText));

            var securityAnswerEntry = CreateEntry(nameof(SendMoneyAddEditContactViewModel.SecurityAnswerText));
            var securityAnswerError = CreateErrorLabel(
                nameof(SendMoneyAddEditContactViewModel.IsSecurityAnswerInValid),
                nameof(SendMoneyAddEditContactViewModel.SecurityAnswerErrorText));

            var layout = new StackLayout();
            layout.Children.Add(headerLabel);
            layout.Children.Add(firstNameEntry);
            layout.Children.Add(firstNameError);
            layout.Children.Add(lastNameEntry);
            layout.Children.Add(lastNameError);
            layout.Children.Add(radioGroupType);
            layout.Children.Add(mobilePhonesLayout);
            layout.Children.Add(eMailsLayout);
            layout.Children.Add(securityQuestionEntry);
            layout.Children.Add(securityQuestionError);
            layout.Children.Add(securityAnswerEntry);
            layout.Children.Add(securityAnswerError);

            Content = new ScrollView { Content = layout };
        }

        /// <summary>
        /// Entry.Text binds two-way by default, so typed text flows back to the named property.
        /// </summary>
        private static Entry CreateEntry(string textPath)
        {
            var entry = new Entry();
            entry.SetBinding(Entry.TextProperty, textPath);
            return entry;
        }

        /// <summary>
        /// The label shows only while the flag at isVisiblePath is true.
        /// </summary>
        private static Label CreateErrorLabel(string isVisiblePath, string textPath)
        {
            var label = new Label();
            label.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }
    }
}
