/*
 * Stores HTTP request headers by name, loads and saves them through the custom dictionary
 * serialization interfaces, and copies them onto outgoing requests. Names are trimmed when stored
 * and when looked up. The dictionary uses the default case-sensitive comparer, so "Accept" and
 * "accept" are separate entries. ApplyTo skips blank values and any header already present on the
 * message or in the client's default headers. The named properties are shortcuts over GetValue and
 * SetValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

using Foundation.Serialization;

namespace Foundation.Http
{
    [DataObject("message_headers")]
    public class RestMessageHeaders : ICustomDictionarySerialization
    {
        private Dictionary<string, string> _headers = new Dictionary<string, string>();

        void IDictionaryDeserialization.AppendFromDeserialization(MapDeserializationOptions options, string key, object value)
        {
            // Empty or whitespace keys are dropped. A repeated key keeps its last value, stored in
            // string form, and a null value stays null.
            key = key?.Trim();
            if (string.IsNullOrEmpty(key)) { return; }
            if (_headers.ContainsKey(key))
            {
                _headers[key] = value?.ToString();
            }
            else
            {
                _headers.Add(key, value?.ToString());
            }
        }

        /// <summary>
        /// Each value goes out as a string typed as object, in dictionary enumeration order.
        /// </summary>
        IEnumerable<KeyValuePair<string, object>> IDictionarySerialization.GetSerializedPairs(ISerializationTypeResolver typeResolver)
        {
            if (_headers == null)
            {
                yield break;
            }
            foreach (KeyValuePair<string,string> kvp in _headers)
            {
                yield return new KeyValuePair<string, object>(kvp.Key, kvp.Value);
            }
        }

        public string GetValue(string name)
        {
            // A null name returns null without a lookup, as does any name that isn't stored.
            return name != null && _headers.TryGetValue(name.Trim(), out var value)
                ? value : null;
        }

        public void SetValue(string name, string value)
        {
            // Unlike deserialization, which silently drops blank keys, a blank name here throws.
            // Null values are stored as given and later skipped by SetHeader.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Must provide a name of the header being set.");
            }
            name = name?.Trim();
            if (!_headers.ContainsKey(name))
            {
                _headers.Add(name, value);
            }
            else
            {
                _headers[name] = value;
            }
        }

        /// <summary>
        /// Chooses between the validating Add and TryAddWithoutValidation in SetHeader.
        /// </summary>
        [DataProperty("validate_headers")]
        public bool ValidateHeaders { get; set; } = false;

        public string Accept
        {
            get { return GetValue("Accept"); }
            set { SetValue("Accept", value); }
        }

        public string AcceptCharset
        {
            get { return GetValue("Accept-Charset"); }
            set { SetValue("Accept-Charset", value); }
        }

        public string AcceptEncoding
        {
            get { return GetValue("Accept-Encoding"); }
            set { SetValue("Accept-Encoding", value); }
        }

        public string AcceptLanguage
        {
            get { return GetValue("Accept-Language"); }
            set { SetValue("Accept-Language", value); }
        }

        public string Authorization
        {
            get { return GetValue("Authorization"); }
            set { SetValue("Authorization", value); }
        }

        public string UserAgent
        {
            get { return GetValue("User-Agent"); }
            set { SetValue("User-Agent", value); }
        }

        public string Referer
        {
            get { return GetValue("Referer"); }
            set { SetValue("Referer", value); }
        }

        public string Via
        {
            get { return GetValue("Via"); }
            set { SetValue("Via", value); }
        }

        public string Forwarded
        {
            get { return GetValue("Forwarded"); }
            set { SetValue("Forwarded", value); }
        }

        public string ForwardedFor
        {
            get { return GetValue("X-Forwarded-For"); }
            set { SetValue("X-Forwarded-For", value); }
        }

        public string ForwardedHost
        {
            get { return GetValue("X-Forwarded-Host"); }
            set { SetValue("X-Forwarded-Host", value); }
        }

        public string ForwardedProto
        {
            get { return GetValue("X-Forwarded-Proto"); }
            set { SetValue("X-Forwarded-Proto", value); }
        }

        /// <summary>
        /// Applies headers in dictionary order. If one header throws, the headers before it have
        /// already been added to the message.
        /// </summary>
        public virtual void ApplyTo(HttpClient client, HttpRequestMessage message)
        {
            foreach (KeyValuePair<string, string> kvp in _headers)
            {
                SetHeader(client, message, kvp.Key, kvp.Value);
            }
        }

        public virtual void SetHeader(HttpClient client, HttpRequestMessage message, string name, string value)
        {
            if (string.IsNullOrWhiteSpace(value)) { return; }
            // A header already on the message or in the client's defaults is left as it is, so
            // those values take precedence over this collection.
            if (!message.Headers.Contains(name) && !client.DefaultRequestHeaders.Contains(name))
            {
                if (ValidateHeaders)
                {
                    // HttpHeaders.Add parses the value and throws when the value is invalid or the
                    // name doesn't belong in request headers. Only this path trims the value.
                    message.Headers.Add(name, value.Trim());                    
                }
                else if (!message.Headers.TryAddWithoutValidation(name, value))
                {
                    // TryAddWithoutValidation returns false when the name can't go into request
                    // headers, for example a content header such as Content-Type.
                    throw new ArgumentException("Unable to set HTTP request header for " + name);
                }
            }
        }
    }
}
