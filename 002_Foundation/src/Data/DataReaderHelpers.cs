using System;
using System.Collections.Generic;
using System.Data;

using Foundation.Reflection;
using Foundation.Reflection.Primitives;

using System.Threading.Tasks;

using System.Diagnostics.Contracts;
using System.Net;

namespace Foundation.Data {
	/// <summary>
	/// Every method here advances the reader it is given and leaves it wherever iteration stopped,
	/// so callers must not assume a fresh reader after a call.
	/// </summary>
	public static class DataReaderHelpers {
		/// <summary>
		/// Processes each result set within the data stream
		/// </summary>
		/// <param name="source">The data stream.</param>
		/// <param name="processing">Processing to perform on each item of the stream. The first delegate is result set 0, 
		/// second is result set 1, etc.  If the data stream has more result sets than delegates provided, the remaining
		/// results sets are skipped.</param>
		/// <remarks>Processing of each result set stops when IDataReader.Read returns false - this is the expected model 
		/// where the entire result set is processed.</remarks>
		/// <example>Each result row processed sequentially.
		/// <code><![CDATA[
		/// source.ForEach (
		/// 	item => DoSomething1(item),
		/// 	item => DoSomething2(item),
		/// 	item => DoSomething3(item));
		/// ]]></code></example>
		public static void ForEach(this IDataReader source, params ProcessDataItem[] processing) {
			// Delegates pair with result sets by position. A delegate is still called for the
			// current set even if that set has no rows, and the loop stops early once NextResult
			// reports no further set. Result sets beyond the last delegate are never read.
			foreach(var read in processing) {
				// for each record within a result set
				while (source.Read()) {
					// The delegate receives the reader positioned on the current row and should
					// not call Read or NextResult itself, or rows and sets would be skipped.
					read(source);
				}
				// go to next record
				if (!source.NextResult()) break;
			}
		}
		/// <summary>
		/// Processes each result set within the data stream
		/// </summary>
		/// <param name="source">The data stream.</param>
		/// <param name="processing">Processing to perform on each item of the stream. The first delegate is result set 0, 
		/// second is result set 1, etc.  If the data stream has more result sets than delegates provided, the remaining
		/// results sets are skipped.</param>
		/// <remarks>Processing of each result set stops when IDataReader.Read returns false - this is the expected model 
		/// where the entire result set is processed.</remarks>
		/// <example>Each result row processed sequentially.
		/// <code><![CDATA[
		/// source
		/// 	.ForEachAsync (
		/// 		item => DoSomethingAsync1(item),
		/// 		item => DoSomethingAsync2(item),
		/// 		item => DoSomethingAsync3(item)
		/// 	);
		/// ]]></code></example>
		public static async Task ForEachAsync(this IDataReader source, params ProcessDataItemAsync[] processing) {
			// This mirrors ForEach, and each row's task is awaited before the next Read, so rows
			// are processed strictly one at a time. Read and NextResult themselves stay
			// synchronous.
			for (int i = 0; i < processing.Length; i++) {
				var read = processing[i];
				// for each record within a result set
				while (source.Read())
					await read(source);
				// go to next record
				if (!source.NextResult()) break;
			}
		}
		/// <summary>
		/// Processes each result set within the data stream
		/// </summary>
		/// <param name="source">The data stream.</param>
		/// <param name="processing">Processing to perform on each item of the stream. The first delegate is result set 0, 
		/// second is result set 1, etc.  If the data stream has more result sets than delegates provided, the remaining
		/// results sets are skipped.</param>
		/// <remarks>Processing of each result set stops when IDataReader.Read returns false - this is the expected model 
		/// where the entire result set is processed.</remarks>
		/// <example>Each result row processed sequentially.
		/// <code><![CDATA[
		/// source.BreakableForEach (
		/// 	item => {
		/// 		DoSomething1(item);
		///			if (condition) return DataIterationStatement.Break;
		/// 		return DataIterationStatement.Continue;
		/// 	},
		/// 	item => DataIterationStatement.BreakResultSet
		/// );
		/// ]]></code></example>
		public static void BreakableForEach(this IDataReader source, params BreakableProcessDataItem[] processing) {
			// Delegates pair with result sets by position, as in ForEach. The returned flag
			// decides how far iteration continues.
			foreach (var read in processing) {
				// for each record within a result set
				while (source.Read()) {
					// The flag is checked after every row. Any value other than Break or
					// BreakResultSet carries on to the next row.
					var flag = read(source);
					// Break leaves the whole method immediately, with no NextResult call, so the
					// reader stays on the current result set.
					if (flag == DataIterationStatement.Break) return;
					// BreakResultSet abandons the rest of this set's rows, and NextResult then
					// moves to the next set, which goes to the next delegate.
					if (flag == DataIterationStatement.BreakResultSet) break;
				}
				// go to next record
				if (!source.NextResult()) break;
			}
		}
		/// <summary>
		/// Processes each result set within the data stream
		/// </summary>
		/// <param name="source">The data stream.</param>
		/// <param name="processing">Processing to perform on each item of the stream. The first delegate is result set 0, 
		/// second is result set 1, etc.  If the data stream has more result sets than delegates provided, the remaining
		/// results sets are skipped.</param>
		/// <remarks>Processing of each result set stops when IDataReader.Read returns false - this is the expected model 
		/// where the entire result set is processed.</remarks>
		/// <example>Each result row processed sequentially.
		/// <code><![CDATA[
		/// source
		/// 	.BreakableForEachAsync (
		/// 		async item => {
		/// 			await DoSomethingAsync1(item);
		///				if (condition) return DataIterationStatement.Break;
		/// 			return DataIterationStatement.Continue;
		/// 		},
		/// 		item => DataIterationStatement.BreakResultSet
		/// 	);
		/// ]]></code></example>
		public static async Task BreakableForEachAsync(this IDataReader source, params BreakableProcessDataItemAsync[] processing) {
			// This is the awaited counterpart of BreakableForEach, with the same Break and
			// BreakResultSet rules.
			for (int i = 0; i < processing.Length; i++) {
				var read = processing[i];
				// for each record within a result set
				while (source.Read()) {
					// The flag can only be checked once the task completes, so rows are never
					// processed concurrently.
					var flag = await read(source);
					if (flag == DataIterationStatement.Break) return;
					if (flag == DataIterationStatement.BreakResultSet) break;
				}
				// go to next record
				if (!source.NextResult()) break;
			}
		}





