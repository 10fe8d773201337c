/*
 * Connection error handler contracts, overloaded by arity: void for Api<TResponse>, and Task for
 * ApiCore<TResponse, TAnomaly>, where TAnomaly derives from TResponse.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public interface IApiConnectionError<TResponse> where TResponse : IAck, new()
    {
        void OnApiConnectionError(Api<TResponse> message, TResponse response);
    }

    public interface IApiConnectionError<TResponse, TAnomaly> where TAnomaly : TResponse, IAck, new()
    {
        Task OnApiConnectionError(ApiCore<TResponse, TAnomaly> message, TResponse response);
    }
}
