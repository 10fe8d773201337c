/*
 * Describes a client's processors: architecture text, nullable physical-core and logical-thread
 * counts, and a clock speed that starts as an empty ClientComponentSize instead of null.
 */
using Foundation.Serialization;
namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientProcessors
    : ClientProperties,
      IClientProcessors
    {
        [DataProperty("architecture")]
        public string Architecture { get; set; }
        [DataProperty("physical_cores")]
        public int? PhysicalCores { get; set; }
        [DataProperty("logical_threads")]
        public int? LogicalThreads { get; set; }
        [DataProperty("clock_speed")]
        public IClientComponentSize ClockSpeed { get; set; } = new ClientComponentSize();
    }
}
