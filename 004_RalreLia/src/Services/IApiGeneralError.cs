/*
 * General error handler contracts; the one-parameter form requires TResponse to implement IAck and
 * have a parameterless constructor, while the two-parameter form puts those constraints on
 * TAnomaly and returns Task.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public interface IApiGeneralError<TResponse> where TResponse : IAck, new()
    {
        void OnApiGeneralError(Api<TResponse> message, TResponse response);
    }

    public interface IApiGeneralError<TResponse, TAnomaly> where TAnomaly : TResponse, IAck, new()
    {
        Task OnApiGeneralError(ApiCore<TResponse, TAnomaly> message, TResponse response);
    }
}
