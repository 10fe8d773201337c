/*
 * Contract for a string-keyed variable store that also carries a working directory and a working
 * site. It expands environment variables, file paths and web paths, and it can be locked.
 */
namespace Foundation.Configuration
{
    using System;
    using System.Collections.Generic;

    public interface IConfigurationEnvironment : IEnumerable<KeyValuePair<string, object>>
    {
        bool IsLocked
        {
            get;
        }
        ILockRemovalToken Lock();

        string WorkingDirectory
        {
            get;
            set;
        }

        Uri? WorkingSite
        {
            get;
            set;
        }

        string ExpandEnvironmentVariables(string name);

        /// <summary>
        /// basePath is optional, and the expanded result may be null.
        /// </summary>
        string? ExpandFilePath(string path, string? basePath = null);

        string ExpandWebPath(string url);

        /// <summary>
        /// The indexer allows null values, unlike the arguments of Add and Set.
        /// </summary>
        object? this[string key] { get; set; }

        void Add(string key, object value);

        void Set(string key, object value);

        bool ContainsKey(string key);

        object Get(string key);

        bool TryGetValue(string key, out object value);

        bool Remove(string key);

        void AppendSystemVariables();
    }
}