		/// <summary>
		/// Shortform for processing each result set within the data stream.  Each record is processed, result sets are ignored, and after 
		/// iteration neither IDataReader.Read or IDataReader.NextResult methods are called
		/// </summary>
		/// <param name="source">The data stream.</param>
		/// <param name="processing">Processing to perform on each item of the stream.</param>
		/// <remarks>Processing ends when IDataReader.Read and IDataReader.NextResult both return false - this is the expected 
		/// model where the entire dataset is processed.  This method **will** process all remaining records in all remaining 
		/// result sets.</remarks>
		/// <example>Each result row processed sequentially.
		/// <code><![CDATA[
		/// source
		/// 	.FragmentedForEach(item => DoSomething(item));
		/// ]]></code></example>
		public static void FragmentedForEach(this IDataReader source, ProcessDataItem processing) {
			// The do/while shape runs the row loop on the current set before the first NextResult,
			// so an empty first set is passed over and every later set still reaches the same
			// delegate.
			do {
				// for each record in result set
				while (source.Read())
					processing(source);
			} while (source.NextResult());

		}
		/// <summary>
		/// Shortform for processing each result set within the data stream.  Each record is processed, result sets are ignored, and after 
		/// iteration neither IDataReader.Read or IDataReader.NextResult methods are called
		/// </summary>
		/// <param name="source">The data stream.</param>
		/// <param name="processing">Processing to perform on each item of the stream.</param>
		/// <remarks>Processing ends when IDataReader.Read and IDataReader.NextResult both return false - this is the expected 
		/// model where the entire dataset is processed.  This method **will** process all remaining records in all remaining 
		/// result sets.</remarks>
		/// <example>Each result row processed sequentially.
		/// <code><![CDATA[
		/// source.FragmentedForEachFullAsync(item => DoSomethingAsync(item));
		/// ]]></code></example>
		public static async Task FragmentedForEachFullAsync(this IDataReader source, ProcessDataItemAsync processing) {
			// Same shape as FragmentedForEach, awaiting each row before the next Read.
			do {
				// for each record in result set
				while (source.Read())
					await processing(source);
			} while (source.NextResult());

		}
		/// <summary>
		/// Shortform for processing each result set within the data stream.  Each record is processed, result sets are ignored, and after 
		/// iteration neither IDataReader.Read or IDataReader.NextResult methods are called
		/// </summary>
		/// <param name="source">The data stream.</param>
		/// <param name="processing">Processing to perform on each item of the stream.</param>
		/// <remarks>Processing ends when IDataReader.Read and IDataReader.NextResult both return false - this is the expected 
		/// model where the entire dataset is processed.  This method **will** process all remaining records in all remaining 
		/// result sets.</remarks>
		/// <example>Each result row processed sequentially.
		/// <code><![CDATA[
		/// source
		/// 	.BreakableFragmentedForEach(item => {
		/// 		DoSomething(item);
		///			if (condition) return DataIterationStatement.Break;
		/// 		return DataIterationStatement.Continue;
		/// 	});
		/// ]]></code></example>
		public static void BreakableFragmentedForEach(this IDataReader source, BreakableProcessDataItem processing) {
			// One delegate serves every result set. Only Break or running out of sets ends the
			// loop.
			while (true) {
				// for each record in result set
				while (source.Read()) {
					// BreakResultSet skips the rest of the current set only, and processing
					// resumes on the next set with the same delegate.
					var flag = processing(source);
					if (flag == DataIterationStatement.Break) return;
					if (flag == DataIterationStatement.BreakResultSet) break;
				}
				// go to next record
				if (!source.NextResult()) break;
			}
		}
		/// <summary>
		/// Shortform for processing each result set within the data stream.  Each record is processed, result sets are ignored, and after 
		/// iteration neither IDataReader.Read or IDataReader.NextResult methods are called
		/// </summary>
		/// <param name="source">The data stream.</param>
		/// <param name="processing">Processing to perform on each item of the stream.</param>
		/// <remarks>Processing ends when IDataReader.Read and IDataReader.NextResult both return false - this is the expected 
		/// model where the entire dataset is processed.  This method **will** process all remaining records in all remaining 
		/// result sets.</remarks>
		/// <example>Each result row processed sequentially.
		/// <code><![CDATA[
		/// source
		/// 	.BreakableFragmentedForEachFullAsync(async item => {
		/// 		await DoSomethingAsync(item);
		///			if (condition) return DataIterationStatement.Break;
		/// 		return DataIterationStatement.Continue;
		/// 	});
		/// ]]></code></example>
		public static async Task BreakableFragmentedForEachFullAsync(this IDataReader source, BreakableProcessDataItemAsync processing) {
			// Awaited counterpart of BreakableFragmentedForEach, with the same flag handling.
			while (true) {
				// for each record in result set
				while (source.Read()) {
					var flag = await processing(source);
					if (flag == DataIterationStatement.Break) return;
					if (flag == DataIterationStatement.BreakResultSet) break;
				}
				// go to next record
				if (!source.NextResult()) break;
			}
		}

