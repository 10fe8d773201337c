/*
 * Abstract root for document commands, serialized as "command", with only a protected constructor.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Commands
{
    [DataRoot("command")]
    public abstract class CommandBase
    {
        protected CommandBase()
            : base()
        {
        }
    }
}
