using Foundation.Caching;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Data
{
	/// <summary>Creates a cache based on a table of primary keys to URI references that together.</summary>
	/// <typeparam name="TKey">Type of the primary key in the table.</typeparam>
	public class UriLookupHelper<TKey>
		where TKey : struct
	{
		/// <summary>Initializes the cache lookups.</summary>
		/// <param name="settings">Settings for the primary cache values.</param>
		/// <param name="connection">Connection provider for accessing the backing values.</param>
		/// <param name="primary">Typically a stored procedure to query the host provides the key input and string URI return.</param>
		/// <param name="index">Typically a stored procedure to query the host provides the string URI input and key return.</param>
		/// <param name="length">The length of the string buffers to support in querying.</param>
		public UriLookupHelper(ICacheSettings settings, IConnectionProvider connection,
			string primary, string index, int length = 256)
		{
			Connection = connection;

			PrimaryLookup = primary;

			IndexLookup = index;

			UriLength = length;

			// The primary cache owns the index so entries loaded through either direction are
			// shared; the index must exist before AppendIndex is called.
			Primary = new Cache<TKey, string>(LookupPrimary, settings, null);

			// URI lookups ignore case, so differently cased URIs resolve to the same key.
			Index = new CacheUniqueIndex<string, TKey, string>(TryGetLookupUri, LookupIndex, StringComparer.OrdinalIgnoreCase);

			Primary.AppendIndex(Index);
		}

		/// <summary>Key to URI cache instance.</summary>
		public Cache<TKey, string> Primary { get; private set; }
		/// <summary>URI to key cache instance.</summary>
		public CacheUniqueIndex<string, TKey, string> Index { get; private set; }

		/// <summary>Backing connection provider for queries.</summary>
		public IConnectionProvider Connection { get; private set; }
		/// <summary>Stored procedure name to query to obtain the URI.</summary>
		public string PrimaryLookup { get; private set; }
		/// <summary>Stored procedure name to query to obtain the key.</summary>
		public string IndexLookup { get; private set; }
		/// <summary>Parameter length to be allocated for the URI string values.</summary>
		public int UriLength { get; private set; }

		/// <summary>Internal connection method.</summary>
		/// <param name="key">Identifies the entry.</param>
		/// <param name="current">The outgoing value for fault tolerance.</param>
		protected virtual async Task<TryCache<string>> LookupPrimary(TKey key, string current)
		{
			try
			{
				using (var exec = Connection.Execute(PrimaryLookup))
				{
					exec
						.Add("ID", key)
						.AddOutput("Uri", string.Empty)
						.SetParameterSize("Uri", UriLength);

					// The stored procedure returns the URI through the output parameter rather
					// than a result set.
					await exec.ExecuteNonQueryAsync();

					var uri = exec.Get<string>("Uri");

					// A null output means no row matched; it falls through to a failed result so
					// nothing is cached for the key.
					if (uri != null)
						return uri;
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and turned into a failed result, so a database fault never
				// escapes to the cache caller.
				Trace.TraceError(ex);
			}

			// A failed TryCache tells the cache the lookup missed rather than storing a null URI.
			return new TryCache<string>(false, null);
		}


		/// <summary>Internal connection method.</summary>
		/// <param name="uri">Identifies the entry.</param>
		/// <param name="current">The outgoing value for fault tolerance.</param>
		protected virtual async Task<TryCache<KeyValuePair<TKey, string>>> LookupIndex(string uri, KeyValuePair<TKey, string> current)
		{
			try
			{
				using (var exec = Connection.Execute(IndexLookup))
				{
					exec
						.AddAndTrim("Uri", uri, true)
						.AddOutput("ID", default(TKey));

					await exec.ExecuteNonQueryAsync();

					// Read as nullable so an unmatched URI gives null instead of the default key
					// value.
					var id = exec.Get<TKey?>("ID");

					if (id != null)
						return new KeyValuePair<TKey, string>(id.Value, uri);
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex);
			}

			return new TryCache<KeyValuePair<TKey, string>>(false, default);
		}

		/// <summary>Takes the string URI and checks to ensure that the value is not null.</summary>
		protected virtual bool TryGetLookupUri(string value, out string result)
		{
			result = value;

			// Only non-null URIs are indexed; null values are skipped by the index.
			return result != null;
		}
	}
}
