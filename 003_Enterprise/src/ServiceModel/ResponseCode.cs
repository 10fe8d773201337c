/*
 * Defines HTTP-style status codes as decimals whose integer part is the main code and whose
 * fractional digits carry a sub-code, plus helpers to build, split and classify them. Build
 * composes a value through invariant-culture text, GetPrimaryCode and GetSecondaryCode take it
 * apart, and GetClass and the Is* predicates test half-open ranges so a sub-code stays in its main
 * code's class. Ack, ClientResponseException and ExceptionDetail take their default codes from
 * these fields.
 */
using System;
using System.Globalization;
using System.Runtime.ConstrainedExecution;

namespace Enterprise.ServiceModel
{
    static public class ResponseCode
    {
        #region Constants

        /// <summary>
        /// None is a compile-time int constant; the other codes are static readonly decimals, so
        /// they cannot serve as case labels or attribute arguments.
        /// </summary>
        public const int None = 0;
        public static readonly decimal Continue = 100;
        public static readonly decimal SwitchingProtocals = 101;
        public static readonly decimal Processing = 102;
        public static readonly decimal Success = 200;
        public static readonly decimal Created = 201;
        public static readonly decimal Accepted = 202;
        public static readonly decimal NonAuthoritiveInformation = 203;
        public static readonly decimal NoContent = 204;
        public static readonly decimal ResetContent = 205;
        public static readonly decimal PartialContent = 206;
        public static readonly decimal MultipleChoices = 300;
        public static readonly decimal MovedPermanently = 301;
        public static readonly decimal Found = 302;
        public static readonly decimal NotModified = 304;
        public static readonly decimal TemporaryRedirect = 307;
        public static readonly decimal BadRequest = 400;
        public static readonly decimal Unauthorized = 401;
        public static readonly decimal Forbidden = 403;
        public static readonly decimal NotFound = 404;
        public static readonly decimal MethodNotAllowed = 405;
        public static readonly decimal NotAcceptable = 406;
        public static readonly decimal RequestTimeout = 408;
        public static readonly decimal Conflict = 409;
        public static readonly decimal Gone = 410;
        public static readonly decimal PreconditionFailed = 412;
        public static readonly decimal RequestEntityTooLarge = 413;
        public static readonly decimal RequestUriTooLong = 414;
        public static readonly decimal UnsupportedMediaType = 415;
        public static readonly decimal InternalServerError = 500;
        public static readonly decimal NotImplemented = 501;
        public static readonly decimal BadGateway = 502;
        public static readonly decimal ServiceUnavailable = 503;
        public static readonly decimal GatewayTimeout = 504;
        public static readonly decimal VersionNotSupported = 505;

        #endregion

        /// <summary>
        /// Ranges are half-open on the main code, so 404.1 is ClientError; everything below 200,
        /// including 1xx codes, and everything from 600 up returns Unknown.
        /// </summary>
        public static ResponseCodeClass GetClass(decimal statusCode)
        {
            if (statusCode >= Success && statusCode < MultipleChoices)
            {
                return ResponseCodeClass.Success;
            }
            else if (statusCode >= MultipleChoices && statusCode < BadRequest)
            {
                return ResponseCodeClass.Redirection;
            }
            else if (statusCode >= BadRequest && statusCode < InternalServerError)
            {
                return ResponseCodeClass.ClientError;
            }
            else if (statusCode >= InternalServerError && statusCode < 600)
            {
                return ResponseCodeClass.ServerError;
            }
            else
            {
                return ResponseCodeClass.Unknown;
            }
        }
        public static int GetPrimaryCode(decimal statusCode)
        {
            // Drops the fraction toward zero: 404.10 gives 404.
            return (int)decimal.Truncate(statusCode);
        }
        /// <summary>
        /// Reads the decimal's scale from bits 16 to 23 of its flags word to count fractional
        /// digits, then scales the fraction back to an integer. For 404.10 the fraction is 0.10
        /// with scale 2, giving 0.10 × 100 = 10; 404.1 has scale 1 and gives 1, so trailing zeros
        /// matter, and a whole 404 gives 0.
        /// </summary>
        public static int GetSecondaryCode(decimal statusCode)
        {
            var fraction = statusCode - decimal.Truncate(statusCode);
            var bits = decimal.GetBits(fraction);
            var places = (bits[3] & 0x00FF0000) >> 16;
            return (int)decimal.Truncate(fraction * (int)Math.Pow(10, places));
        }
        /// <summary>
        /// Builds the code through text, so sub-code 10 gives 404.10, which reads back as secondary
        /// 10; parsing uses the invariant culture's decimal separator.
        /// </summary>
        public static decimal Build(int statusCode, int subStatusCode)
        {
            return decimal.Parse(statusCode.ToString("0", CultureInfo.InvariantCulture) + "." + subStatusCode.ToString("0", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Covers 100 up to but excluding 200, sub-codes included; GetClass has no matching class
        /// for these.
        /// </summary>
        public static bool IsInformational(decimal statusCode)
        {
            return statusCode >= Continue && statusCode < Success;
        }
        public static bool IsProcessing(decimal statusCode)
        {
            // Covers 102 and any sub-code of it, such as 102.5, but not 103.
            return statusCode >= Processing && statusCode < 103;
        }
        public static bool IsSuccess(decimal statusCode)
        {
            return statusCode >= Success && statusCode < MultipleChoices;
        }
        public static bool IsRedirection(decimal statusCode)
        {
            return statusCode >= MultipleChoices && statusCode < BadRequest;
        }
        public static bool IsClientError(decimal statusCode)
        {
            return statusCode >= BadRequest && statusCode < InternalServerError;
        }
        public static bool IsServerError(decimal statusCode)
        {
            return statusCode >= InternalServerError && statusCode < 600;
        }
    }
}
