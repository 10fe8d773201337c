/*
 * Builds and adjusts IAck responses by setting a numeric status code, a message and an optional
 * error collection. The generic methods create a fresh T and fill it, using a default message when
 * none is given. The IAck overloads change the response passed in and return that same instance.
 * The exception-taking methods send the exception to Trace.TraceError. A ClientResponseException
 * keeps its own status, message and errors; any other or null exception falls back to a fixed
 * status. Extension helpers turn a response into an exception or test its status for success,
 * not-found or access-denied.
 */
using System;
using Enterprise.Serialization;

namespace Enterprise.ServiceModel
{
    public static class Responses
    {
        /// <summary>
        /// Assigns Exceptions even when errors is null, unlike the fixed-status helpers that never
        /// touch it.
        /// </summary>
        public static T Create<T>(decimal status, String message = null, RequestErrorCollection errors = null) where T : IAck, new()
        {
            T response = new T ();
            response.StatusCode = status;
            response.Message = message;
            response.Exceptions = errors;
            return response;
        }

        /// <summary>
        /// Leaves Exceptions as new T() set it; an explicit message replaces the default.
        /// </summary>
        public static T NotFound<T>(String message = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 404m;
            response.Message = message ?? "The resource was not found.";
            return response;
        }

        public static T NotImplemented<T>(String message = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 501m;
            response.Message = message ?? "The requested feature is not available or has not been implemented.";
            return response;            
        }

        public static T ServiceUnavailable<T>(String message = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 503m;
            response.Message = message ?? "The system is currently unavailable.";
            return response;
        }

        /// <summary>
        /// Chains with a null message, so the default bad-request text is used.
        /// </summary>
        public static T BadRequest<T>(RequestErrorCollection errors = null) where T : IAck, new()
        {
            return BadRequest<T>(null, errors);
        }

        public static T BadRequest<T>(string message, RequestErrorCollection errors = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 400m;
            response.Message = message ?? "Invalid parameters provided within the request.";
            response.Exceptions = errors;
            return response;
        }

        public static T Unauthorized<T>(String message = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 401m;
            response.Message = message ?? "You do not have permission to perform the requested action.";
            return response;
        }

        /// <summary>
        /// Same status and text as AccessDenied; the only difference from Unauthorized is the
        /// status code.
        /// </summary>
        public static T Forbidden<T>(String message = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 403m;
            response.Message = message ?? "You do not have permission to perform the requested action.";
            return response;
        }

        public static T AccessDenied<T>(String message = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 403m;
            response.Message = message ?? "You do not have permission to perform the requested action.";
            return response;
        }

        public static T Conflict<T>(String message = null, RequestErrorCollection errors = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 409m;
            response.Message = message ?? "The request could not be processed because of conflict in the request.";
            response.Exceptions = errors;
            return response;
        }

        /// <summary>
        /// Status 102 with optional errors, built like Conflict.
        /// </summary>
        public static T Processing<T>(String message = null, RequestErrorCollection errors = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 102m;
            response.Message = message ?? "The request is currently processing.";
            response.Exceptions = errors;
            return response;
        }

        /// <summary>
        /// For a ClientResponseException the message comes from, in order, the message argument,
        /// the exception's ResponseMessage, then the default text; its status and errors are copied
        /// too. Any other exception, or null, gives a plain 500 with the message argument.
        /// </summary>
        public static T UnhandledException<T>(Exception ex, string message = null) where T : IAck, new()
        {
            if (ex != null)
            {
                Trace.TraceError(ex, null, true);
                ClientResponseException cre;
                if ((cre = ex as ClientResponseException) != null)
                {
                    T response = new T();
                    response.StatusCode = cre.StatusCode;
                    response.Message = message ?? (cre.ResponseMessage ?? "An unhandled exception has occurred.");
                    response.Exceptions = cre.Exceptions;
                    return response;                    
                }
            }

            // Reached for null or non-client exceptions; the exception's own details are not
            // copied into the response.
            return UnhandledException<T>(message);
        }

        public static T UnhandledException<T>(string message = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 500m;
            response.Message = message ?? "An unhandled exception has occurred.";
            return response;
        }

        /// <summary>
        /// Same flow as UnhandledException, but the fallback status is 502 with the remote-provider
        /// text.
        /// </summary>
        public static T BadGateway<T>(Exception ex, string message = null) where T : IAck, new()
        {
            if (ex != null)
            {
                Trace.TraceError(ex, null, true);
                ClientResponseException cre;
                if ((cre = ex as ClientResponseException) != null)
                {
                    T response = new T();
                    response.StatusCode = cre.StatusCode;
                    response.Message = message ?? (cre.ResponseMessage ?? "An exception occurred while contacting " +
                        "a remote provider.");
                    response.Exceptions = cre.Exceptions;
                    return response;                    
                }
            }

            return BadGateway<T>(message);
        }