		/// <summary>
		/// Builds one root object from the first row of result set 0, then fills it from later
		/// sets, one child delegate per set. Any further rows in set 0 are not read.
		/// </summary>
		public static T Create<T>(this IDataReader source, CreateDataItem<T> populate, params CreateChildDataItem<T>[] children) {
			// With no row, or a null result from populate, the children are never touched. A
			// reference T then comes back as null and the later result sets stay unread.
			T detail = default(T);
			if (source.Read())
				detail = populate(source);
			// For a value type T this test always passes, so children run even when set 0 was
			// empty, against default(T).
			if (detail != null) {
				// skipInitial is true because the root row owns set 0, so children[0] starts at
				// set 1.
				PopulateChildren(source, detail, true, children);
			}
			return detail;
		}

		/// <summary>
		/// Same rules as Create, with an awaited root and awaited children.
		/// </summary>
		public static async Task<T> CreateAsync<T>(this IDataReader source, CreateDataItemAsync<T> populate, params CreateChildDataItemAsync<T>[] children) {
			T detail = default(T);
			if (source.Read())
				detail = await populate(source);
			if (detail != null) {
				await PopulateChildrenAsync(source, detail, true, children);
			}
			return detail;
		}

		/// <summary>
		/// The root row is read synchronously and the children are awaited. Otherwise this matches
		/// Create.
		/// </summary>
		public static async Task<T> CreateWithAsyncChildren<T>(this IDataReader source, CreateDataItem<T> populate, params CreateChildDataItemAsync<T>[] children) {
			T detail = default(T);
			if (source.Read())
				detail = populate(source);
			if (detail != null) {
				await PopulateChildrenAsync(source, detail, true, children);
			}
			return detail;
		}

		/// <summary>
		/// The root row is awaited and the children run synchronously. Otherwise this matches
		/// Create.
		/// </summary>
		public static async Task<T> CreateWithAsyncRoot<T>(this IDataReader source, CreateDataItemAsync<T> populate, params CreateChildDataItem<T>[] children) {
			T detail = default(T);
			if (source.Read())
				detail = await populate(source);
			if (detail != null) {
				PopulateChildren(source, detail, true, children);
			}
			return detail;
		}



