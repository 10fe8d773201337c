/*
 * Internal contract exposing a single call that stops a loading indicator.
 */
namespace RalreLia.Interfaces
{
    internal interface ILoadingSpinner
    {
        void StopLoading();
    }
}
