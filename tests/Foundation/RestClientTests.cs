/*
 * Tests Foundation's RestServiceClient against a real HTTP server on the loopback address. Each
 * test instance first picks a free port and starts an HttpListener on it. It then runs a
 * background loop: POST /transfers gets a JSON reply built from the request body, and any other
 * request gets a 503 with plain text. Client() points a new client at that address, so the
 * listener is already running before a test sends anything. Dispose stops the listener, and the
 * loop then ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Foundation.Http;
using Foundation.Serialization;
using Foundation.Serialization.Json;
using Xunit;

namespace Tests.Foundation
{
    /// <summary>
    /// Shape the client deserializes the reply into; the DataProperty names match the keys the
    /// server writes.
    /// </summary>
    [DataObject("transfer_receipt")]
    public class TransferReceipt
    {
        [DataProperty("confirmation")]
        public string Confirmation { get; set; }

        [DataProperty("amount")]
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// Foundation's REST client against an HttpListener on the loopback address, started per test.
    /// </summary>
    public class RestClientTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Uri _address;

        public RestClientTests()
        {
            // Binding port 0 lets the operating system choose a free port; the probe is stopped
            // right away so HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _address = new Uri($"http://127.0.0.1:{port}/");
            _listener.Prefixes.Add(_address.ToString());
            _listener.Start();
            // The serve task is discarded rather than awaited, so the constructor returns while
            // the loop keeps accepting requests.
            _ = ServeAsync();
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose stops the listener, waiting for a context fails and the loop
                // returns instead of faulting.
                try { context = await _listener.GetContextAsync(); }
                catch { return; }

                string body;
                // The whole body is read before answering so the POST branch parses complete JSON
                // text.
                using (var reader = new StreamReader(context.Request.InputStream))
                    body = reader.ReadToEnd();

                var response = context.Response;
                if (context.Request.Url.AbsolutePath == "/transfers" && context.Request.HttpMethod == "POST")
                {
                    var request = (IDictionary<string, object>)JsonParser.Parse(body);
                    // For from "CHK-1", to "SAV-2" and amount 25.5 the reply is
                    // {"confirmation":"TX-CHK-1-SAV-2","amount":25.5}; the amount is left unquoted
                    // so it stays a JSON number.
                    var reply = $"{{\"confirmation\":\"TX-{request["from"]}-{request["to"]}\",\"amount\":{request["amount"]}}}";
                    response.ContentType = "application/json";
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    // A failing status with a non-JSON body is what FailingStatusWithoutJsonThrows
                    // depends on.
                    response.StatusCode = 503;
                    response.ContentType = "text/plain";
                    var bytes = Encoding.UTF8.GetBytes("maintenance");
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                // Closing the response sends it to the client before the loop waits for the next
                // request.
                response.Close();
            }
        }

        private RestServiceClient Client() => new RestServiceClient
        {
            HttpClientSettings = new RestHttpClientSettings { BaseAddress = _address }
        };

        [Fact]
        public async Task PostedJsonIsAnsweredAndDeserialized()
        {
            using var client = Client();

            // The verb is given as a string, and the dictionary is sent as the JSON request body.
            var receipt = await client.GetAsync<TransferReceipt>("POST", "transfers",
                new Dictionary<string, object> { ["from"] = "CHK-1", ["to"] = "SAV-2", ["amount"] = 25.5m });

            Assert.Equal("TX-CHK-1-SAV-2", receipt.Confirmation);
            Assert.Equal(25.5m, receipt.Amount);
        }

        [Fact]
        public async Task FailingStatusWithoutJsonThrows()
        {
            using var client = Client();

            // GET /statements takes the 503 branch, and the client is expected to throw with a
            // message that starts with the status code.
            var error = await Assert.ThrowsAsync<HttpRequestException>(() => client.GetAsync<TransferReceipt>("GET", "statements"));

            Assert.StartsWith("503", error.Message);
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }
}
