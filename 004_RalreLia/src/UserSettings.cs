/*
 * Carries one settable user name, which stays null until assigned.
 */
namespace RalreLia
{
    public class UserSettings
    {
        public UserSettings()
        {
        }

        public string UserName { get; set; }
    }
}
