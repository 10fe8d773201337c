/*
 * One named content part with a content type and optional length, readable as a Stream or written
 * into a content writer.
 */
using System.IO;
using System.Threading.Tasks;

namespace Foundation.Routing {
    public interface IRequestContentSource
    {
        string Name { get; }
        string ContentType { get; }
        long? ContentLength { get; }
        Stream GetContentStream();
        Task WriteToAsync(IRequestContentWriter writer);
    }
}
