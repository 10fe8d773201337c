/*
 * Command that holds a URL as a ResourceReference, serialized under "web".
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Commands
{
    [DataRoot("web")]
    public class WebCommand : CommandBase
    {
        [DataProperty("url")]
        public ResourceReference Url { get; set; }
    }
}