        public static T BadGateway<T>(string message = null) where T : IAck, new()
        {
            T response = new T();
            response.StatusCode = 502m;
            response.Message = message ?? "An exception occurred while contacting " +
                "a remote provider.";
            return response;
        }

        /// <summary>
        /// Copies status and message. Exceptions is only set when the source has some, otherwise it
        /// keeps whatever new T() gave. source must be non-null.
        /// </summary>
        public static T Copy<T>(IAck source) where T : IAck, new()
        {
            T destination = new T ();
            destination.StatusCode = source.StatusCode;
            destination.Message = source.Message;

            // Assigns a new RequestErrorCollection built from the source's, not the source's own
            // instance.
            if (source.Exceptions != null)
                destination.Exceptions = new RequestErrorCollection(source.Exceptions);

            return destination;
        }

        /// <summary>
        /// Always overwrites status and message. New errors are appended to any existing
        /// collection, or become the collection if there is none; null errors leave it alone.
        /// </summary>
        public static IAck BadRequest(IAck response, RequestErrorCollection errors = null)
        {
            response.StatusCode = 400m;
            response.Message = "Invalid parameters provided within the request.";

            if (errors != null)
            {
                if (response.Exceptions != null)
                    response.Exceptions.AddRange(errors);
                else
                    response.Exceptions = errors;
            }

            return response;
        }

        /// <summary>
        /// Changes the response passed in. For a ClientResponseException its status, message and
        /// errors replace the response's. Otherwise status becomes 500 with the fixed text, and any
        /// existing Exceptions stay as they were.
        /// </summary>
        public static IAck UnhandledException(IAck response, Exception ex = null)
        {
            if (ex != null)
            {
                Trace.TraceError(ex, null, true);
                ClientResponseException cre;
                if ((cre = ex as ClientResponseException) != null)
                {
                    response.StatusCode = cre.StatusCode;
                    response.Message = cre.ResponseMessage ?? "An unhandled exception has occurred.";
                    response.Exceptions = cre.Exceptions;
                    return response;                    
                }
            }
            // Runs for null or non-client exceptions. The fixed text is always used, since this
            // overload takes no message.
            response.StatusCode = 500m;
            response.Message = "An unhandled exception has occurred.";
            return response;
        }

        /// <summary>
        /// Same as the mutating UnhandledException overload but falls back to 502; ex may be null.
        /// </summary>
        public static IAck BadGateway(IAck response, Exception ex)
        {
            if (ex != null)
            {
                Trace.TraceError(ex, null, true);
                ClientResponseException cre;
                if ((cre = ex as ClientResponseException) != null)
                {
                    response.StatusCode = cre.StatusCode;
                    response.Message = cre.ResponseMessage ?? "An exception occurred while contacting " +
                        "a remote provider.";
                    response.Exceptions = cre.Exceptions;
                    return response;                    
                }
            }
            response.StatusCode = 502m;
            response.Message = "An exception occurred while contacting " +
                "a remote provider.";
            return response;
        }

        /// <summary>
        /// Returns the exception rather than throwing it. A null response yields a
        /// NullReferenceException instance; otherwise a ClientResponseException carrying the
        /// response's message and status, without its errors.
        /// </summary>
        public static Exception BuildException(this IAck response)
        {
            if (response == null)
                return new NullReferenceException("The response provided is null");

            return new ClientResponseException ( response.Message )
            {
                StatusCode = response.StatusCode
            };
        }

        /// <summary>
        /// True for a non-null response whose status ResponseCode.IsSuccess accepts, or whose
        /// primary code is 404 when allowNotFound is true. With allowNotFound false, a 404 passes
        /// only if IsSuccess accepts it.
        /// </summary>
        public static bool CanCast(this IAck response, bool allowNotFound = true)
        {
            return response != null && ( 
                ResponseCode.IsSuccess ( response.StatusCode ) ||
                ( allowNotFound && (decimal)ResponseCode.GetPrimaryCode ( response.StatusCode ) == 404m ) );
        }

        /// <summary>
        /// Compares the primary code from ResponseCode.GetPrimaryCode with 403, so every status
        /// that maps to 403 counts; a null response gives false.
        /// </summary>
        public static bool IsAccessDenied ( IAck response )
        {
            return response != null &&
                (decimal)ResponseCode.GetPrimaryCode ( response.StatusCode ) == 403m;
        }
    }
}
