/*
 * Copies the Foundation assembly into a temp folder and registers it with a
 * FileBasedPackageManager. It then checks that the package loads into a separate load context and
 * serves its own copy of a type, and that a package name with no file is not found.
 */
using System.IO;
using Foundation.Configuration;
using Foundation.Data;
using Foundation.Packaging;
using Xunit;

namespace Tests.Foundation
{
    public class PackagingTests
    {
        /// <summary>
        /// The file must be copied into BasePath and registered through Files.Load before
        /// TryLoadPackage can find the "Foundation" package.
        /// </summary>
        private static FileBasedPackageManager Manager(out string file)
        {
            var folder = Directory.CreateTempSubdirectory("foundation-packages").FullName;
            file = Path.Combine(folder, "Foundation.dll");
            File.Copy(typeof(Query).Assembly.Location, file);

            var manager = new FileBasedPackageManager { Configuration = new ConfigurationManager(), BasePath = folder };
            manager.Files.Load("Foundation.dll");
            return manager;
        }

        [Fact]
        public void PackageFileIsLoadedIntoItsOwnContextAndServesItsTypes()
        {
            var manager = Manager(out var file);
            // A fresh, named runtime load context keeps the copied assembly apart from the one the
            // tests already use.
            var context = new StandardAssemblyLoadContext(new System.Runtime.Loader.AssemblyLoadContext("package-test"));

            Assert.True(manager.TryLoadPackage(context, "Foundation", out var package));
            var assembly = Assert.Single(package.ListIncludedAssemblies());
            var query = Assert.Single(manager.GetTypes(context, "Foundation.Data.Query", "Foundation"));

            Assert.Equal(file, assembly.Location);
            // The type is not the same as typeof(Query) because it comes from the copy loaded into
            // the new context.
            Assert.NotSame(typeof(Query), query);
            Assert.Same(assembly, query.Assembly);
        }

        [Fact]
        public void UnknownPackageIsNotFound()
        {
            var manager = Manager(out _);

            // No file provides "Ledger", so loading fails and the type lookup returns an empty
            // result.
            Assert.False(manager.TryLoadPackage(new StandardAssemblyLoadContext(), "Ledger", out _));
            Assert.Empty(manager.GetTypes(new StandardAssemblyLoadContext(), "Foundation.Data.Query", "Ledger"));
        }
    }
}
