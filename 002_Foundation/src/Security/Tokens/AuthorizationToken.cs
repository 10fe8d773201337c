using System;
using Foundation.Serialization;

namespace Foundation.Security.Tokens
{
    /// <summary>
    /// Describes a client security token concept, typically no RBAC or Claims authorization attached.
    /// </summary>
    [DataObject]
    public class AuthorizationToken : IAuthorizationToken
    {
        /// <summary>
        /// Gets or sets the access/authorization type for the authorization.
        /// </summary>
        [DataProperty("type")]
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the access/authorizaton value for the authorization.
        /// </summary>
        [DataProperty("value")]
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// The absolute UTC expiry is stored instead of the seconds, so ExpiresIn counts down as
        /// time passes.
        /// </summary>
        private DateTime? _expires;

        /// <summary>
        /// Gets or sets the amount of time from the present before the authorization
        /// token expires, in seconds.
        /// </summary>
        [DataProperty("expires_in")]
        public long? ExpiresIn
        {
            get
            {
                if (!_expires.HasValue)
                    return null;
                // Once expired it reports 0 rather than a negative number; a null expiry means the
                // token never expires.
                if (_expires.Value <= DateTime.UtcNow)
                    return 0;
                // Partial seconds are truncated, so 9.8 seconds left reads as 9.
                return (long)(_expires.Value - DateTime.UtcNow).TotalSeconds;
            }
            set
            {
                if (value.HasValue)
                    _expires = DateTime.UtcNow.AddSeconds(value.Value);
                else
                    _expires = null;
            }
        }
    }
}
