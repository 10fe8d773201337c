/*
 * Command that points at a document by ResourceReference. Its nullable from_cache flag lets
 * "unset" differ from false.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Commands
{
    [DataRoot("document")]
    public class DocumentCommand : CommandBase
    {
        [DataProperty("uri", DataSetType.Key)]
        public ResourceReference Uri { get; set; }

        [DataProperty("from_cache")]
        public bool? FromCache { get; set; }
    }
}
