/*
 * Holds HTTP status codes as decimals, where the whole part is the status and the fractional
 * digits carry a sub-status, as in 404.3. GetClass sorts a code into its hundreds band, and
 * ToAnomaly turns a code into an "http" anomaly whose actor depends on that band. Build puts the
 * two parts together, and GetPrimaryCode and GetSecondaryCode split them apart again.
 */
using Foundation.ServiceModel;
using System;
using System.Globalization;

namespace Foundation.Http
{
    public static class HttpResponseCodes
    {
        public static readonly decimal Continue = 100M;
        public static readonly decimal SwitchingProtocals = 101M;
        public static readonly decimal Processing = 102M;

        public static readonly decimal Success = 200M;
        public static readonly decimal Created = 201M;
        public static readonly decimal Accepted = 202M;
        public static readonly decimal NonAuthoritiveInformation = 203M;
        public static readonly decimal NoContent = 204M;
        public static readonly decimal ResetContent = 205M;
        public static readonly decimal PartialContent = 206M;

        public static readonly decimal MultipleChoices = 300M;
        public static readonly decimal MovedPermanently = 301M;
        public static readonly decimal Found = 302M;
        public static readonly decimal NotModified = 304M;
        public static readonly decimal TemporaryRedirect = 307M;

        public static readonly decimal BadRequest = 400M;
        public static readonly decimal Unauthorized = 401M;
        public static readonly decimal Forbidden = 403M;
        public static readonly decimal NotFound = 404M;
        public static readonly decimal MethodNotAllowed = 405M;
        public static readonly decimal NotAcceptable = 406M;
        public static readonly decimal RequestTimeout = 408M;
        public static readonly decimal Conflict = 409M;
        public static readonly decimal Gone = 410M;
        public static readonly decimal PreconditionFailed = 412M;
        public static readonly decimal RequestEntityTooLarge = 413M;
        public static readonly decimal RequestUriTooLong = 414M;
        public static readonly decimal UnsupportedMediaType = 415M;

        public static readonly decimal InternalServerError = 500M;
        public static readonly decimal NotImplemented = 501M;
        public static readonly decimal BadGateway = 502M;
        public static readonly decimal ServiceUnavailable = 503M;
        public static readonly decimal GatewayTimeout = 504M;
        public static readonly decimal VersionNotSupported = 505M;

        public static IAnomalyDetail ToAnomaly(decimal statusCode, string statusMessage = null)
        {
            // Code keeps the whole decimal's text, so a sub-status such as 404.3 stays visible in
            // the anomaly.
            var anomaly = new AnomalyDetail() { Code = statusCode.ToString(), Description = statusMessage, Category = "http" };

            switch (GetClass(statusCode))
            {
                case HttpResponseClass.Informational:
                    anomaly.Actor = AnomalyActors.Client;
                    anomaly.IsInformational = true;
                    break;
                // 3xx and 4xx are put on the client, and 1xx is too, but flagged informational.
                // Everything else, including 2xx, 5xx and Unknown, is put on the service.
                case HttpResponseClass.Redirection:
                case HttpResponseClass.ClientError:
                    anomaly.Actor = AnomalyActors.Client;
                    break;
                default:
                    anomaly.Actor = AnomalyActors.Service;
                    break;
            }

            return anomaly;
        }

        /// <summary>
        /// The fraction does not affect the band, so 404.3 is ClientError. Anything below 100 or
        /// from 600 up is Unknown.
        /// </summary>
        public static HttpResponseClass GetClass(decimal statusCode)
        {
            if (statusCode >= 200 && statusCode < 300)
                return HttpResponseClass.Success;
            else if (statusCode >= 300 && statusCode < 400)
                return HttpResponseClass.Redirection;
            else if (statusCode >= 400 && statusCode < 500)
                return HttpResponseClass.ClientError;
            else if (statusCode >= 500 && statusCode < 600)
                return HttpResponseClass.ServerError;
            else if (statusCode >= 100 && statusCode < 200)
                return HttpResponseClass.Informational;

            return HttpResponseClass.Unknown;
        }

        /// <summary>
        /// Drops the sub-status, so 404.3 gives 404.
        /// </summary>
        public static int GetPrimaryCode(decimal statusCode)
        {
            return (int)decimal.Truncate(statusCode);
        }

        public static int GetSecondaryCode(decimal statusCode)
        {
            // this removes anything left of the decimal and then reads the scale from the bits to get the number of decimal places.
            var subcode = statusCode - decimal.Truncate(statusCode);
            var bits = decimal.GetBits(subcode);
            // For 404.30 the fraction is 0.30 with scale 2, so 0.30 * 100 gives 30. Using the
            // scale keeps trailing zeros, so 30 is not read back as 3.
            var scale = (int)((bits[3] & 0x00FF0000) >> 16);
            return (int)decimal.Truncate(subcode * (int)Math.Pow(10, scale));
        }

        /// <summary>
        /// Going through invariant-culture text makes the sub-status digits the exact fraction.
        /// Build(404, 30) parses "404.30", and GetSecondaryCode returns 30. A subStatusCode of 0
        /// yields 404.0.
        /// </summary>
        public static decimal Build(int statusCode, int subStatusCode)
        {
            return decimal.Parse($"{statusCode.ToString("0", CultureInfo.InvariantCulture)}.{subStatusCode.ToString("0", CultureInfo.InvariantCulture)}", CultureInfo.InvariantCulture);
        }
    }
}
