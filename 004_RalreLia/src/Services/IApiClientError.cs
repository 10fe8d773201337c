/*
 * Client error handler contracts: the single-type version returns void for Api<TResponse>, while
 * the two-type version returns Task for ApiCore<TResponse, TAnomaly>.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public interface IApiClientError<TResponse> where TResponse : IAck, new()
    {
        void OnApiClientError(Api<TResponse> message, TResponse response);
    }

    public interface IApiClientError<TResponse, TAnomaly> where TAnomaly : TResponse, IAck, new()
    {
        Task OnApiClientError(ApiCore<TResponse, TAnomaly> message, TResponse response);
    }
}
