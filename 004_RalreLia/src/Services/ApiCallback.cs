/*
 * Callback signature that receives an Api message and its IAck-based response.
 */
using Enterprise.ServiceModel;

namespace RalreLia.Services
{
    public delegate void ApiCallback<TResponse>(Api<TResponse> message, TResponse response) where TResponse : IAck, new();
}
