/*
 * Extension methods that read a JSON body from an HttpResponseMessage into a typed result. One
 * overload throws when the body is not JSON. The other turns any failure into an anomaly-carrying
 * response built by HandleDeserializeFailure, which takes the anomaly from the HTTP status when it
 * is an error and from the exception otherwise.
 */
using Foundation.Serialization.Json;
using System.Net.Http;
using System.Threading.Tasks;
using System;
using Foundation.ServiceModel;

namespace Foundation.Http
{
    public static class HttpClientHelpers
    {
        public static async Task<TResponse> GetJsonAsync<TResponse>(this HttpResponseMessage response)
        {
            var type = response.Content?.Headers?.ContentType?.MediaType;
            // A JSON body is deserialized even on an error status. A non-JSON body on 404 Not
            // Found throws "404 - Not Found", and on a success status it throws ArgumentException.
            if (string.IsNullOrWhiteSpace(type) || !type.StartsWith("application/json"))
            {
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException($"{(int)response.StatusCode} - {response.ReasonPhrase}");

                throw new ArgumentException("Invalid content type returned - " + type);
            }

            var payload = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);

            return JsonDeserializer.Deserialize<TResponse>(payload);
        }

        public static async Task<TResponse> GetJsonAsync<TResponse, TAnomaly>(this HttpResponseMessage response) where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            var type = response.Content?.Headers?.ContentType?.MediaType;

            // Content-type and deserialization failures both land in the catch. TAnomaly derives
            // from TResponse, so it can be returned in place of the result.
            try
            {
                if (string.IsNullOrWhiteSpace(type) || !type.StartsWith("application/json"))
                    throw new ArgumentException("Invalid content type returned - " + type);

                var payload = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);

                return JsonDeserializer.Deserialize<TResponse>(payload);
            } catch (Exception ex)
            {
                return HandleDeserializeFailure<TAnomaly>(response, ex);
            }
        }

        public static TResponse HandleDeserializeFailure<TResponse>(HttpResponseMessage message, Exception ex) where TResponse : IAnomalyContainer, new()
        {
            IAnomalyDetail anomaly;
            // A null message or a success status points to a failure in the body, so the exception
            // itself becomes the anomaly.
            if (message != null && !message.IsSuccessStatusCode)
            {
                Trace.TraceError(ex);
                anomaly = HttpResponseCodes.ToAnomaly((decimal)message.StatusCode, message.ReasonPhrase);
            } else
            {
                anomaly = AnomalyHelpers.UnhandledException(ex);
            }

            return Responses.Create<TResponse>(anomaly);
        }
    }
}
