/*
 * A response token is a named value with settable options. The token set reports whether it can be
 * read or written, and it looks up, appends or removes tokens by name, optionally scoped by
 * options.
 */
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Routing.Tokens
{
    public interface IResponseToken
    {
        string Name { get; }
        object Value { get; set; }
        IResponseTokenOptions Options { get; set; }
    }

    public interface IResponseTokens : IEnumerable<IResponseToken>
    {
        bool CanRead { get; }
        bool CanWrite { get; }

        bool TryGet(string name, out IResponseToken token);
        bool TryGet(string name, IResponseTokenOptions options, out IResponseToken token);

        void Append(string name, object value);
        void Append(string name, object value, IResponseTokenOptions options);

        void Remove(string name);
        void Remove(string name, IResponseTokenOptions options);
    }
}
