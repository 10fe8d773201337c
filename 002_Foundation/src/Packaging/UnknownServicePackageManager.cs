/*
 * Implements the package manager interface so that every member throws ArgumentException except
 * two. IsLocked always returns false, and GetTypes returns an empty list. Type searches over it
 * therefore add nothing, while any load, lock, setup or change check fails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Configuration;

namespace Foundation.Packaging
{
    public class UnknownServicePackageManager : IServicePackageManager
    {

        public bool IsLocked => false;

        public IConfigurationManager Configuration
        {
            get => throw new ArgumentException("Unknown package manger encountered.");
            set => throw new ArgumentException("Unknown package manger encountered.");
        }

        public ILockRemovalToken Lock()
        {
            throw new ArgumentException("Unknown package manger encountered.");
        }

        /// <summary>
        /// ServicePackageManager.Setup calls this before anything else, so passing this type to
        /// Setup throws before any lookup.
        /// </summary>
        public void ManagedBy(IServicePackageManager parent)
        {
            throw new ArgumentException("Unknown package manger encountered.");
        }

        public virtual void AssignDefaultContext(IAssemblyLoadContext context)
        {
            throw new ArgumentException("Unknown package manger encountered.");
        }

        public IServicePackage LoadPackage(IAssemblyLoadContext context, string name, string version = null)
        {
            throw new ArgumentException("Unknown package manger encountered.");
        }

        public Task<IServicePackage> LoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            // These methods are not async, so the exception is thrown at the call itself rather
            // than stored in the returned task.
            throw new ArgumentException("Unknown package manger encountered.");
        }

        public bool TryLoadPackage(IAssemblyLoadContext context, string name, out IServicePackage package)
        {
            throw new ArgumentException("Unknown package manger encountered.");
        }

        public bool TryLoadPackage(IAssemblyLoadContext context, string name, string version, out IServicePackage package)
        {
            throw new ArgumentException("Unknown package manger encountered.");
        }

        public Task<Try<IServicePackage>> TryLoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            throw new ArgumentException("Unknown package manger encountered.");
        }

        public virtual ComponentUpdate HasPackageChanged(IServicePackage package, DateTime lastReviewed)
        {
            throw new ArgumentException("Unknown package manger encountered.");
        }

        public IEnumerable<Type> GetTypes(IAssemblyLoadContext context, string typeName, string package = null, string version = null)
        {
            // The one lookup that succeeds: ServicePackageManager.GetTypes concatenates this empty
            // list, so searches across managers continue past this entry.
            return new List<Type>(0);
        }
    }
}
