/*
 * Runs one database command, by default a stored procedure, through a connection and command that
 * the provider creates. Callers add parameters fluently, run the command with one of the Execute
 * methods, read output parameters back with Get, and then dispose the Query. Every execute path
 * opens the connection only if it is closed or broken, binds the command to it, and times the
 * database call with a Stopwatch. It then reports the elapsed time and any exception to a static
 * profiler collection that all instances share. The reader-callback variants own the reader and
 * report two times: the time until the reader arrived and the total time; the data-shaping methods
 * reach DataReaderHelpers through them. Dispose releases the command and closes the connection
 * unless the provider marks connections as shared.
 */
using Foundation.Data.Profiling;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Data
{
	public class Query : IDisposable
	{
		#region Fields

		/// <summary>
		/// Static, so every Query in the process sees the same instance; assigning through
		/// Connections replaces it for all callers at once.
		/// </summary>
		private static IConnectionManager _connections = new ConnectionManager();
		/// <summary>
		/// Set at the start of Dispose(bool), so a second Dispose call does nothing.
		/// </summary>
		private bool _disposed = false;
		/// <summary>
		/// Shared by every Query; OnExecuted and OnStreamed walk it after each execution. There is
		/// no setter, so profilers are added or removed through the collection itself.
		/// </summary>
		private static QueryProfilerCollection _profilers = QueryProfilerCollection.CreateDefaultProfile();

		#endregion Fields

		#region Static Properties

		public static IConnectionManager Connections
		{
			get { return _connections; }
			set { _connections = value; }
		}

		public static QueryProfilerCollection Profilers
		{
			get { return _profilers; }
		}

		#endregion Static Properties

		#region Constructors

		/// <summary>
		/// The provider creates both objects, but the command is only bound to the connection in
		/// SetConnection at execution time. CommandType starts as StoredProcedure, so raw SQL text
		/// needs CommandType set to Text before any Execute call.
		/// </summary>
		public Query(string command, IConnectionProvider settings)
		{
			this.Provider = settings;
			this.Connection = Provider.CreateConnection();
			this.Command = Provider.CreateCommand();
			this.Command.CommandText = command;
			this.Command.CommandType = CommandType.StoredProcedure;
		}

		public Query(string command, string connectionString, DbProviderFactory provider)
			: this(command, new ConnectionSettings(connectionString, provider))
		{
		}

		/// <summary>
		/// Wraps the caller's connection in ExistingConnectionSettings; whether Dispose later
		/// closes that connection depends on the provider's UsesSharedConnections value.
		/// </summary>
		public Query(string command, DbConnection connection, DbProviderFactory provider)
		{
			this.Provider = new ExistingConnectionSettings(connection, provider, true);
			this.Connection = Provider.CreateConnection();
			this.Command = Provider.CreateCommand();
			this.Command.CommandText = command;
			this.Command.CommandType = CommandType.StoredProcedure;
		}

		#endregion Constructors

		#region Properties

		public IConnectionProvider Provider { get; private set; }
		public DbConnection Connection { get; private set; }
		public DbCommand Command { get; private set; }
		/// <summary>
		/// These wrappers pass straight through to Command, so a change made after construction
		/// applies to the next Execute call.
		/// </summary>
		public string CommandText { get { return Command.CommandText; } set { Command.CommandText = value; } }
		public int CommandTimeout { get { return Command.CommandTimeout; } set { Command.CommandTimeout = value; } }
		public DbParameterCollection Parameters { get { return Command.Parameters; } }
		public CommandType CommandType { get { return Command.CommandType; } set { Command.CommandType = value; } }
		/// <summary>
		/// Only held here; profilers receive the whole Query as sender and can read it from there.
		/// </summary>
		public string ProfilerCategory { get; set; }

		#endregion Properties

		#region Instance Methods

		#region Inputs

		/// <summary>
		/// Adds the parameter unchanged: no name formatting and no null-to-DBNull mapping. It
		/// returns void, so unlike the other Add overloads it cannot be chained.
		/// </summary>
		public void Add(IDataParameter parameter)
		{
			Command.Parameters.Add(parameter);
		}

		/// <summary>
		/// Builds a provider-specific parameter and returns this, so calls chain, e.g.
		/// query.Add("a", 1).Add("b", null).
		/// </summary>
		public Query Add(string name, object value, DbType? type = null, int? size = null, byte? precision = null, byte? scale = null, ParameterDirection direction = ParameterDirection.Input)
		{
			IDataParameter parameter = Provider.CreateParameter();
			// A blank or whitespace name leaves whatever name the provider gave the parameter; any
			// other name goes through FormatParameterName, so callers pass names without the
			// provider prefix.
			if (!string.IsNullOrWhiteSpace(name))
				parameter.ParameterName = Provider.FormatParameterName(name);
			parameter.Direction = direction;
			if (type != null)
				parameter.DbType = type.Value;
			if (size != null || precision != null || scale != null)
			{
				// Size, precision and scale exist only on IDbDataParameter; when the created
				// parameter lacks that interface, these three arguments are silently ignored.
				if ((parameter is IDbDataParameter dbParameter))
				{
					if (size != null)
						dbParameter.Size = size.Value;
					if (precision != null)
						dbParameter.Precision = precision.Value;
					if (scale != null)
						dbParameter.Scale = scale.Value;
				}
			}
			// A null value becomes DBNull.Value on IDbDataParameter parameters, which providers
			// send as SQL NULL. Example: Add("note", null) gives a parameter whose Value is
			// DBNull.Value, not null.
			if (value != null)
				parameter.Value = value;
			else if (parameter is IDbDataParameter)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = null;

			Command.Parameters.Add(parameter);
			return this;
		}

		/// <summary>
		/// Fixes DbType.Binary; a null array still goes through Add's null handling and ends up as
		/// DBNull.
		/// </summary>
		public Query AddBinary(string name, byte[] value, int? size = null, ParameterDirection direction = ParameterDirection.Input)
		{
			return Add(name, value, DbType.Binary, size: size, direction: direction);
		}

		public Query AddAndTrim(string name, string value, bool nullOnEmpty = true)
		{
			// Trimming runs for any non-null input. With nullOnEmpty, both "   " and "" become
			// null.
			if (value != null)
			{
				value = value.Trim();
				if (nullOnEmpty && value.Length == 0)
					value = null;
			}
			// No DbType is passed, so the provider infers the type from the string. A null string,
			// which nullOnEmpty can produce, becomes DBNull in Add.
			return Add(name, value);
		}

		public Query AddDistributed(string name, decimal? value, ParameterDirection direction = ParameterDirection.Input)
		{
			// Precision 28 and scale 0 describe a whole number of up to 28 digits; a null value
			// becomes DBNull through Add.
			return Add(name, value, DbType.Decimal, precision: 28, scale: 0, direction: direction);
		}

		public Query AddDistributed(string name, DistributedIdentifier value, ParameterDirection direction = ParameterDirection.Input)
		{
			// The null-conditional call turns a null identifier into a null decimal, so it reaches
			// the database as NULL rather than throwing.
			return Add(name, value?.ToDecimal(), DbType.Decimal, precision: 28, scale: 0, direction: direction);
		}

		public Query AddOpen(string name, OpenIdentifier value, ParameterDirection direction = ParameterDirection.Input, int? size = null)
		{
			// A null identifier gives a null array, which AddBinary sends as NULL.
			return AddBinary(name, value?.ToByteArray(), size: size, direction: direction);
		}

		public Query AddIP(string name, IPAddress value, ParameterDirection direction = ParameterDirection.Input, int? size = null)
		{
			// GetAddressBytes returns 4 bytes for an IPv4 address and 16 for IPv6; size caps the
			// parameter length only when given.
			return AddBinary(name, value?.GetAddressBytes(), size: size, direction: direction);
		}

		public Query AddOptional<T>(string name, Optional<T> value, T defaultValue, DbType? type = null, int? size = null, byte? precision = null, byte? scale = null, ParameterDirection direction = ParameterDirection.Input)
		{
			// The result of GetValueOrDefault(defaultValue) is added like any direct value, so a
			// null result still becomes DBNull.
			T target = value.GetValueOrDefault(defaultValue);
			return Add(name, target, type, size, precision, scale, direction);
		}

		public Query AddOptionalBinary(string name, Optional<byte[]> value, byte[] defaultValue, ParameterDirection direction = ParameterDirection.Input, int? size = null)
		{
			byte[] target = value.GetValueOrDefault(defaultValue);
			return AddBinary(name, target, size: size, direction: direction);
		}

		public Query AddOptionalAndTrim(string name, Optional<string> value, string defaultValue, bool nullOnEmpty = true)
		{
			string target = value.GetValueOrDefault(defaultValue);
			// The chosen value, defaultValue included, is trimmed and may become null under
			// nullOnEmpty.
			return AddAndTrim(name, target, nullOnEmpty: nullOnEmpty);
		}

		public Query AddOptionalDistributed(string name, Optional<decimal> value, decimal defaultValue, ParameterDirection direction = ParameterDirection.Input)
		{
			decimal target = value.GetValueOrDefault(defaultValue);
			// The non-nullable decimal converts implicitly to decimal? to reach the AddDistributed
			// overload with fixed precision 28 and scale 0.
			return AddDistributed(name, target, direction: direction);
		}

		public Query AddOptionalDistributed(string name, Optional<DistributedIdentifier> value, DistributedIdentifier defaultValue, ParameterDirection direction = ParameterDirection.Input)
		{
			DistributedIdentifier target = value.GetValueOrDefault(defaultValue);
			return AddDistributed(name, target, direction: direction);
		}

		public Query AddOptionalOpen(string name, Optional<OpenIdentifier> value, OpenIdentifier defaultValue, ParameterDirection direction = ParameterDirection.Input, int? size = null)
		{
			OpenIdentifier target = value.GetValueOrDefault(defaultValue);
			// Arguments pass positionally up to direction, matching AddOpen's order of name,
			// value, direction and size.
			return AddOpen(name, target, direction, size: size);
		}

		public Query AddOptionalIP(string name, Optional<IPAddress> value, IPAddress defaultValue, ParameterDirection direction = ParameterDirection.Input, int? size = null)
		{
			IPAddress target = value.GetValueOrDefault(defaultValue);
			return AddIP(name, target, direction: direction, size: size);
		}

		#endregion Inputs

		#region Outputs

		/// <summary>
		/// InputOutput sends value in and lets the procedure overwrite it; read the result with Get
		/// after execution.
		/// </summary>
		public Query AddOutput(string name, object value, DbType? type = null, int? size = null, byte? precision = null, byte? scale = null)
		{
			return Add(name, value, type, size, precision, scale, ParameterDirection.InputOutput);
		}

		#endregion Outputs

		#region Modifiers

		/// <summary>
		/// Looks up an already added parameter by its formatted name, so callers pass the same
		/// unformatted name they gave Add. An unknown name fails in the collection indexer before
		/// anything is changed.
		/// </summary>
		public Query SetParameterType(string name, DbType type, byte? precision = null, byte? scale = null)
		{
			name = Provider.FormatParameterName(name);
			DbParameter parameter = Command.Parameters[name];
			parameter.DbType = type;
			if (precision != null)
				parameter.Precision = precision.Value;
			if (scale != null)
				parameter.Scale = scale.Value;
			return this;
		}

		/// <summary>
		/// Same lookup rule as SetParameterType; the type is changed only when one is given.
		/// </summary>
		public Query SetParameterSize(string name, int size, DbType? type = null)
		{
			name = Provider.FormatParameterName(name);
			DbParameter parameter = Command.Parameters[name];
			parameter.Size = size;
			if (type != null)
				parameter.DbType = type.Value;
			return this;
		}

		#endregion Modifiers

		#region Output Extractors

		/// <summary>
		/// Reads whatever value the parameter holds now. Before execution that is the value sent;
		/// after execution it is any output value the provider wrote back.
		/// </summary>
		public object Get(string name)
		{
			name = Provider.FormatParameterName(name);
			return Command.Parameters[name].Value;
		}

		/// <summary>
		/// DBNull yields defaultValue, and any other value is unboxed with a direct cast, so T must
		/// match the stored type exactly. Example: an int output read as Get&lt;long&gt; throws
		/// InvalidCastException, and a plain null read into a value type T throws too.
		/// </summary>
		public T Get<T>(string name, T defaultValue = default(T))
		{
			var result = Get(name);
			if (result != DBNull.Value)
				return (T)result;
			return defaultValue;
		}

		#endregion Output Extractors

		#region Execute Methods

		/// <summary>
		/// Setup the connection for usage.
		/// </summary>
		internal void SetConnection()
		{
			// Connections that are already open, connecting or executing are left alone, so an
			// open shared connection is reused rather than reopened.
			if (Connection.State == ConnectionState.Closed || Connection.State == ConnectionState.Broken)
				Connection.Open();
			// Rebinding on every call keeps the command tied to this Query's connection even if
			// Command.Connection was changed in between.
			Command.Connection = Connection;
		}

		public void ExecuteNonQuery()
		{
			Exception failure = null;
			Stopwatch duration = null;
			try
			{
				SetConnection();
				// The stopwatch starts after the connection opens, so reported durations exclude
				// open time. If opening fails, duration stays null and profilers receive a null
				// elapsed time together with the exception.
				duration = Stopwatch.StartNew();
				Command.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				failure = ex;
				// The bare throw keeps the original stack trace; the finally block still reports
				// the failure to the profilers first.
				throw;
			}
			finally
			{
				duration?.Stop();
				OnExecuted(this, duration?.Elapsed, failure);
			}
		}

		public object ExecuteScalar()
		{
			Exception failure = null;
			object result = null;
			Stopwatch duration = null;
			try
			{
				SetConnection();
				duration = Stopwatch.StartNew();
				result = Command.ExecuteScalar();
			}
			catch (Exception ex)
			{
				failure = ex;
				throw;
			}
			finally
			{
				duration?.Stop();
				OnExecuted(this, duration?.Elapsed, failure);
			}
			return result;
		}

		/// <summary>
		/// The reader comes back open and belongs to the caller, and the reported duration ends
		/// when the reader is returned, not when reading finishes. The connection must outlive the
		/// reader, so dispose the reader before disposing this Query.
		/// </summary>
		public IDataReader ExecuteReader()
		{
			Exception failure = null;
			IDataReader result = null;
			Stopwatch duration = null;
			try
			{
				SetConnection();
				duration = Stopwatch.StartNew();
				result = Command.ExecuteReader();
			}
			catch (Exception ex)
			{
				failure = ex;
				throw;
			}
			finally
			{
				duration?.Stop();
				OnExecuted(this, duration?.Elapsed, failure);
			}
			return result;
		}

		/// <summary>
		/// Owns the reader for the whole callback and disposes it before returning, so the caller
		/// must not keep it after processor returns.
		/// </summary>
		public void ExecuteReader(Action<IDataReader> processor)
		{
			Stopwatch duration = null;
			Exception failure = null;
			TimeSpan? waiting = null;
			IDataReader reader = null;
			try
			{
				SetConnection();
				duration = Stopwatch.StartNew();
				reader = Command.ExecuteReader();
				// Waiting is the time until the first result arrived; duration also covers
				// processor and the reader disposal, and both go to OnStreamed.
				waiting = duration.Elapsed;
				processor(reader);
			}
			catch (Exception ex)
			{
				failure = ex;
				throw;
			}
			finally
			{
				// The reader is disposed before the stopwatch stops, so disposal time counts in
				// the duration, and it happens even when processor throws.
				reader?.Dispose();
				duration?.Stop();
				OnStreamed(this, duration?.Elapsed, waiting, failure);
			}
		}

		internal async Task SetConnectionAsync(CancellationToken token)
		{
			// Same open rule as SetConnection; the token can cancel only the open, not the binding
			// that follows.
			if (Connection.State == ConnectionState.Closed || Connection.State == ConnectionState.Broken)
				await Connection.OpenAsync(token);
			Command.Connection = Connection;
		}

		public async Task ExecuteNonQueryAsync()
		{
			// Delegates with CancellationToken.None, so this call cannot be cancelled.
			await ExecuteNonQueryAsync(CancellationToken.None);
		}

		public async Task ExecuteNonQueryAsync(CancellationToken token)
		{
			Exception failure = null;
			Stopwatch duration = null;
			try
			{
				await SetConnectionAsync(token);
				duration = Stopwatch.StartNew();
				// Cancellation while opening or executing surfaces as an exception and is reported
				// to the profilers as a failure like any other error.
				await Command.ExecuteNonQueryAsync(token);
			}
			catch (Exception ex)
			{
				failure = ex;
				throw;
			}
			finally
			{
				duration?.Stop();
				OnExecuted(this, duration?.Elapsed, failure);
			}
		}

		public async Task<object> ExecuteScalarAsync()
		{
			return await ExecuteScalarAsync(CancellationToken.None);
		}

		public async Task<object> ExecuteScalarAsync(CancellationToken token)
		{
			Exception failure = null;
			object result = null;
			Stopwatch duration = null;
			try
			{
				await SetConnectionAsync(token);
				duration = Stopwatch.StartNew();
				result = await Command.ExecuteScalarAsync(token);
			}
			catch (Exception ex)
			{
				failure = ex;
				throw;
			}
			finally
			{
				duration?.Stop();
				OnExecuted(this, duration?.Elapsed, failure);
			}
			return result;
		}

		public async Task<IDataReader> ExecuteReaderAsync()
		{
			return await ExecuteReaderAsync(CancellationToken.None);
		}

		public async Task<IDataReader> ExecuteReaderAsync(CancellationToken token)
		{
			Exception failure = null;
			IDataReader result = null;
			Stopwatch duration = null;
			try
			{
				await SetConnectionAsync(token);
				duration = Stopwatch.StartNew();
				// Same ownership rule as the synchronous ExecuteReader: the caller disposes the
				// returned reader, and timing stops when it is returned.
				result = await Command.ExecuteReaderAsync(token);
			}
			catch (Exception ex)
			{
				failure = ex;
				throw;
			}
			finally
			{
				duration?.Stop();
				OnExecuted(this, duration?.Elapsed, failure);
			}
			return result;
		}

		public async Task ExecuteReaderAsync(Action<IDataReader> processing)
		{
			await ExecuteReaderAsync(processing, CancellationToken.None);
		}

		public async Task ExecuteReaderAsync(Action<IDataReader> processing, CancellationToken token)
		{
			Stopwatch duration = null;
			Exception failure = null;
			TimeSpan? waiting = null;
			IDataReader reader = null;
			try
			{
				await SetConnectionAsync(token);
				duration = Stopwatch.StartNew();
				reader = await Command.ExecuteReaderAsync(token);
				waiting = duration.Elapsed;
				// The callback is synchronous, so any rows it reads after the await block on the
				// reader.
				processing(reader);
			}
			catch (Exception ex)
			{
				failure = ex;
				throw;
			}
			finally
			{
				reader?.Dispose();
				duration?.Stop();
				OnStreamed(this, duration?.Elapsed, waiting, failure);
			}
		}

		public async Task ExecuteReaderAsync(Func<IDataReader, Task> processing)
		{
			await ExecuteReaderAsync(processing, CancellationToken.None);
		}

		public async Task ExecuteReaderAsync(Func<IDataReader, Task> processing, CancellationToken token)
		{
			Stopwatch duration = null;
			Exception failure = null;
			TimeSpan? waiting = null;
			IDataReader reader = null;
			try
			{
				await SetConnectionAsync(token);
				duration = Stopwatch.StartNew();
				reader = await Command.ExecuteReaderAsync(token);
				waiting = duration.Elapsed;
				// Awaiting the callback's task keeps the reader open until that task completes;
				// the finally then disposes it.
				await processing(reader);
			}
			catch (Exception ex)
			{
				failure = ex;
				throw;
			}
			finally
			{
				reader?.Dispose();
				duration?.Stop();
				OnStreamed(this, duration?.Elapsed, waiting, failure);
			}
		}

		public async Task ExecuteReaderAsync(Func<IDataReader, CancellationToken, Task> processing, CancellationToken token)
		{
			Stopwatch duration = null;
			Exception failure = null;
			TimeSpan? waiting = null;
			IDataReader reader = null;
			try
			{
				await SetConnectionAsync(token);
				duration = Stopwatch.StartNew();
				reader = await Command.ExecuteReaderAsync(token);
				waiting = duration.Elapsed;
				// The same token reaches the callback, so row processing can be cancelled together
				// with execution.
				await processing(reader, token);
			}
			catch (Exception ex)
			{
				failure = ex;
				throw;
			}
			finally
			{
				reader?.Dispose();
				duration?.Stop();
				OnStreamed(this, duration?.Elapsed, waiting, failure);
			}
		}

		#endregion Execute Methods

		#region Data Reader Processing

		public T Create<T>(CreateDataItem<T> populate, params CreateChildDataItem<T>[] children)
		{
			T detail = default(T);
			// The lambda assigns the helper's result to a captured local, since the Action-based
			// ExecuteReader returns nothing. If the reader or helper throws, the exception
			// propagates and detail is never returned.
			ExecuteReader(reader => detail = DataReaderHelpers.Create<T>(reader, populate, children));
			return detail;
		}

		public void Load<T>(T destination, PopulateDataItem<T> populate, params CreateChildDataItem<T>[] children)
		{
			ExecuteReader(reader => DataReaderHelpers.Load<T>(reader, destination, populate, children));
		}

		public void PopulateChildren<T>(T destination, params CreateChildDataItem<T>[] children)
		{
			// Like every method in this region, this goes through ExecuteReader(Action), so the
			// connection is opened, profiling is reported via OnStreamed, and the reader is
			// disposed when the helper returns.
			ExecuteReader(reader => DataReaderHelpers.PopulateChildren<T>(reader, destination, false, children));
		}

		public void PopulateFragmentedSet<T>(T destination, CreateChildDataItem<T> children)
		{
			ExecuteReader(reader => DataReaderHelpers.PopulateFragmentedSet<T>(reader, destination, children));
		}

		public void ForEach(params ProcessDataItem[] processing)
		{
			ExecuteReader(reader => DataReaderHelpers.ForEach(reader, processing));
		}

		public void BreakableForEach(params BreakableProcessDataItem[] processing)
		{
			ExecuteReader(reader => DataReaderHelpers.BreakableForEach(reader, processing));
		}

		public void FragmentedForEach(ProcessDataItem processing)
		{
			ExecuteReader(reader => DataReaderHelpers.FragmentedForEach(reader, processing));
		}

		public void BreakableFragmentedForEach(BreakableProcessDataItem processing)
		{
			ExecuteReader(reader => DataReaderHelpers.BreakableFragmentedForEach(reader, processing));
		}

		public List<T> PopulateList<T>(params CreateDataItem<T>[] populate)
		{
			List<T> results = new List<T>();
			// Fills a fresh list through the collection overload, so both paths share the same
			// reader handling.
			PopulateList<T>(results, populate);
			return results;
		}

		public void PopulateList<T>(ICollection<T> destination, params CreateDataItem<T>[] populate)
		{
			ExecuteReader(reader => DataReaderHelpers.PopulateList<T>(reader, destination, populate));
		}

		public Dictionary<TKey, TValue> PopulateDictionary<TKey, TValue>(PopulateDictionaryItem<TKey, TValue> populate)
		{
			Dictionary<TKey, TValue> results = new Dictionary<TKey, TValue>();
			// Fills a fresh dictionary through the IDictionary overload; how key collisions behave
			// is left to the helper.
			PopulateDictionary(results, populate);
			return results;
		}

		public void PopulateDictionary<TKey, TValue>(IDictionary<TKey, TValue> destination, PopulateDictionaryItem<TKey, TValue> populate)
		{
			ExecuteReader(reader => DataReaderHelpers.PopulateDictionary(reader, destination, populate));
		}

		#endregion Data Reader Processing

		#region Data Reader Processing Async

		/// <summary>
		/// Creates an object from the result set of the query
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="populate"></param>
		/// <param name="children"></param>
		/// <returns></returns>
		public async Task<T> CreateAsync<T>(CreateDataItem<T> populate, params CreateChildDataItem<T>[] children)
		{
			T detail = default(T);
			// A synchronous lambda binds to the Action overload of ExecuteReaderAsync; only
			// execution is asynchronous, and reading rows is not.
			await ExecuteReaderAsync(reader => detail = DataReaderHelpers.Create<T>(reader, populate, children));
			return detail;
		}

		/// <summary>
		/// Creates an object from the result set of the query
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="populate"></param>
		/// <param name="children"></param>
		/// <returns></returns>
		public async Task<T> CreateFullAsync<T>(CreateDataItemAsync<T> populate, params CreateChildDataItemAsync<T>[] children)
		{
			T detail = default(T);
			// The async lambda binds to the Func<IDataReader, Task> overload rather than Action,
			// so the reader stays open until the helper's task completes instead of being disposed
			// at its first await.
			await ExecuteReaderAsync(async reader => detail = await DataReaderHelpers.CreateAsync<T>(reader, populate, children));
			return detail;
		}

		/// <summary>
		/// Creates an object from the result set of the query with an async 
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="populate"></param>
		/// <param name="children"></param>
		/// <returns></returns>
		public async Task<T> CreateWithAsyncRoot<T>(CreateDataItemAsync<T> populate, params CreateChildDataItem<T>[] children)
		{
			T detail = default(T);
			await ExecuteReaderAsync(async reader => detail = await DataReaderHelpers.CreateWithAsyncRoot<T>(reader, populate, children));
			return detail;
		}

		public async Task<T> CreateWithAsyncChildren<T>(CreateDataItem<T> populate, params CreateChildDataItemAsync<T>[] children)
		{
			T detail = default(T);
			await ExecuteReaderAsync(async reader => detail = await DataReaderHelpers.CreateWithAsyncChildren<T>(reader, populate, children));
			return detail;
		}

		/// <summary>
		/// Populates an existing instance from the first row of the result set of the query
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="destination"></param>
		/// <param name="populate"></param>
		/// <param name="children"></param>
		public async Task LoadAsync<T>(T destination, PopulateDataItem<T> populate, params CreateChildDataItem<T>[] children)
		{
			// Synchronous callback path: execution is awaited, and the rows are then read on the
			// continuation.
			await ExecuteReaderAsync(reader => DataReaderHelpers.Load<T>(reader, destination, populate, children));
		}

		public async Task LoadFullAsync<T>(T destination, PopulateDataItemAsync<T> populate, params CreateChildDataItemAsync<T>[] children)
		{
			// Async lambda, so the Func<IDataReader, Task> overload keeps the reader alive until
			// LoadAsync finishes.
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.LoadAsync<T>(reader, destination, populate, children));
		}

		public async Task LoadWithAsyncRoot<T>(T destination, PopulateDataItemAsync<T> populate, params CreateChildDataItem<T>[] children)
		{
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.LoadWithAsyncRoot<T>(reader, destination, populate, children));
		}

		public async Task LoadWithAsyncChildren<T>(T destination, PopulateDataItem<T> populate, params CreateChildDataItemAsync<T>[] children)
		{
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.LoadWithAsyncChildren<T>(reader, destination, populate, children));
		}

		/// <summary>
		/// Populates an existing instance from the first row of a query that only returns the children
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="destination"></param>
		/// <param name="children"></param>
		public async Task PopulateChildrenAsync<T>(T destination, params CreateChildDataItem<T>[] children)
		{
			// The false argument is passed through unchanged, as in the synchronous
			// PopulateChildren.
			await ExecuteReaderAsync(reader => DataReaderHelpers.PopulateChildren<T>(reader, destination, false, children));
		}

		public async Task PopulateChildrenFullAsync<T>(T destination, params CreateChildDataItemAsync<T>[] children)
		{
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.PopulateChildrenAsync<T>(reader, destination, false, children));
		}

		/// <summary>
		/// Populates an existing instance using data from a fragmented query (no primary id, so multiple rows flow to child structures)
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="destination"></param>
		/// <param name="children"></param>
		public async Task PopulateFragmentedSetAsync<T>(T destination, CreateChildDataItem<T> children)
		{
			await ExecuteReaderAsync(reader => DataReaderHelpers.PopulateFragmentedSet<T>(reader, destination, children));
		}

		public async Task PopulateFragmentedSetFullAsync<T>(T destination, CreateChildDataItemAsync<T> children)
		{
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.PopulateFragmentedSetAsync<T>(reader, destination, children));
		}

		/// <summary>
		/// Applys the processing actions to each row of the query
		/// </summary>
		/// <param name="processing"></param>
		public async Task ForEachAsync(params ProcessDataItem[] processing)
		{
			// Each processing delegate runs synchronously inside the Action overload, so a long
			// loop holds the reader and connection until it ends.
			await ExecuteReaderAsync(reader => DataReaderHelpers.ForEach(reader, processing));
		}

		public async Task ForEachFullAsync(params ProcessDataItemAsync[] processing)
		{
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.ForEachAsync(reader, processing));
		}

		/// <summary>
		/// Applys the processing actions to each row of the query, supports interrupting the loop
		/// </summary>
		/// <param name="processing"></param>
		public async Task BreakableForEachAsync(params BreakableProcessDataItem[] processing)
		{
			await ExecuteReaderAsync(reader => DataReaderHelpers.BreakableForEach(reader, processing));
		}

		public async Task BreakableForEachFullAsync(params BreakableProcessDataItemAsync[] processing)
		{
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.BreakableForEachAsync(reader, processing));
		}

		/// <summary>
		/// Apply actions to iterated data of a fragmented series and interrupt the iteration to process the next fragment
		/// </summary>
		/// <param name="processing"></param>
		public async Task FragmentedForEachAsync(ProcessDataItem processing)
		{
			await ExecuteReaderAsync(reader => DataReaderHelpers.FragmentedForEach(reader, processing));
		}

		public async Task FragmentedForEachFullAsync(ProcessDataItemAsync processing)
		{
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.FragmentedForEachFullAsync(reader, processing));
		}

		public async Task BreakableFragmentedForEachAsync(BreakableProcessDataItem processing)
		{
			await ExecuteReaderAsync(reader => DataReaderHelpers.BreakableFragmentedForEach(reader, processing));
		}

		public async Task BreakableFragmentedForEachFullAsync(BreakableProcessDataItemAsync processing)
		{
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.BreakableFragmentedForEachFullAsync(reader, processing));
		}

		public async Task<List<T>> PopulateListAsync<T>(params CreateDataItem<T>[] populate)
		{
			List<T> items = new List<T>();
			// Builds a new list and reuses the collection overload, so both share one execution
			// path.
			await PopulateListAsync<T>(items, populate);
			return items;
		}

		public async Task<List<T>> PopulateListFullAsync<T>(params CreateDataItemAsync<T>[] populate)
		{
			List<T> items = new List<T>();
			await PopulateListFullAsync<T>(items, populate);
			return items;
		}

		public async Task PopulateListAsync<T>(ICollection<T> destination, params CreateDataItem<T>[] populate)
		{
			await ExecuteReaderAsync(reader => DataReaderHelpers.PopulateList<T>(reader, destination, populate));
		}

		public async Task PopulateListFullAsync<T>(ICollection<T> destination, params CreateDataItemAsync<T>[] populate)
		{
			// Async lambda, so the list is complete only when this task completes; reading
			// destination earlier can show a partly filled collection.
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.PopulateListAsync<T>(reader, destination, populate));
		}

		public async Task<Dictionary<TKey, TValue>> PopulateDictionaryAsync<TKey, TValue>(PopulateDictionaryItem<TKey, TValue> populate)
		{
			Dictionary<TKey, TValue> results = new Dictionary<TKey, TValue>();
			await PopulateDictionaryAsync(results, populate);
			return results;
		}

		public async Task<Dictionary<TKey, TValue>> PopulateDictionaryFullAsync<TKey, TValue>(PopulateDictionaryAsync<TKey, TValue> populate)
		{
			Dictionary<TKey, TValue> results = new Dictionary<TKey, TValue>();
			// Fills a fresh dictionary through the IDictionary overload with async item
			// population.
			await PopulateDictionaryFullAsync(results, populate);
			return results;
		}

		public async Task PopulateDictionaryAsync<TKey, TValue>(IDictionary<TKey, TValue> destination, PopulateDictionaryItem<TKey, TValue> populate)
		{
			await ExecuteReaderAsync(reader => DataReaderHelpers.PopulateDictionary<TKey, TValue>(reader, destination, populate));
		}

		public async Task PopulateDictionaryFullAsync<TKey, TValue>(IDictionary<TKey, TValue> destination, PopulateDictionaryAsync<TKey, TValue> populate)
		{
			await ExecuteReaderAsync(async reader => await DataReaderHelpers.PopulateDictionaryAsync<TKey, TValue>(reader, destination, populate));
		}

		#endregion Data Reader Processing Async

		#endregion Instance Methods

		#region Static Methods

		internal static void OnExecuted(Query sender, TimeSpan? duration, Exception ex)
		{
			// Returns early without work when no profilers are registered. Each profiler runs
			// inside its own try, so one that throws neither stops the rest nor replaces the
			// query's own exception; its error goes to Trace.TraceError.
			if (Profilers.Count == 0) return;
			for (int iter = 0; iter < Profilers.Count; iter++)
			{
				try { Profilers[iter].OnExecuted(sender, duration, ex); }
				catch (Exception uh) { Trace.TraceError(uh, "Query Profiling", true); }
			}
		}

		internal static void OnStreamed(Query sender, TimeSpan? duration, TimeSpan? waiting, Exception ex)
		{
			// Same isolation as OnExecuted, reporting both the total time and the time until the
			// reader was returned.
			if (Profilers.Count == 0) return;
			for (int iter = 0; iter < Profilers.Count; iter++)
			{
				try { Profilers[iter].OnStreamed(sender, duration, waiting, ex); }
				catch (Exception uh) { Trace.TraceError(uh, "Query Profiling", true); }
			}
		}

		internal static void OnStreamed(Query sender, TimeSpan? duration, TimeSpan? waiting, bool failed)
		{
			// Same loop, but reports a failure flag instead of the exception.
			if (Profilers.Count == 0) return;
			for (int iter = 0; iter < Profilers.Count; iter++)
			{
				try { Profilers[iter].OnStreamed(sender, duration, waiting, failed); }
				catch (Exception uh) { Trace.TraceError(uh, "Query Profiling", true); }
			}
		}

		/// <summary>
		/// Maps a SQL Server type name, compared in lower case, to SqlDbType. Example: "NVarChar"
		/// becomes "nvarchar" and yields NVarChar. Any name outside the listed cases throws
		/// ArgumentException, and a null name fails on ToLower.
		/// </summary>
		public static SqlDbType ConvertType(string type)
		{
			// This starting value is never returned as a fallback, since every case assigns and
			// default throws.
			SqlDbType sqlType = SqlDbType.VarChar;

			switch (type.ToLower())
			{
				case "bigint":
					sqlType = SqlDbType.BigInt;
					break;

				case "binary":
					sqlType = SqlDbType.Binary;
					break;

				case "bit":
					sqlType = SqlDbType.Bit;
					break;

				case "char":
					sqlType = SqlDbType.Char;
					break;

				case "datetime":
					sqlType = SqlDbType.DateTime;
					break;

				case "decimal":
					sqlType = SqlDbType.Decimal;
					break;

				case "float":
					sqlType = SqlDbType.Float;
					break;

				case "image":
					sqlType = SqlDbType.Image;
					break;

				case "int":
					sqlType = SqlDbType.Int;
					break;

				case "money":
					sqlType = SqlDbType.Money;
					break;

				case "nchar":
					sqlType = SqlDbType.NChar;
					break;

				case "ntext":
					sqlType = SqlDbType.NText;
					break;

				case "nvarchar":
					sqlType = SqlDbType.NVarChar;
					break;

				case "real":
					sqlType = SqlDbType.Real;
					break;

				case "smalldatetime":
					sqlType = SqlDbType.SmallDateTime;
					break;

				case "smallint":
					sqlType = SqlDbType.SmallInt;
					break;

				case "smallmoney":
					sqlType = SqlDbType.SmallMoney;
					break;

				case "text":
					sqlType = SqlDbType.Text;
					break;

				case "timestamp":
					sqlType = SqlDbType.Timestamp;
					break;

				case "tinyint":
					sqlType = SqlDbType.TinyInt;
					break;

				case "uniqueidentifier":
					sqlType = SqlDbType.UniqueIdentifier;
					break;

				case "varbinary":
					sqlType = SqlDbType.VarBinary;
					break;

				case "varchar":
					sqlType = SqlDbType.VarChar;
					break;

				case "variant":
					sqlType = SqlDbType.Variant;
					break;

				default:
					throw new ArgumentException("Unknown Data Type");
			}
			return sqlType;
		}

		#endregion Static Methods

		#region IDisposable

		public void Dispose()
		{
			// Frees the command and connection now; GC.SuppressFinalize skips finalization for
			// this instance.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				// The flag is set before any cleanup, so even if a later step throws, a repeated
				// Dispose will not try again.
				_disposed = true;
				if (disposing)
				{
					if (Command != null)
					{
						// Parameters are cleared before the command is disposed, dropping the
						// command's references to them.
						Command.Parameters.Clear();
						Command.Dispose();
					}

					// Closes and disposes the connection only when the provider does not share
					// connections; shared connections stay open for other users. A null provider
					// or connection skips this step.
					if (Provider != null && !Provider.UsesSharedConnections && Connection != null)
					{
						if (Connection.State != ConnectionState.Closed)
							Connection.Close();
						Connection.Dispose();
					}
				}
			}
		}

		#endregion IDisposable
	}
}
