/*
 * Declares services that each platform implements: opening email and phone apps, reporting
 * version, build and IP details, the OS version, user ratings and the store review page.
 */
namespace RalreLia
{
    public interface IUrlEmailPhone
    {
        void OpenEmail(string sEmailAddress);

        void OpenPhone(string sPhoneNumber);
    }

    /// <summary>
    /// Per-platform device stuff.
    /// </summary>
    public interface PlatformSpecificInterface
    {
        string GetVersionNumber();

        string GetBuildNumber();
        string GetBuildDate();

        string GetIPAddress();

        bool IsDialerBug();

        void GetUserRatings();

        int OSVersion
        {
            get;
        }

        void OpenStoreReviewPage(string appId);
    }
}
