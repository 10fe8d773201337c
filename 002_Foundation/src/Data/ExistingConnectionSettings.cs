using System;
using System.Data;
using System.Data.Common;

namespace Foundation.Data {

	/// <summary>
	/// Settings for using an existing connection to a database
	/// </summary>
	/// <remarks>This class is intended to provide easy bridging to other ADO.NET libraries, where a connection has already
	/// been established and the connection must be used.</remarks>
	public class ExistingConnectionSettings : ConnectionProvider, IDisposable {

		/// <summary>
		/// Guards against a second dispose closing or disposing the connection again.
		/// </summary>
		private Boolean _disposed;

		/// <summary>
		/// The default of true means an instance made with the parameterless constructor never
		/// closes the connection, which stays the caller's to close.
		/// </summary>
		private Boolean _suppressDispose = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExistingConnectionSettings" /> class.
		/// </summary>
		public ExistingConnectionSettings() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ExistingConnectionSettings"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="provider">The provider.</param>
		/// <param name="suppressDispose">If set to <c>true</c>, calls to Dispose are suppressed and it is entirely the client's 
		/// responsibility to clean up objects.</param>
		public ExistingConnectionSettings(DbConnection connection, ConnectionProviderSettings provider, Boolean suppressDispose = true) {
			// The connection is stored as given and not opened, checked or copied, so its state is
			// whatever the caller left it in.
			this.Connection = connection;
			this.Provider = provider;
			_suppressDispose = suppressDispose;
		}

		/// <summary>
		/// Gets a value indicating whether this instance uses shared connections.
		/// </summary>
		/// <value><c>true</c> if this instance uses shared connections; otherwise, <c>false</c>.</value>
		/// <remarks>Although connection pooling is permitted with this setting value of True, this setting indicates
		/// pooling is not permitted with this connection object (i.e. the connection is "shared" throughout the
		/// application and should not be re-established).</remarks>
		public override bool UsesSharedConnections {
			// This is always true because every caller receives the same connection object.
			get { return true; }
		}

		/// <summary>
		/// Gets or sets the connection.
		/// </summary>
		/// <value>The connection.</value>
		public DbConnection Connection { get; set; }

		/// <summary>
		/// Gets or sets the provider.
		/// </summary>
		/// <value>The provider.</value>
		public override ConnectionProviderSettings Provider { get; set; }

		/// <summary>
		/// When overridden in a derived class, creates a new connection.
		/// </summary>
		/// <returns>A <see cref="DbConnection" /> based on the instance's settings.</returns>
		public override DbConnection CreateConnection() {
			// No new connection is created. Every call returns the same instance, or null if none
			// was set.
			return this.Connection;
		}

		/// <summary>
		/// Retrieves an object that can be shared.
		/// </summary>
		/// <returns>An object that can be shared.</returns>
		/// <remarks>This method is useful in derived types that require unique setup be performed before sharing, or
		/// where sharing is principally an activation method which would prevent the copy constructor from being used in
		/// other scenarios.</remarks>
		public override IConnectionProvider Shareable() {
			// Returns the same instance, so all sharers hold one connection and one dispose
			// setting.
			return this;
		}

		/// <summary>
		/// Releases the resources claimed by this instance.
		/// </summary>
		public void Dispose() {
			// Finalization is suppressed even though the class has no finalizer shown here, so the
			// disposing flag is always true along this path.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the resources claimed by this instance.
		/// </summary>
		/// <param name="disposing">If set to <c>true</c>, called by the developer and managed objects may be disposed.  If set to 
		/// <c>false</c>, called by the CLR and neither managed nor unmanaged objects should be disposed.</param>
		protected virtual void Dispose(Boolean disposing) {
			// With suppressDispose set, the call is a no-op and _disposed stays false, so a later
			// call does nothing either.
			if (!_disposed && !_suppressDispose) {
				// The flag is set before touching the connection, so an exception from Close still
				// prevents a retry.
				_disposed = true;
				if (disposing) {
					if (this.Connection != null) {
						// Close is called only on a connection that is not already closed, and
						// then the connection is disposed.
						if (this.Connection.State != ConnectionState.Closed)
							this.Connection.Close();
						this.Connection.Dispose();
					}
				}
			}
		}

	}
}
