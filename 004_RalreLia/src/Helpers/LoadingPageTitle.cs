/*
 * Static title slot that LoadingIndicatorPage1 reads and clears on appearing.
 */
namespace RalreLia.Helpers
{
    public static class LoadingPageTitle
    {
        public static string Title { get; set; }
    }
}
