/*
 * Server error handler contracts in two arities: void for Api<TResponse>, and Task for
 * ApiCore<TResponse, TAnomaly>, with TAnomaly derived from TResponse.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public interface IApiServerError<TResponse> where TResponse : IAck, new()
    {
        void OnApiServerError(Api<TResponse> message, TResponse response);
    }

    public interface IApiServerError<TResponse, TAnomaly> where TAnomaly : TResponse, IAck, new()
    {
        Task OnApiServerError(ApiCore<TResponse, TAnomaly> message, TResponse response);
    }
}
