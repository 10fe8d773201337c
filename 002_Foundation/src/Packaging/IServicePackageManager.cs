/*
 * Package source in which every load and type lookup takes an explicit IAssemblyLoadContext, while
 * AssignDefaultContext sets one for the manager itself. It has the same management surface as
 * service discovery: Lock, IsLocked, ManagedBy and Configuration. Deserialization chooses the
 * class from the "type" field, defaulting to UnknownServicePackageManager. HasPackageChanged
 * compares a package against a last-reviewed time.
 */
using Foundation.Configuration;
using Foundation.Serialization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Packaging {
    [DataObject(DefaultType = typeof(UnknownServicePackageManager),TypeField = "type")]
    public interface IServicePackageManager
    {
        bool IsLocked { get; }
        ILockRemovalToken Lock();
        IConfigurationManager Configuration { get; set; }
        void ManagedBy(IServicePackageManager parent);
        void AssignDefaultContext(IAssemblyLoadContext context);
        IServicePackage LoadPackage(IAssemblyLoadContext context,string name,string version=null);
        Task<IServicePackage> LoadPackageAsync(IAssemblyLoadContext context,string name,string version=null);
        bool TryLoadPackage(IAssemblyLoadContext context,string name,out IServicePackage package);
        bool TryLoadPackage(IAssemblyLoadContext context,string name,string version,out IServicePackage package);
        Task<Try<IServicePackage>> TryLoadPackageAsync(IAssemblyLoadContext context,string name,string version=null);
        ComponentUpdate HasPackageChanged(IServicePackage package,DateTime lastReviewed);
        IEnumerable<Type> GetTypes(IAssemblyLoadContext context,string typeName,string package=null,string version=null);
    }
}
