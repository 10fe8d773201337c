/*
 * Serializable token with type and value strings and an optional expiry held as a nullable long.
 */
namespace Foundation.Security.Tokens
{
    using System;
    using System.Security.Principal;
    using Serialization;

    [DataObject("authorization_token")]
    public interface IAuthorizationToken
    {
        string Type { get; }
        string Value { get; }
        long? ExpiresIn { get; }
    }
}
