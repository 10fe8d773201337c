/*
 * Request content built on IRequestProperties, with load tracking through HasLoaded and LoadAsync,
 * its content sources, and a writer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Foundation.Routing {
    public interface IRequestContent : IRequestProperties
    {
        bool HasLoaded { get; }
        Task LoadAsync();
        IRequestContentSourceCollection Sources { get; }
        IRequestContentWriter GetContentWriter();
    }
}
