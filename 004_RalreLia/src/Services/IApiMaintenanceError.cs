/*
 * Maintenance error handler contracts: implementers handle either Api<TResponse> synchronously or
 * ApiCore<TResponse, TAnomaly> asynchronously, and in both cases receive the response typed as
 * TResponse.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public interface IApiMaintenanceError<TResponse> where TResponse : IAck, new()
    {
        void OnApiMaintenanceError(Api<TResponse> message, TResponse response);
    }

    public interface IApiMaintenanceError<TResponse, TAnomaly> where TAnomaly : TResponse, IAck, new()
    {
        Task OnApiMaintenanceError(ApiCore<TResponse, TAnomaly> message, TResponse response);
    }
}
