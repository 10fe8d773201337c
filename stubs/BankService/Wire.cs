// Stand-in for the bank's online service (stubs/BankService): the wire format the app speaks.
// Requests carry a JSON object of named arguments (ApiMessageBase.Send: Serializer.JsonContract of the
// argument dictionary, each value made by Serializer.JsonObject); answers are Bank's data contracts
// written by Enterprise's serializer. Api<T> calls route on the status code inside the body, ApiCore
// calls on the HTTP status and on whether the body is the anomaly type ("$type").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Enterprise;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Foundation.Anomalies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using AnomalyResponses = Foundation.Anomalies.Responses;

namespace BankService
{
    /// <summary>
    /// A refusal raised by an endpoint: the status code and the service's message.
    /// </summary>
    public class Fault : Exception
    {
        public Fault(int status, string message, string field = null) : base(message)
        {
            Status = status;
            Field = field;
        }

        public int Status { get; }
        public string Field { get; }
    }

    public class PendingChallenge
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public UserRecord User { get; set; }
        public int QuestionIndex { get; set; }
        public string Code { get; set; }
        public DateTime Issued { get; set; }
        public string SentTo { get; set; }
        public int Tries { get; set; }
        /// <summary>What the challenge guards: "login" or "recovery".</summary>
        public string Purpose { get; set; } = "login";
    }

    public class Session
    {
        public string Id { get; set; }
        public UserRecord User { get; set; }
        public bool Authenticated { get; set; }
        public DateTime LastSeen { get; set; }
        public PendingChallenge Pending { get; set; }
        /// <summary>Scratch values that an endpoint keeps between calls of one flow.</summary>
        public Dictionary<string, object> Bag { get; } = new Dictionary<string, object>();
    }

    /// <summary>
    /// One request as the endpoints see it: the arguments, the session and the bank.
    /// </summary>
    public class Call
    {
        public Call(HttpContext http, BankStore bank, Sessions sessions, Dictionary<string, object> args)
        {
            Http = http;
            Bank = bank;
            SessionTable = sessions;
            Args = args ?? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        public HttpContext Http { get; }
        public BankStore Bank { get; }
        public Sessions SessionTable { get; }
        public Dictionary<string, object> Args { get; }
        public Session Session { get; set; }
        public bool SessionExpired { get; set; }
        /// <summary>The body was not a JSON object of named arguments.</summary>
        public bool Unreadable { get; set; }

        /// <summary>The device a sign-in request describes (biometrics available, registered).</summary>
        public Enterprise.Security.DeviceProfile Device { get; set; }

        /// <summary>The signed-in user; null before sign-in.</summary>
        public UserRecord User => Session != null && Session.Authenticated ? Session.User : null;

        /// <summary>A body to send as is (an image) instead of a serialized contract.</summary>
        public byte[] RawBody { get; set; }
        public string RawContentType { get; set; }

        /// <summary>A plain argument as text: a string, number or enumeration name, from the body or the query.</summary>
        public string Text(string name)
        {
            if (Args.TryGetValue(name, out var value) && value != null)
            {
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            var query = Http.Request.Query[name];
            return query.Count > 0 ? query[0] : null;
        }

        public int? Number(string name) => int.TryParse(Text(name), out var n) ? n : (int?)null;

        public bool Has(string name) => Args.ContainsKey(name) && Args[name] != null;

        /// <summary>An argument read back into the contract type the app wrote it from.</summary>
        public T Arg<T>(string name)
        {
            object value;
            if (!Args.TryGetValue(name, out value) || value == null)
            {
                var query = Http.Request.Query[name];
                value = query.Count > 0 ? query[0] : null;
            }
            if (value == null)
            {
                return default(T);
            }
            DropEmptyParameters(value);
            try
            {
                return Deserializer.JsonObject<T>(value, new JsonDeserializationOptions { ThrowOnUnknown = false });
            }
            catch (Exception ex) when (!(ex is Fault))
            {
                Console.Error.WriteLine($"[bank] '{name}' could not be read as {typeof(T).Name}: {ex.Message}");
                throw new Fault(400, $"The request's '{name}' could not be read.", name);
            }
        }

        /// <summary>
        /// UserCredentials always carries an empty "parameters" dictionary, whose item list is a
        /// get-only member that the deserializer cannot assign; an empty one says nothing, so it is left out.
        /// </summary>
        private static void DropEmptyParameters(object value)
        {
            if (value is IDictionary<string, object> dictionary)
            {
                if (dictionary.TryGetValue("parameters", out var parameters) && parameters is IDictionary<string, object> inner &&
                    (!inner.TryGetValue("item", out var items) || items == null || (items is System.Collections.ICollection list && list.Count == 0)))
                {
                    dictionary.Remove("parameters");
                }
                foreach (var child in dictionary.Values)
                {
                    DropEmptyParameters(child);
                }
            }
            else if (value is System.Collections.IEnumerable sequence && !(value is string))
            {
                foreach (var child in sequence)
                {
                    DropEmptyParameters(child);
                }
            }
        }

        public T Require<T>(string name, string message = null)
        {
            var value = Arg<T>(name);
            if (value == null)
            {
                throw new Fault(400, message ?? $"The request is missing '{name}'.", name);
            }
            return value;
        }

        /// <summary>Makes sure there is a session, handing its id to the app in the sid cookie.</summary>
        public Session EnsureSession()
        {
            if (Session == null)
            {
                Session = SessionTable.Create();
                Http.Response.Cookies.Append("sid", Session.Id, new CookieOptions { Path = "/", HttpOnly = true });
            }
            return Session;
        }

        /// <summary>Ends the session; the app's sid cookie is removed unless a new session follows at once.</summary>
        public void EndSession(bool removeCookie = true)
        {
            if (Session != null)
            {
                SessionTable.Remove(Session.Id);
                Session = null;
            }
            if (removeCookie)
            {
                Http.Response.Cookies.Delete("sid", new CookieOptions { Path = "/" });
            }
        }
    }

    public class Sessions
    {
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly Func<int> _minutes;

        public Sessions(Func<int> minutes)
        {
            _minutes = minutes;
        }

        public Session Create()
        {
            var session = new Session { Id = BankStore.NewToken(), LastSeen = DateTime.UtcNow };
            _sessions[session.Id] = session;
            return session;
        }

        public void Remove(string id) => _sessions.Remove(id);

        /// <summary>The live session for an id; a session idle past the timeout is ended.</summary>
        public Session Find(string id, out bool expired)
        {
            expired = false;
            if (string.IsNullOrEmpty(id) || !_sessions.TryGetValue(id, out var session))
            {
                return null;
            }
            if (DateTime.UtcNow - session.LastSeen > TimeSpan.FromMinutes(_minutes()))
            {
                _sessions.Remove(id);
                expired = true;
                return null;
            }
            session.LastSeen = DateTime.UtcNow;
            return session;
        }
    }

    /// <summary>
    /// Maps endpoints in the two styles the app's clients use.
    /// </summary>
    public static class Wire
    {
        public const string SessionExpiredMessage = "Your session has expired. Please sign in again.";
        public const string MaintenanceMessage = "Online banking is down for scheduled maintenance. Please try again later.";

        /// <summary>
        /// An endpoint that an Api&lt;T&gt; client calls: the answer's status code (in the body and on the
        /// HTTP status line) routes it to success, unauthorised, client or server error, or maintenance.
        /// </summary>
        public static void Api<T>(this WebApplication app, string method, string path, Func<Call, T> handler, bool auth = true)
            where T : IAck, new()
        {
            app.Api(method, path, c => typeof(T), c => handler(c), auth);
        }

        /// <summary>
        /// An endpoint that several Api&lt;T&gt; calls share (one path and method, told apart by their
        /// arguments): <paramref name="answerType"/> names the type the calling client reads.
        /// </summary>
        public static void Api(this WebApplication app, string method, string path, Func<Call, Type> answerType, Func<Call, IAck> handler, bool auth = true)
        {
            app.MapMethods("/" + path.Trim('/'), new[] { method }, async (HttpContext http) =>
            {
                var bank = http.RequestServices.GetService(typeof(BankStore)) as BankStore;
                var call = await Open(http, bank);
                var type = answerType(call);
                IAck response;
                lock (bank.Gate)
                {
                    try
                    {
                        if (bank.Maintenance)
                        {
                            response = Refusal(type, 503, MaintenanceMessage);
                        }
                        else if (auth && call.User == null)
                        {
                            response = Refusal(type, 401, call.SessionExpired || call.Session != null ? SessionExpiredMessage : "Please sign in.");
                        }
                        else
                        {
                            if (call.Unreadable)
                            {
                                throw new Fault(400, "The request could not be read.");
                            }
                            if (call.User != null)
                            {
                                Scheduler.Run(bank, call.User);
                            }
                            response = handler(call);
                        }
                    }
                    catch (Fault fault)
                    {
                        var errors = new RequestErrorCollection();
                        errors.Add(new RequestError { Code = fault.Status.ToString(), Field = fault.Field, Message = fault.Message, Severity = fault.Status >= 500 ? RequestErrorSeverity.ServerError : RequestErrorSeverity.ClientError });
                        response = Refusal(type, fault.Status, fault.Message, errors);
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine($"[bank] {method} {path}: {ex}");
                        response = Refusal(type, 500, "The service could not complete the request.");
                    }
                }
                await Write(http, response, type, ResponseCode.GetPrimaryCode(response.StatusCode));
            });
        }

        /// <summary>The answer type with a refusal's status, message and errors (as Responses.Create makes it).</summary>
        private static IAck Refusal(Type type, int status, string message, RequestErrorCollection errors = null)
        {
            var response = (IAck)Activator.CreateInstance(type);
            response.StatusCode = status;
            response.Message = message;
            response.Exceptions = errors;
            return response;
        }

        /// <summary>
        /// An endpoint that an ApiCore&lt;TResult, TAnomaly&gt; client calls: success is the result type with
        /// 200, a refusal is the anomaly type (told apart by its type field) with the HTTP status that
        /// ApiCore's callbacks route on.
        /// </summary>
        public static void Core<TResult, TAnomaly>(this WebApplication app, string method, string path, Func<Call, TResult> handler, bool auth = true)
            where TAnomaly : IAnomalyContainer, TResult, new()
        {
            app.MapMethods("/" + path.Trim('/'), new[] { method }, async (HttpContext http) =>
            {
                var bank = http.RequestServices.GetService(typeof(BankStore)) as BankStore;
                var call = await Open(http, bank);
                object response;
                int status = 200;
                lock (bank.Gate)
                {
                    try
                    {
                        if (bank.Maintenance)
                        {
                            response = AnomalyResponses.Maintenance<TAnomaly>(MaintenanceMessage);
                            status = 503;
                        }
                        else if (auth && call.User == null)
                        {
                            response = AnomalyResponses.AuthenticationRequired<TAnomaly>(SessionExpiredMessage);
                            status = 401;
                        }
                        else
                        {
                            if (call.Unreadable)
                            {
                                throw new Fault(400, "The request could not be read.");
                            }
                            response = handler(call);
                            if (call.RawBody != null)
                            {
                                http.Response.StatusCode = 200;
                                http.Response.ContentType = call.RawContentType;
                            }
                            else if (response == null)
                            {
                                response = AnomalyResponses.NotFound<TAnomaly>("The item was not found.");
                                status = 404;
                            }
                        }
                    }
                    catch (Fault fault)
                    {
                        status = fault.Status;
                        response = fault.Status == 404
                            ? AnomalyResponses.NotFound<TAnomaly>(fault.Message, fault.Field)
                            : fault.Status == 409
                                ? AnomalyResponses.Conflict<TAnomaly>(fault.Message)
                                : AnomalyResponses.InvalidRequest<TAnomaly>(fault.Message, fault.Field, repairable: true);
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine($"[bank] {method} {path}: {ex}");
                        response = AnomalyResponses.UnhandledException<TAnomaly>(message: "The service could not complete the request.");
                        status = 500;
                    }
                }
                if (call.RawBody != null && status == 200)
                {
                    await http.Response.Body.WriteAsync(call.RawBody);
                    return;
                }
                await Write(http, response, typeof(TResult), status);
            });
        }

        /// <summary>Reads the sid cookie and the JSON argument object of a request.</summary>
        private static async Task<Call> Open(HttpContext http, BankStore bank)
        {
            Dictionary<string, object> args = null;
            string text;
            using (var reader = new StreamReader(http.Request.Body, Encoding.UTF8))
            {
                text = await reader.ReadToEndAsync();
            }
            var unreadable = false;
            if (!string.IsNullOrWhiteSpace(text))
            {
                try
                {
                    var parsed = JsonObject.ParseDictionary(text);
                    unreadable = parsed == null;
                    if (parsed != null)
                    {
                        args = new Dictionary<string, object>(parsed, StringComparer.OrdinalIgnoreCase);
                    }
                }
                catch (Exception)
                {
                    unreadable = true;
                }
            }

            var sessions = http.RequestServices.GetService(typeof(Sessions)) as Sessions;
            var call = new Call(http, bank, sessions, args) { Unreadable = unreadable };
            lock (bank.Gate)
            {
                call.Session = sessions.Find(http.Request.Cookies["sid"], out var expired);
                call.SessionExpired = expired;
            }

            // The device cookie: the app keeps it across launches (ApiCommon.CheckPersistentCookies).
            if (string.IsNullOrEmpty(http.Request.Cookies["did"]))
            {
                http.Response.Cookies.Append("did", BankStore.NewToken(), new CookieOptions { Path = "/", Expires = DateTimeOffset.UtcNow.AddYears(1) });
            }
            return call;
        }

        private static Task Write(HttpContext http, object value, Type declared, int status)
        {
            var text = Serializer.JsonContract(value, new JsonSerializationOptions { AssignableFrom = declared }) ?? "{}";
            http.Response.StatusCode = status;
            http.Response.ContentType = "application/json; charset=utf-8";
            return http.Response.WriteAsync(text);
        }
    }
}
