/*
 * Describes the directories a directory-based catalog scans: a path, an optional culture for files
 * whose names carry none, and an optional search depth. The collection is a plain list with List's
 * constructors. A bare string converts implicitly to an entry that has only a path.
 */
using System.Collections.Generic;
using System.IO;
using Foundation.Serialization;

namespace Foundation.Localization
{
    [DataObject("directory")]
    public class ResourceDirectory
    {
        [DataProperty("path")]
        public string Path { get; set; }

        [DataProperty("culture")]
        public string Culture { get; set; }

        /// <summary>
        /// Null means only the top directory is searched when the catalog scans it.
        /// </summary>
        [DataProperty("search_options")]
        public SearchOption? SearchOptions { get; set; }

        /// <summary>
        /// Lets configuration or code list directories as plain strings, such as "Resources";
        /// Culture and SearchOptions stay null.
        /// </summary>
        public static implicit operator ResourceDirectory(string right)
            => new ResourceDirectory { Path = right };
    }

    [DataObject("directories")]
    public class ResourceDirectoryCollection
        : List<ResourceDirectory>
    {
        public ResourceDirectoryCollection()
        {
        }

        public ResourceDirectoryCollection(int capacity)
            :base(capacity)
        {
        }

        public ResourceDirectoryCollection(IEnumerable<ResourceDirectory> collection)
            : base(collection)
        {
        }

    }

}