		/// <summary>
		/// Unlike Create, the children are filled even when set 0 has no row, because the
		/// destination is supplied by the caller and is never null-checked.
		/// </summary>
		public static void Load<T>(this IDataReader source, T destination, PopulateDataItem<T> populate, params CreateChildDataItem<T>[] children) {
			if (source.Read())
				populate(destination, source);
			PopulateChildren(source, destination, true, children);
		}

		/// <summary>
		/// Same rules as Load, with an awaited root and awaited children.
		/// </summary>
		public static async Task LoadAsync<T>(this IDataReader source, T destination,
			PopulateDataItemAsync<T> populate, params CreateChildDataItemAsync<T>[] children) {
			if (source.Read())
				await populate(destination, source);
			await PopulateChildrenAsync(source, destination, true, children);
		}

		/// <summary>
		/// The root is populated synchronously and the children are awaited, with the same ordering
		/// as Load.
		/// </summary>
		public static async Task LoadWithAsyncChildren<T>(this IDataReader source, T destination,
			PopulateDataItem<T> populate, params CreateChildDataItemAsync<T>[] children) {
			if (source.Read())
				populate(destination, source);
			await PopulateChildrenAsync(source, destination, true, children);
		}

		/// <summary>
		/// The root is awaited and the children are synchronous, with the same ordering as Load.
		/// </summary>
		public static async Task LoadWithAsyncRoot<T>(this IDataReader source, T destination,
			PopulateDataItemAsync<T> populate, params CreateChildDataItem<T>[] children) {
			if (source.Read())
				await populate(destination, source);
			PopulateChildren(source, destination, true, children);
		}



		/// <summary>
		/// Public form for a reader already on the first child set: children[0] consumes the
		/// current set before any NextResult.
		/// </summary>
		public static void PopulateChildren<T>(this IDataReader source, T destination, CreateChildDataItem<T>[] children) {
			PopulateChildren(source, destination, false, children);
		}

		/// <summary>
		/// Asynchronous public form, also starting on the current set.
		/// </summary>
		public static async Task PopulateChildrenAsync<T>(this IDataReader source, T destination, CreateChildDataItemAsync<T>[] children) {
			await PopulateChildrenAsync(source, destination, false, children);
		}

		/// <summary>
		/// With skipInitial true, every child begins with NextResult, because the current set
		/// belongs to the root. With it false, children[0] reads the current set first. That path
		/// indexes children[0] directly, so an empty array would throw there.
		/// </summary>
		internal static void PopulateChildren<T>(this IDataReader source, T destination, bool skipInitial, CreateChildDataItem<T>[] children) {
			// populate child record sets
			if (!skipInitial)
				while (source.Read())
					children[0](destination, source);

			// populate remaining children records
			for (var i = skipInitial ? 0 : 1; i < children.Length; i++) {
				// load until there are no more child result sets
				if (!source.NextResult()) break;
				// When there are fewer sets than children, the loop stops at the first failed
				// NextResult and the remaining children are never called.
				while (source.Read())
					children[i](destination, source);
			}
		}

		/// <summary>
		/// Same set-to-child pairing as PopulateChildren, with each row awaited before the next
		/// Read.
		/// </summary>
		internal static async Task PopulateChildrenAsync<T>(this IDataReader source, T destination, bool skipInitial, CreateChildDataItemAsync<T>[] children) {
			// populate child record sets
			if (!skipInitial)
				while (source.Read())
					await children[0](destination, source);

			// populate remaining children records
			var start = skipInitial ? 0 : 1;
			// Starting at 0 after skipping the current set means children[0] reads set 1 when a
			// root row owned set 0.
			for (var i = start; i < children.Length; i++) {
				// load until there are no more child result sets
				if (!source.NextResult()) break;
				// A result set with no rows still uses up its child delegate.
				while (source.Read())
					await children[i](destination, source);
			}
		}


		
		/// <summary>
		/// A single child delegate fills the parent from every remaining result set, starting with
		/// the current one, until NextResult returns false.
		/// </summary>
		public static void PopulateFragmentedSet<T>(this IDataReader source, T parent, CreateChildDataItem<T> child) {
			do {
				// for each record in result set
				while (source.Read())
					child(parent, source);
			} while (source.NextResult());

		}

		/// <summary>
		/// Awaited form of PopulateFragmentedSet, one row at a time.
		/// </summary>
		public static async Task PopulateFragmentedSetAsync<T>(this IDataReader source, T parent, CreateChildDataItemAsync<T> child) {
			do {
				// for each record in result set
				while (source.Read())
					await child(parent, source);
			} while (source.NextResult());
		}


		// IList PopulateList

