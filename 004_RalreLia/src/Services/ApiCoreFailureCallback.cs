/*
 * Awaitable failure callback whose response is typed as TAnomaly, a type derived from TResponse.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public delegate Task ApiCoreFailureCallback<TResponse, TAnomaly>(ApiCore<TResponse, TAnomaly> message, TAnomaly response) where TAnomaly : TResponse, IAck, new();
}
