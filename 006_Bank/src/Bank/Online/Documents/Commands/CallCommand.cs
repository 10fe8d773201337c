/*
 * Command that carries a number as a ResourceReference, serialized under "call".
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Commands
{
    [DataRoot("call")]
    public class CallCommand : CommandBase
    {
        [DataProperty("number", DataSetType.Key)]
        public ResourceReference Number { get; set; }
    }
}
