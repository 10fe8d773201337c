/*
 * Holds the bindable state of a Xamarin.Forms page for resetting a forgotten password: an error
 * message, the temporary password text, validity flags and whether the username field shows. Every
 * property setter stores the new value and raises OnPropertyChanged only when it differs from the
 * old one, so the bound view updates only on real changes. SetNavigation is the setup call after
 * construction: it stores the navigation and page, records the username in the inherited
 * SavedUserName, and picks the username visibility and top message from whether the user already
 * has a temporary password.
 */
using System;
using RalreLia.Views;
using Xamarin.Forms;

namespace RalreLia.Authentication.ForgotPassword
{
    public class ResetForgotPasswordViewModel : ForgotPasswordBaseViewModel
    {
        /// <summary>
        /// String setters compare ordinally, and the static string.Equals treats two nulls as
        /// equal, so assigning null to a null field raises no event.
        /// </summary>
        public string NotValidMessageError
        {
            get
            {
                return notValidMessageError;
            }
            set
            {
                if (string.Equals(notValidMessageError, value, StringComparison.Ordinal))
                {
                    return;
                }
                notValidMessageError = value;
                OnPropertyChanged(nameof(NotValidMessageError));
            }
        }

        public bool HasTempPassword
        {
            get
            {
                return hasTempPassword;
            }
            set
            {
                if (hasTempPassword == value)
                {
                    return;
                }
                hasTempPassword = value;
                OnPropertyChanged(nameof(HasTempPassword));
            }
        }

        public bool IsUsernameVisible
        {
            get
            {
                return isUsernameVisible;
            }
            set
            {
                if (isUsernameVisible == value)
                {
                    return;
                }
                isUsernameVisible = value;
                OnPropertyChanged(nameof(IsUsernameVisible));
            }
        }

        public string TopMessageText
        {
            get
            {
                return topMessageText;
            }
            set
            {
                if (string.Equals(topMessageText, value, StringComparison.Ordinal))
                {
                    return;
                }
                topMessageText = value;
                OnPropertyChanged(nameof(TopMessageText));
            }
        }

        public string TempPasswordText
        {
            get
            {
                return tempPasswordText;
            }
            set
            {
                if (string.Equals(tempPasswordText, value, StringComparison.Ordinal))
                {
                    return;
                }
                tempPasswordText = value;
                OnPropertyChanged(nameof(TempPasswordText));
            }
        }

        /// <summary>
        /// These validation flags are for the view to bind to, and like the others they notify only
        /// when the flag actually flips.
        /// </summary>
        public bool IsUsernameInValid
        {
            get
            {
                return isUsernameInValid;
            }
            set
            {
                if (isUsernameInValid == value)
                {
                    return;
                }
                isUsernameInValid = value;
                OnPropertyChanged(nameof(IsUsernameInValid));
            }
        }

        public bool IsTempPasswordInValid
        {
            get
            {
                return isTempPasswordInValid;
            }
            set
            {
                if (isTempPasswordInValid == value)
                {
                    return;
                }
                isTempPasswordInValid = value;
                OnPropertyChanged(nameof(IsTempPasswordInValid));
            }
        }

        /// <summary>
        /// With these defaults the view starts with the username shown and the sent-password
        /// message until SetNavigation overrides them.
        /// </summary>
        bool isUsernameVisible = true;
        string topMessageText = AppResources.TemporaryPasswordSentText;
        string notValidMessageError;
        bool hasTempPassword;
        string tempPasswordText;
        bool isUsernameInValid;
        bool isTempPasswordInValid;
        ResetForgotPasswordPage _page;

        public ResetForgotPasswordViewModel()
        {
        }

        public void SetNavigation(INavigation nav, ResetForgotPasswordPage page, string _username, bool _hasTempPassword = false)
        {
            _nav = nav;
            _page = page;
            SavedUserName = _username;
            // With no temporary password, the username is hidden and the sent-password text is
            // shown. Since that text is already the field's default, the setter finds it equal and
            // raises no event unless the text was changed earlier.
            if (_hasTempPassword == false)
            {
                IsUsernameVisible = false;
                TopMessageText = AppResources.TemporaryPasswordSentText;
            }
            else
            {
                IsUsernameVisible = true;
                TopMessageText = AppResources.ResetTemporaryPasswordHaveTempPasswordText;
            }
        }
    }
}
