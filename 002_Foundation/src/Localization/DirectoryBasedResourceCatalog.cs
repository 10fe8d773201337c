/*
 * Builds each named resource group the first time it is requested and caches it by name. It builds
 * a group by scanning the configured directories for .resx files whose names match the group name.
 * Get takes a monitor on the shared cache, waiting up to ten seconds. It then returns the cached
 * group or calls BuildResources, which creates the group, fills it through LoadResources and
 * stores it. BuildResources and LoadResources read and write the cache without locking, so they
 * depend on being called from inside Get's lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Foundation.Serialization;

namespace Foundation.Localization
{
    [DataObject]
    public class DirectoryBasedResourceCatalog 
        : IResourceCatalog
    {
        /// <summary>
        /// Cache of built groups keyed by name with the default case-sensitive string comparer. It
        /// also serves as Get's lock object.
        /// </summary>
        private Dictionary<string, ResourceGroup> _groups
            = new Dictionary<string, ResourceGroup>();
        /// <summary>
        /// Milliseconds Get waits for the cache lock before throwing SynchronizationLockException.
        /// </summary>
        private const int WaitTimeout = 10000;

        [DataProperty("root_directory")]
        public string RootDirectory { get; set; }

        [DataProperty("directories")]
        public ResourceDirectoryCollection Directories { get; set; } = new ResourceDirectoryCollection();

        public IResourceGroup this[string name] => Get(name);

        public string this[string name, string resource, string culture] => Get(name, resource,culture);

        /// <summary>
        /// Locked lookup. Every read takes the lock. The read under the lock
        /// makes sure a group is built at most once per name even when callers race.
        /// </summary>
        public IResourceGroup Get(string name)
        {
            ResourceGroup resources;
            {
                try
                {
                    if (!Monitor.TryEnter(_groups, WaitTimeout))
                    {
                        throw new SynchronizationLockException();
                    }

                    if (!_groups.TryGetValue(name, out resources))
                    {
                        resources = BuildResources(name);
                    }
                }
                finally
                {
                    Monitor.Exit(_groups);
                }

            }

            return resources;
        }

        /// <summary>
        /// A name with no matching files still produces an empty group, which is cached, so the
        /// lookup of the resource inside it yields null.
        /// </summary>
        public string Get(string name, string resource, string culture)
         => Get(name)[resource, culture];


        protected virtual ResourceGroup BuildResources(string name)
        {
            if (_groups.TryGetValue(name, out var resources))
            {
                return resources;
            }

            if (!_groups.TryGetValue(name, out resources))
            {
                resources = new ResourceGroup();
                LoadResources(resources, name);
                _groups.Add(name, resources);
            }

            return resources;
        }

        protected virtual void LoadResources(ResourceGroup resources, string name)
        {
            // Directories load in list order, and every file loads with preserveExisting true. A
            // value for the same name and culture found later therefore overwrites an earlier one.
            for (int i = 0; i < Directories.Count; ++i)
            {
                var directory = Directories[i];
                // When RootDirectory is blank, each directory path is used as given. A relative
                // path then resolves against the process working directory.
                var directoryPath = string.IsNullOrWhiteSpace(RootDirectory) ? directory.Path : Path.Combine(RootDirectory, directory.Path);
                var searchOption = directory.SearchOptions ?? SearchOption.TopDirectoryOnly;

                var fileList = new List<string>();
                // Two patterns are searched: the plain group file, such as Errors.resx, and
                // culture files, such as Errors.de.resx.
                fileList.AddRange(Directory.GetFiles(directoryPath, $"{name}.resx", searchOption));
                fileList.AddRange(Directory.GetFiles(directoryPath, $"{name}.*.resx", searchOption));

                // Sorting puts shorter paths first. Within one directory this loads Errors.resx,
                // then Errors.de.resx, then Errors.de-DE.resx.
                fileList.Sort(SortFileList);

                string culture = string.IsNullOrEmpty(directory.Culture) ? string.Empty :directory.Culture;
                for (int j = 0; j < fileList.Count; ++j)
                {
                    var currentCulture = culture;
                    // The culture is the segment right after the name's own segments. For name
                    // "App.Errors" (2 segments) and file "App.Errors.fr-CA.resx" (4 parts),
                    // parts[2] is "fr-CA". A file with only the name and extension keeps the
                    // directory's culture.
                    var parts = Path.GetFileName(fileList[j]).Split('.');
                    var nameSegments = name.Split('.').Length;
                    if (parts.Length > nameSegments + 1)
                    {
                        currentCulture = parts[nameSegments];
                    }
                    // An empty culture here lets the file's root culture attribute decide instead.
                    resources.LoadFrom(fileList[j], currentCulture, true);
                }
            }
        }

        /// <summary>
        /// Compares by full path length first, then by string comparison when the lengths are
        /// equal.
        /// </summary>
        private static int SortFileList(string left, string right)
        {
            int result = left.Length.CompareTo(right.Length);
            if (result == 0)
            {
                return left.CompareTo(right);
            }

           return result;
        }
    }
}