		/// <summary>
		/// Syncronously populates a list
		/// </summary>
		/// <typeparam name="T">The type of the item.</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="populate">The populate.</param>
		/// <returns>List&lt;T&gt;.</returns>
		/// <remarks>Each result set is processed by its own delegate.  If there are more result sets than delegates all remaining
		/// result sets are ignored.  Likewise, if there are more delegates than result sets, execution ends when all result sets are
		/// processed.</remarks>
		public static List<T> PopulateList<T>(this IDataReader source, params CreateDataItem<T>[] populate) {
			// A new list is always returned, and it is empty if there are no rows.
			var items = new List<T>();
			PopulateList(source, items, populate);
			return items;
		}


		/// <summary>
		/// Asynchronous populates a list
		/// </summary>
		/// <typeparam name="T">The type of the item.</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="populate">The populate.</param>
		/// <returns>List&lt;T&gt;.</returns>
		/// <remarks>Each result set is processed by its own delegate.  If there are more result sets than delegates all remaining
		/// result sets are ignored.  Likewise, if there are more delegates than result sets, execution ends when all result sets are
		/// processed.</remarks>
		public static async Task<List<T>> PopulateListAsync<T>(this IDataReader source, params CreateDataItemAsync<T>[] populate) {
			// A new list is always returned, and it is empty if there are no rows.
			var items = new List<T>();
			await PopulateListAsync(source, items, populate);
			return items;
		}

		// populate ICollection<T>, with callbacks
		/// <summary>
		/// Populates a collection
		/// </summary>
		/// <typeparam name="T">The type of the item.</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="populate">The populate.</param>
		/// <remarks>Each result set is processed by its own delegate.  If there are more result sets than delegates all remaining
		/// result sets are ignored.  Likewise, if there are more delegates than result sets, execution ends when all result sets are
		/// processed.</remarks>
		public static void PopulateList<T>(this IDataReader source, ICollection<T> destination, params CreateDataItem<T>[] populate) {
			// Items are added in result-set order and then row order, each set built by its own
			// delegate. Duplicates and null values are added as returned.
			foreach (var read in populate) {
				// for each record within a result set
				while (source.Read()) {
					// The reader is left positioned on this row only while the delegate runs.
					var value = read(source);
					destination.Add(value);
				}
				// go to next record
				if (!source.NextResult()) break;
			}

		}

		/// <summary>
		/// Asynchronous population
		/// </summary>
		/// <typeparam name="T">The type of the item.</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="populate">The populate.</param>
		/// <remarks>Each result set is processed by its own delegate.  If there are more result sets than delegates all remaining
		/// result sets are ignored.  Likewise, if there are more delegates than result sets, execution ends when all result sets are
		/// processed.</remarks>
		public static async Task PopulateListAsync<T>(this IDataReader source, ICollection<T> destination, params CreateDataItemAsync<T>[] populate) {

			// Awaited counterpart of PopulateList, which keeps the same order because each row is
			// awaited before it is added.
			for (int i = 0; i < populate.Length; i++) {
				var read = populate[i];
				// for each record within a result set
				while (source.Read()) {
					var value = await read(source);
					destination.Add(value);
				}
				// go to next record
				if (!source.NextResult()) break;
			}
		}

		/// <summary>
		/// Reads only the current result set and never calls NextResult.
		/// </summary>
		public static Dictionary<TKey, TValue> PopulateDictionary<TKey, TValue>(this IDataReader source, PopulateDictionaryItem<TKey, TValue> populate) {
			var dictionary = new Dictionary<TKey, TValue>();
			PopulateDictionary(source, dictionary, populate);
			return dictionary;
		}

		/// <summary>
		/// Reads only the current result set and never calls NextResult.
		/// </summary>
		public static async Task<Dictionary<TKey, TValue>> PopulateDictionaryAsync<TKey, TValue>(this IDataReader source, PopulateDictionaryAsync<TKey, TValue> populate) {
			var dictionary = new Dictionary<TKey, TValue>();
			await PopulateDictionaryAsync(source, dictionary, populate);
			return dictionary;
		}

		/// <summary>
		/// Rows come only from the current result set. Dictionary.Add throws on a duplicate key, so
		/// one repeated key aborts the load partway, with earlier rows already added.
		/// </summary>
		public static void PopulateDictionary<TKey, TValue>(this IDataReader source, IDictionary<TKey, TValue> destination, PopulateDictionaryItem<TKey, TValue> populate) {
			while (source.Read()) {
				var item = populate(source);
				destination.Add(item.Key, item.Value);
			}
		}

