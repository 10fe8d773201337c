/*
 * Exposes one flag for an invalid username and passes a change notification through the base
 * class's OnPropertyChanged only when the flag's value actually changes.
 */
namespace RalreLia.Authentication.ForgotPassword
{
    public class RequestTemporaryPasswordViewModel : ForgotPasswordBaseViewModel
    {
        private bool isUsernameInvalid;
        public bool IsUsernameInValid
        {
            get
            {
                return isUsernameInvalid;
            }
            set
            {
                // Returning early on an unchanged value skips the notification for an assignment
                // that changes nothing.
                if (isUsernameInvalid == value)
                {
                    return;
                }
                isUsernameInvalid = value;
                this.OnPropertyChanged("IsUsernameInValid");
            }
        }

        public RequestTemporaryPasswordViewModel() : base()
        {
        }
    }
}
