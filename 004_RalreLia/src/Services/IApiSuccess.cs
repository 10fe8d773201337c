/*
 * Success handler contracts: a void method for Api<TResponse> and an awaitable method for
 * ApiCore<TResponse, TAnomaly>, both receiving the response as TResponse.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public interface IApiSuccess<TResponse> where TResponse : IAck, new()
    {
        void OnApiSuccess(Api<TResponse> message, TResponse response);
    }

    public interface IApiSuccess<TResponse, TAnomaly> where TAnomaly : TResponse, IAck, new()
    {
        Task OnApiSuccess(ApiCore<TResponse, TAnomaly> message, TResponse response);
    }
}