		/// <summary>
		/// Same duplicate-key rule as PopulateDictionary, with each row awaited first.
		/// </summary>
		public static async Task PopulateDictionaryAsync<TKey, TValue>(this IDataReader source, IDictionary<TKey, TValue> destination, PopulateDictionaryAsync<TKey, TValue> populate) {
			while (source.Read()) {
				var item = await populate(source);
				destination.Add(item.Key, item.Value);
			}
		}

		/// <summary>
		/// This compares names case-insensitively, so a column named "Id" matches "ID". GetOrdinal
		/// is not used here because it throws on a missing name.
		/// </summary>
		public static Boolean HasColumn(this IDataReader reader, String columnName) {
			for (int i = 0; i < reader.FieldCount; i++) {
				// The first match ends the scan. It runs in linear time per call, so calling it
				// for every row repeats the scan each time.
				if (string.Equals(columnName, reader.GetName(i), StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Gets the specified column from the result of a query.
		/// </summary>
		/// <typeparam name="T">The type</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <returns>T.</returns>
		public static T Get<T>(this IDataReader source, String columnName) {
			// Contract.Assume is only an analysis hint and does not validate at run time.
			// GetOrdinal throws for an unknown column.
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			var ordinal = source.GetOrdinal(columnName);
			return Get<T>(source, ordinal);
		}
		public static T Get<T>(this IDataReader source, String columnName, T defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			var ordinal = source.GetOrdinal(columnName);
			return Get<T>(source, ordinal, defaultValue);
		}
		/// <summary>
		/// Gets the specified column from the result of a query.
		/// </summary>
		/// <typeparam name="T">The type</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="ordinal">The index of the column to retrieve</param>
		/// <returns>T.</returns>
		public static T Get<T>(this IDataReader source, int ordinal) {
			Contract.Assume(ordinal >= 0);
			return Get<T>(source, ordinal, default(T));
		}
		/// <summary>
		/// DBNull and null both map to defaultValue. A value already of type T is returned
		/// unchanged, and anything else goes through DynamicCast.OpenCast, for example an int
		/// column read as long.
		/// </summary>
		public static T Get<T>(this IDataReader source, int ordinal, T defaultValue) {
			Contract.Assume(ordinal >= 0);
			var item = source.GetValue(ordinal);
			if (item == DBNull.Value || item == null) return defaultValue;
			if (item is T) return (T)item;
			return (T)DynamicCast.OpenCast(item, typeof(T));
		}

		/// <summary>
		/// A missing column and a null value both give default(T).
		/// </summary>
		public static T GetIfExists<T>(this IDataReader source, string columnName) {
			return source.GetIfExists(columnName, default(T));
		}

		/// <summary>
		/// This checks HasColumn first so that a missing column returns the default instead of the
		/// exception GetOrdinal would throw.
		/// </summary>
		public static T GetIfExists<T>(this IDataReader source, string columnName, T defaultValue) {
			if (!source.HasColumn(columnName)) return defaultValue;
			return source.Get<T>(columnName, defaultValue);
		}

		public static T GetExplicit<T>(this IDataReader source, String columnName) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			var ordinal = source.GetOrdinal(columnName);
			return GetExplicit<T>(source, ordinal);
		}
		public static T GetExplicit<T>(this IDataReader source, String columnName, T defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			var ordinal = source.GetOrdinal(columnName);
			return GetExplicit<T>(source, ordinal, defaultValue);
		}
		/// <summary>
		/// Gets the specified column from the result of a query.
		/// </summary>
		/// <typeparam name="T">The type</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="ordinal">The index of the column to retrieve</param>
		/// <returns>T.</returns>
		public static T GetExplicit<T>(this IDataReader source, int ordinal) {
			Contract.Assume(ordinal >= 0);
			return GetExplicit<T>(source, ordinal, default(T));
		}
		/// <summary>
		/// There is no conversion step, only an unboxing or reference cast, so an int column read
		/// as long throws InvalidCastException where Get would convert it.
		/// </summary>
		public static T GetExplicit<T>(this IDataReader source, int ordinal, T defaultValue) {
			Contract.Assume(ordinal >= 0);
			var item = source.GetValue(ordinal);
			if (item == DBNull.Value || item == null) return defaultValue;
			return (T)item;
		}

		/// <summary>
		/// Null and DBNull stay null instead of throwing, because of the ?. operator.
		/// </summary>
		public static string Trimmed(this IDataReader source, int ordinal) {
			return source.Get<string>(ordinal)?.Trim();
		}
		public static string Trimmed(this IDataReader source, string columnName) {
			return source.Get<string>(columnName)?.Trim();
		}

		public static T Parse<T>(this IDataReader source, String columnName) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			var ordinal = source.GetOrdinal(columnName);
			return Parse<T>(source, ordinal);
		}
		public static T Parse<T>(this IDataReader source, String columnName, T defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			var ordinal = source.GetOrdinal(columnName);
			return Parse<T>(source, ordinal, defaultValue);
		}
		/// <summary>
		/// Gets the specified column from the result of a query.
		/// </summary>
		/// <typeparam name="T">The type</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="ordinal">The index of the column to retrieve</param>
		/// <returns>T.</returns>
		public static T Parse<T>(this IDataReader source, int ordinal) {
			Contract.Assume(ordinal >= 0);
			return Parse<T>(source, ordinal, default(T));
		}
		/// <summary>
		/// The value is converted to text and parsed with DynamicCast.Parse, for example the string
		/// "42" into an int. Null and DBNull return defaultValue without parsing.
		/// </summary>
		public static T Parse<T>(this IDataReader source, int ordinal, T defaultValue) {

			Contract.Assume(ordinal >= 0);
			var item = source.GetValue(ordinal);
			if (item == DBNull.Value || item == null) return defaultValue;
			return (T)DynamicCast.Parse(typeof(T), item.ToString());
		}

		/// <summary>
		/// SpecifyKind only relabels the Kind and never shifts the clock time, so 10:00 stays
		/// 10:00. A null column gives DateTime.MinValue.
		/// </summary>
		public static DateTime GetDate(this IDataReader source, String columnName, DateTimeKind kind) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			if (source[columnName] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[columnName], kind);
			return DateTime.MinValue;
		}

		public static DateTime GetDate(this IDataReader source, int ordinal, DateTimeKind kind) {
			Contract.Assume(ordinal >= 0);
			if (source[ordinal] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[ordinal], kind);
			return DateTime.MinValue;
		}

		/// <summary>
		/// The caller's defaultValue is returned exactly as passed, keeping its own Kind.
		/// </summary>
		public static DateTime GetDate(this IDataReader source, String columnName, DateTimeKind kind, DateTime defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			if (source[columnName] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[columnName], kind);
			return defaultValue;
		}

		public static DateTime GetDate(this IDataReader source, int ordinal, DateTimeKind kind, DateTime defaultValue) {
			Contract.Assume(ordinal >= 0);
			if (source[ordinal] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[ordinal], kind);
			return defaultValue;
		}

		/// <summary>
		/// The stored value is labelled Local and nothing is converted. A null column returns
		/// defaultValue unchanged.
		/// </summary>
		public static DateTime GetLocalDate(this IDataReader source, String columnName, DateTime defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			if (source[columnName] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[columnName], DateTimeKind.Local);
			return defaultValue;
		}

		public static DateTime GetLocalDate(this IDataReader source, int ordinal, DateTime defaultValue) {
			Contract.Assume(ordinal >= 0);
			if (source[ordinal] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[ordinal], DateTimeKind.Local);
			return defaultValue;
		}

		/// <summary>
		/// The stored value is labelled Utc and nothing is converted. A null column returns
		/// defaultValue unchanged.
		/// </summary>
		public static DateTime GetUtcDate(this IDataReader source, String columnName, DateTime defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			if (source[columnName] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[columnName], DateTimeKind.Utc);
			return defaultValue;
		}

		public static DateTime GetUtcDate(this IDataReader source, int ordinal, DateTime defaultValue) {
			Contract.Assume(ordinal >= 0);
			if (source[ordinal] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[ordinal], DateTimeKind.Utc);
			return defaultValue;
		}

		/// <summary>
		/// Unlike the other date readers, the default is also relabelled as Unspecified, so every
		/// result has the same Kind.
		/// </summary>
		public static DateTime GetUnspecifiedDate(this IDataReader source, String columnName, DateTime defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			if (source[columnName] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[columnName], DateTimeKind.Unspecified);
			return DateTime.SpecifyKind(defaultValue, DateTimeKind.Unspecified);
		}

		public static DateTime GetUnspecifiedDate(this IDataReader source, int ordinal, DateTime defaultValue) {
			Contract.Assume(ordinal >= 0);
			if (source[ordinal] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[ordinal], DateTimeKind.Unspecified);
			return DateTime.SpecifyKind(defaultValue, DateTimeKind.Unspecified);
		}

		/// <summary>
		/// A null column gives defaultValue, which is null unless the caller supplies one. A
		/// non-DateTime value throws on the cast.
		/// </summary>
		public static DateTime? GetDateNullable(this IDataReader source, String columnName, DateTimeKind kind, DateTime? defaultValue = null) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			if (source[columnName] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[columnName], kind);
			return defaultValue;
		}

