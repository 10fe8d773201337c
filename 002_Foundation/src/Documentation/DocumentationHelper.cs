using Foundation.Discovery;
using System;
using System.Threading.Tasks;

namespace Foundation.Documentation
{
    public static class DocumentationHelper
    {
        /// <summary>
        /// Gets documentation for the package using package service name and version to find the underlying 
        /// service type, and using the information it provides to look up the provided documentation for that 
        /// type.
        /// </summary>
        /// <param name="documentation"></param>
        /// <param name="discovery"></param>
        /// <param name="service"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public static async Task<IDocumentSectionCollection> GetPackageDocumentation(this IDocumentationProvider documentation, IDiscoveryLoadContext discovery, string service, string version)
        {
            if (discovery == null)
            {
                return null;
            }

            // The type comes from a package looked up by service and version. A null result or a
            // missing type gives null documentation, not an exception.
            IDependencyType dependency = await discovery.LoadPackagesAsync(service, version);
            if (dependency?.Type == null)
            {
                return null;
            }

            return documentation.GetDocumentation(dependency.Type);
        }
    }
}
