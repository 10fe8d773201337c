/*
 * Writes small .resx files to temp folders and looks strings up through
 * DirectoryBasedResourceCatalog. It checks fallback from a specific culture to its parent language
 * and then to the neutral file, the default for a missing key, and group names that contain dots.
 */
using System.IO;
using Foundation.Localization;
using Xunit;

namespace Tests.Foundation
{
    public class ResourceCatalogTests
    {
        /// <summary>
        /// Builds only the data entries of a .resx file. Values are inserted unescaped, so they
        /// must not contain XML markup.
        /// </summary>
        private static string Resx(params (string name, string value)[] entries)
        {
            var data = string.Concat(System.Array.ConvertAll(entries, e => $"<data name=\"{e.name}\"><value>{e.value}</value></data>"));
            return $"<?xml version=\"1.0\" encoding=\"utf-8\"?><root>{data}</root>";
        }

        private static DirectoryBasedResourceCatalog Catalog()
        {
            var folder = Directory.CreateTempSubdirectory("foundation-resources").FullName;
            // Only the neutral file has "logout", which lets the lookups show a fallback to the
            // neutral file.
            File.WriteAllText(Path.Combine(folder, "Messages.resx"), Resx(("greeting", "Welcome"), ("logout", "Sign out")));
            File.WriteAllText(Path.Combine(folder, "Messages.es.resx"), Resx(("greeting", "Bienvenido")));
            var catalog = new DirectoryBasedResourceCatalog { RootDirectory = folder };
            // "." makes the catalog search the root folder itself.
            catalog.Directories.Add(".");
            return catalog;
        }

        [Fact]
        public void SpecificCultureFallsBackToItsParentThenToNeutral()
        {
            var catalog = Catalog();

            // es-MX has no file, so lookups use the "es" file first and then the neutral one.
            // "fr-FR" has no French file at all and falls straight to neutral.
            Assert.Equal("Bienvenido", catalog.Get("Messages", "greeting", "es-MX"));
            Assert.Equal("Sign out", catalog.Get("Messages", "logout", "es-MX"));
            Assert.Equal("Welcome", catalog.Get("Messages", "greeting", "fr-FR"));
        }

        [Fact]
        public void UnknownResourceGivesTheDefaultMessage()
        {
            // The fourth argument is returned when no file holds the key.
            Assert.Equal("(missing)", Catalog().Get("Messages", "balance", "en-US", "(missing)"));
        }

        [Fact]
        public void DottedGroupNameTakesTheCultureAfterTheName()
        {
            // With a dotted group name, only the text after the full name "Bank.Messages" is read
            // as the culture. "Bank.Messages.es.resx" is therefore Spanish, not a group called
            // "Bank".
            var folder = Directory.CreateTempSubdirectory("foundation-resources").FullName;
            File.WriteAllText(Path.Combine(folder, "Bank.Messages.resx"), Resx(("greeting", "Welcome")));
            File.WriteAllText(Path.Combine(folder, "Bank.Messages.es.resx"), Resx(("greeting", "Bienvenido")));
            var catalog = new DirectoryBasedResourceCatalog { RootDirectory = folder };
            catalog.Directories.Add(".");

            Assert.Equal("Welcome", catalog.Get("Bank.Messages", "greeting", "fr-FR"));
            Assert.Equal("Bienvenido", catalog.Get("Bank.Messages", "greeting", "es-MX"));
        }
    }
}
