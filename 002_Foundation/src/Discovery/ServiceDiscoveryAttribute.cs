/*
 * Marks a class or interface with the service name and version under which it is discovered, plus
 * an optional type to fall back on when no package is found.
 */
using System;

namespace Foundation.Discovery
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public class ServiceDiscoveryAttribute : Attribute
    {
        public ServiceDiscoveryAttribute() { }

        public ServiceDiscoveryAttribute(string name)
        {
            Name = name;
        }

        public ServiceDiscoveryAttribute(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Used by ServiceDiscovery&lt;TService&gt; only when the service name also came from this
        /// attribute.
        /// </summary>
        public Type DefaultType { get; set; }
    }
}
