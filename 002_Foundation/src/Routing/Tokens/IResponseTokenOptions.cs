/*
 * Options for each token: domain, path, expiry, a secure flag, a client-access flag and a
 * same-origin mode. The nullable members can stay unset.
 */
using System;

namespace Foundation.Routing.Tokens
{
    public interface IResponseTokenOptions
    {
        string Domain { get; set; }
        string Path { get; set; }
        DateTimeOffset? Expires { get; set; }
        bool? Secure { get; set; }
        bool? ClientAccessible { get; set; }
        SameOriginMode? SameOrigin { get; set; }
    }

    public enum SameOriginMode
    {
        Default,
        Lax,
        Strict
    }
}