		public static DateTime? GetDateNullable(this IDataReader source, int ordinal, DateTimeKind kind, DateTime? defaultValue = null) {
			Contract.Assume(ordinal >= 0);
			if (source[ordinal] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[ordinal], kind);
			return defaultValue;
		}

		/// <summary>
		/// This nullable overload is chosen over the non-nullable one only when the default
		/// argument is a DateTime?.
		/// </summary>
		public static DateTime? GetLocalDate(this IDataReader source, String columnName, DateTime? defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			if (source[columnName] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[columnName], DateTimeKind.Local);
			return defaultValue;
		}

		public static DateTime? GetLocalDate(this IDataReader source, int ordinal, DateTime? defaultValue) {
			Contract.Assume(ordinal >= 0);
			if (source[ordinal] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[ordinal], DateTimeKind.Local);
			return defaultValue;
		}

		public static DateTime? GetUtcDate(this IDataReader source, String columnName, DateTime? defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			if (source[columnName] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[columnName], DateTimeKind.Utc);
			return defaultValue;
		}

		public static DateTime? GetUtcDate(this IDataReader source, int ordinal, DateTime? defaultValue) {
			Contract.Assume(ordinal >= 0);
			if (source[ordinal] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[ordinal], DateTimeKind.Utc);
			return defaultValue;
		}

