/*
 * Contract that checks whether an HTTP response and content type can be handled, then deserializes
 * the response asynchronously into any requested type.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace RalreLia.Interfaces
{
    public interface IImageDeserializerHandler
    {
        Task<TResponse> GetResponseAsync<TResponse>(HttpResponseMessage response);

        string ContentType { get; }
        long ContentLength { get; }

        bool CanDeserialize(HttpResponseMessage response, string contentType);
    }
}
