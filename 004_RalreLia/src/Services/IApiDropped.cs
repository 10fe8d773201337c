/*
 * Dropped-call handler contracts: a synchronous one for Api<TResponse> and an awaitable one for
 * ApiCore, whose response parameter is typed TResponse rather than TAnomaly.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public interface IApiDropped<TResponse> where TResponse : IAck, new()
    {
        void OnApiDropped(Api<TResponse> message, TResponse response);
    }

    public interface IApiDropped<TResponse, TAnomaly> where TAnomaly : TResponse, IAck, new()
    {
        Task OnApiDropped(ApiCore<TResponse, TAnomaly> message, TResponse response);
    }
}