		/// <summary>
		/// Here the default is returned as given and is not relabelled, unlike the non-nullable
		/// GetUnspecifiedDate.
		/// </summary>
		public static DateTime? GetUnspecifiedDate(this IDataReader source, String columnName, DateTime? defaultValue) {
			Contract.Assume(!string.IsNullOrWhiteSpace(columnName));
			if (source[columnName] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[columnName], DateTimeKind.Unspecified);
			return defaultValue;
		}

		public static DateTime? GetUnspecifiedDate(this IDataReader source, int ordinal, DateTime? defaultValue) {
			Contract.Assume(ordinal >= 0);
			if (source[ordinal] != DBNull.Value)
				return DateTime.SpecifyKind((DateTime)source[ordinal], DateTimeKind.Unspecified);
			return defaultValue;
		}

		/// <summary>
		/// The column is expected to hold raw address bytes: 4 for IPv4, 16 for IPv6.
		/// </summary>
		public static IPAddress GetIPAddress(this IDataReader source, string columnName, IPAddress defaultValue = null, bool padTruncatedAddresses = true) {
			if (source[columnName] == DBNull.Value)
				return defaultValue;

			// A non-binary column throws InvalidCastException here.
			var address = (byte[])source[columnName];
			// Exact lengths, or padding turned off, go straight to IPAddress, which rejects any
			// length other than 4 or 16.
			if (address.Length == 4 || address.Length == 16 || !padTruncatedAddresses)
				return new IPAddress(address);

			// pad
			var actual = new byte[address.Length < 4 ? 4 : 16];
			// Short values are padded with trailing zero bytes: 3 bytes become 4, and 6 bytes
			// become 16 with ten zeros at the end.
			Buffer.BlockCopy(address, 0, actual, 0, address.Length);
			return new IPAddress(actual);
		}

		/// <summary>
		/// Reads through Get&lt;decimal?&gt;, so a null column stays null. The decimal-place bounds
		/// go to DecimalPrimitive.Truncate, and 28 is the largest scale a decimal can carry.
		/// </summary>
		public static decimal? TruncateDecimal(this IDataReader source, int ordinal, int minDecimals = 0, int maxDecimals = 28) {
			return DecimalPrimitive.Truncate(source.Get<decimal?>(ordinal), minDecimals, maxDecimals);
		}

		public static decimal? TruncateDecimal(this IDataReader source, string columnName, int minDecimals = 0, int maxDecimals = 28) {
			return DecimalPrimitive.Truncate(source.Get<decimal?>(columnName), minDecimals, maxDecimals);
		}

		/// <summary>
		/// Same as TruncateDecimal, except the minimum defaults to 2 decimal places.
		/// </summary>
		public static decimal? GetCurrency(this IDataReader source, int ordinal, int minDecimals = 2, int maxDecimals = 28) {
			return source.TruncateDecimal(ordinal, minDecimals, maxDecimals);
		}

		public static decimal? GetCurrency(this IDataReader source, string columnName, int minDecimals = 2, int maxDecimals = 28) {
			return source.TruncateDecimal(columnName, minDecimals, maxDecimals);
		}
	}
}
