/*
 * Finalize handler contracts for both message kinds: Api<TResponse> gets a void callback, and
 * ApiCore<TResponse, TAnomaly> gets an awaitable one that takes TResponse.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public interface IApiFinalize<TResponse> where TResponse : IAck, new()
    {
        void OnApiFinalize(Api<TResponse> message, TResponse response);
    }

    public interface IApiFinalize<TResponse, TAnomaly> where TAnomaly : TResponse, IAck, new()
    {
        Task OnApiFinalize(ApiCore<TResponse, TAnomaly> message, TResponse response);
    }
}
