using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Foundation.Configuration
{
	public class ConfigurationEnvironment : IConfigurationEnvironment, IEnumerable<KeyValuePair<string, object>>
	{
		private IConfigurationEnvironment _parent;
		private LockRemovalManager _lockManager;

		private string _baseFilePath;
		private Uri _baseHttpUrl;
		
		/// <summary>
		/// Keys are trimmed and compared without case, so "Home" and " HOME " name the same
		/// variable.
		/// </summary>
		private Dictionary<string, object> _settings = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		private object _syncRoot = new object();

		public ConfigurationEnvironment()
		{
		}
		public ConfigurationEnvironment(IConfigurationEnvironment parent)
		{
			_parent = parent;
		}

		/// <summary>True if this instance of the environment has been locked against modification. This does not impact descendants, make sure those are also locked.</summary>
		public bool IsLocked { get { return _lockManager?.IsLocked == true; } }
		/// <summary>Used to lock this specific environment entry to prevent modification.</summary>
		public ILockRemovalToken Lock()
		{
			// Guards only creation of the manager, so concurrent callers share one manager and
			// receive tokens from it.
			lock (_syncRoot)
			{
				if (_lockManager == null)
					_lockManager = new LockRemovalManager();
			}

			return _lockManager.IssueToken(false);
		}


		/// <summary>The base used to expand relative file paths, if set.</summary>
		public string WorkingDirectory
		{
			// An unset local value falls back to the parent's, along the whole chain.
			get { return _baseFilePath ?? _parent?.WorkingDirectory; }
			set
			{
				//Only allow modifications also happen when unlocked.
				if (IsLocked)
					throw LockRemovalManager.BuildLockedException();

				_baseFilePath = value;
			}
		}
		/// <summary>The base URL used to expand relative web paths, if set.</summary>
		public Uri WorkingSite
		{
			get { return _baseHttpUrl ?? _parent?.WorkingSite; }
			set
			{
				//Only allow modifications also happen when unlocked.
				if (IsLocked)
					throw LockRemovalManager.BuildLockedException();

				_baseHttpUrl = value;
			}
		}

		/// <summary>Used to expand variables in strings considered the default environment variable format string. Only handles escaping curly braces here.</summary>
		public virtual string ExpandEnvironmentVariables(string name)
		{
			if (String.IsNullOrEmpty(name))
				return null;

			// Variables are written as {{name}}; a single brace is left as literal text.
			const int VARIABLESTART = '{';
			const int VARIABLEEND = '}';

			int lastIndex = 0;

			int current = VARIABLESTART;

			int? variableStart = default(int?);

			StringBuilder sb = new StringBuilder(name.Length * 2);

			for (int index = 0; index < name.Length; index++)
			{
				if (name[index] != current)
					continue;

				// The index is advanced past the first brace to check whether the next character
				// repeats it.
				if (++index >= name.Length)//If the last character is the current target, there's no use trying to parse.
					break;

				if (name[index] != current)
				{
					// A lone brace cancels any variable in progress and restarts the search for an
					// opening pair.
					current = VARIABLESTART;
					variableStart = default(int?);
				}
				else if (current == VARIABLESTART)
				{
					//We hit the start of a variable declaration.
					variableStart = index + 1;
					current = VARIABLEEND;
				}
				else
				{
					//We're positioned at the end of our variable. Let's update the current stuff, and see what we can do.
					int start = variableStart.Value;

					variableStart = null;
					current = VARIABLESTART;

					//Capture the variable name, and try to wrangle its value.
					string key = name.Substring(start, index - start - 1);

					// Unknown names are left untouched in the output because lastIndex does not
					// move.
					if (TryGetValue(key, out var value))
					{
						// Copies the text before the opening "{{", which begins two characters
						// before start.
						sb.Append(name.Substring(lastIndex, start - lastIndex - 2));
						sb.Append(value);
						lastIndex = index + 1;
					}
				}
			}

			// lastIndex stays 0 when nothing was replaced, and the input is then returned
			// unchanged.
			if (lastIndex != 0)
			{
				if (lastIndex < name.Length)
					sb.Append(name.Substring(lastIndex));

				name = sb.ToString();
			}

			// The parent expands whatever is left afterwards, so local values take priority and
			// unknown names can still resolve further up.
			if (_parent != null)
				name = _parent.ExpandEnvironmentVariables(name);

			return name;
		}

		/// <summary>Called to expand a file system path, potentially based off of known settings.</summary>
		/// <param name="path">The path to the local file of interest.</param>
		/// <param name="basePath">Implicit path used if the primary path is a relative path (usually the WorkingDirectory).</param>
		public virtual string ExpandFilePath(string path, string basePath = null)
		{
			if (String.IsNullOrWhiteSpace(path))
				return WorkingDirectory;

			path = ExpandEnvironmentVariables(path)?.Trim();

			// Relative paths resolve against basePath, which itself may be relative to
			// WorkingDirectory.
			if (!System.IO.Path.IsPathRooted(path))
			{
				if (String.IsNullOrWhiteSpace(basePath))
				{
					basePath = WorkingDirectory;
				}
				else
				{
					basePath = ExpandEnvironmentVariables(basePath)?.Trim();

					if (!String.IsNullOrWhiteSpace(basePath) && !System.IO.Path.IsPathRooted(basePath) && WorkingDirectory != null)
						basePath = System.IO.Path.Combine(WorkingDirectory, basePath);
				}

				if (!String.IsNullOrWhiteSpace(basePath))
					path = System.IO.Path.Combine(basePath, path);
			}

			return path;
		}

		/// <summary>Called to expand a web path, potentially based off of known settings.</summary>
		/// <param name="url">The url to the target resource of interest.</param>
		public virtual string ExpandWebPath(string url)
		{
			// An empty url returns the working directory, not the working site.
			if (String.IsNullOrWhiteSpace(url))
				return WorkingDirectory;

			url = ExpandEnvironmentVariables(url)?.Trim();

			// Only relative URLs are combined with WorkingSite; absolute ones pass through
			// unchanged.
			if (WorkingSite != null && Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out var link))
			{
				if (!link.IsAbsoluteUri || String.IsNullOrEmpty(link.Scheme))
					url = new Uri(WorkingSite, url).OriginalString;
			}

			return url;
		}

		/// <summary>Gets or sets the environment values.</summary>
		public object this[string key]
		{
			get { return Get(key); }
			set { Set(key, value); }
		}
		
		public void Add(string key, object value)
		{
			//Only allow modifications also happen when unlocked.
			if (IsLocked)
				throw LockRemovalManager.BuildLockedException();

			if (key == null)
				throw new ArgumentNullException("Must provide the key being modified.");

			_settings.Add(key.Trim(), value);
		}
		public void Set(string key, object value)
		{
			//Only allow modifications also happen when unlocked.
			if (IsLocked)
				throw LockRemovalManager.BuildLockedException();

			if (key == null)
				throw new ArgumentNullException("Must provide the key being modified.");
			
			key = key.Trim();

			if (_settings.ContainsKey(key))
				_settings[key] = value;
			else
				_settings.Add(key, value);
		}

		public bool ContainsKey(string key)
		{
			if (key == null)
				return false;

			// Parent calls get the untrimmed key and trim it themselves.
			return _settings.ContainsKey(key.Trim()) || (_parent != null && _parent.ContainsKey(key));
		}
		public object Get(string key)
		{
			if (TryGetValue(key, out var value))
				return value;

			return null;
		}
		public bool TryGetValue(string key, out object value)
		{
			if (key == null)
			{
				value = null;

				return false;
			}

			if (_settings.TryGetValue(key.Trim(), out value))
			{
				return true;
			}
			else
			{
				// A local entry shadows the parent's, even when the local value is null.
				return _parent != null && _parent.TryGetValue(key, out value);
			}
		}

		public bool Remove(string key)
		{
			//Only allow modifications also happen when unlocked.
			if (IsLocked)
				throw LockRemovalManager.BuildLockedException();

			if (key == null)
				return false;

			// Only removes local entries; a parent value with the same key becomes visible again.
			return _settings.Remove(key.Trim());
		}


		public void AppendSystemVariables()
		{
			var environment = System.Environment.GetEnvironmentVariables();

			foreach (DictionaryEntry entry in environment)
			{
				// Goes through Set, so existing keys are overwritten and the call throws when
				// locked.
				if (entry.Key is string key)
					Set(key, entry.Value);
			}
		}
		

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return _settings.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _settings.GetEnumerator();
		}
	}
}
