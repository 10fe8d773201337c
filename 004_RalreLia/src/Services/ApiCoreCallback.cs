/*
 * Awaitable callback for an ApiCore message; TAnomaly must derive from TResponse, implement IAck
 * and have a parameterless constructor.
 */
using Enterprise.ServiceModel;
using System.Threading.Tasks;

namespace RalreLia.Services
{
    public delegate Task ApiCoreCallback<TResponse, TAnomaly>(ApiCore<TResponse, TAnomaly> message, TResponse response) where TAnomaly : TResponse, IAck, new();
}
