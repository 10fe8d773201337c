/*
 * Loads service packages by name and optional version in direct, Try and asynchronous forms, and
 * finds types by name, optionally narrowed to a package and version. TryLoadPackageAsync wraps its
 * result in a Try<IServicePackage> instead of using an out parameter.
 */
using Foundation.Discovery;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Packaging {
    public interface IPackageLoadContext
    {
        IServicePackage LoadPackage(string name,string version=null);
        Task<IServicePackage> LoadPackageAsync(string name,string version=null);
        bool TryLoadPackage(string name,out IServicePackage package);
        bool TryLoadPackage(string name,string version,out IServicePackage package);
        Task<Try<IServicePackage>> TryLoadPackageAsync(string name,string version=null);
        IEnumerable<Type> GetTypes(string typeName,string package=null,string version=null);
    }
}
