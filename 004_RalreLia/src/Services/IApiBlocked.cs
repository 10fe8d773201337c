/*
 * Blocked-response handler contracts in two arities: a void method for Api<TResponse>, and an
 * awaitable one for ApiCore<TResponse, TAnomaly> that receives the response as TResponse.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public interface IApiBlocked<TResponse> where TResponse : IAck, new()
    {
        void OnApiBlocked(Api<TResponse> message, TResponse response);
    }

    public interface IApiBlocked<TResponse, TAnomaly> where TAnomaly : TResponse, IAck, new()
    {
        Task OnApiBlocked(ApiCore<TResponse, TAnomaly> message, TResponse response);
    }
}
