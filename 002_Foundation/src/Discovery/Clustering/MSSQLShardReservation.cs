/*
 * Gives this machine a numeric cluster node ID from SQL Server and looks up node IDs and URIs in
 * both directions. ApplyServiceConfiguration must run first, because it sets the connection and
 * lookup helper that the other calls use. MakeReservation runs the get-or-create procedure once
 * per instance, with the machine name as the URI, and afterwards returns the remembered ID.
 */
using Foundation.Caching;
using Foundation.Configuration;
using Foundation.Data;
using System;
using System.Threading.Tasks;

namespace Foundation.Discovery.Clustering
{
    ///will use a combination of cache and service call through data layer to retreive shard reservations
    [DependencyBehavior(DependencyInstancing.PerContext)]
    public class MSSQLShardReservation : IShardReservationService, IWantServiceConfiguration
    {
        private UriLookupHelper<int> _reservations;
        private IServiceConfiguration _config;
        private IConnectionProvider _connection;
        /// <summary>
        /// Shared by every instance: cached node entries expire after an hour, and at most 100,000
        /// are kept.
        /// </summary>
        private static readonly ICacheSettings CacheConfiguration = new CacheSettings()
        {
            Expiration = TimeSpan.FromHours(1),
            MaximumCapacity = 100_000,
            ExcludeIfDefault = false
        };
        private string _uri;
        private uint _reserved;
        private bool _hasReservation;

        /// <summary>
        /// A null config returns early, leaving the connection and lookup helper unset. The
        /// provider taken from the configuration has Provider forced to SqlServer. The helper is
        /// given the procedures Cluster.Node_Get and Cluster.Node_GetByUri.
        /// </summary>
        public void ApplyServiceConfiguration(IServiceConfiguration config)
        {
            if (config == null)
            {
                return;
            }
            this._config = config;
            var con = config.Connectivity.Get<ConnectionProvider>();
            con.Provider = ConnectionProviders.SqlServer;
            this._connection = con;
            this._reservations = new UriLookupHelper<int>(
                CacheConfiguration, 
                con, 
                "Cluster.Node_Get", 
                "Cluster.Node_GetByUri",
                256);
        }

        private object _syncRoot = new object();
        /// <summary>
        /// Double-checked locking: the outer check returns the stored ID without locking. The inner
        /// check stops two threads that both missed from each running the procedure.
        /// _hasReservation is set only after the URI and ID are stored.
        /// </summary>
        public uint MakeReservation()
        {
            if (this._hasReservation)
            {
                return this._reserved;
            }
            lock (this._syncRoot)
            {
                if (this._hasReservation)
                {
                    return this._reserved;
                }
                var name = Environment.MachineName;
                var result = MakeReservation(name);
                this._uri = name;
                this._reserved = result;
                this._hasReservation = true;
                return result;
            }
        }

        /// <summary>
        /// Runs Cluster.Node_GetOrCreate with the URI as input and reads back the ID output
        /// parameter, whose int value is cast to uint.
        /// </summary>
        private uint MakeReservation(string uri)
        {
            using (var query = this._connection.Execute("Cluster.Node_GetOrCreate"))
            {
                query.AddAndTrim("Uri", uri)
                    .AddOutput("ID", 0);
                query.ExecuteNonQuery();
                return (uint)query.Get<int>("ID");
            }
        }

        /// <summary>
        /// Reuses the single reservation, so the reported URI is the machine name; the returned
        /// task is already complete.
        /// </summary>
        public Task<IShardReservation> MakeDetailedReservation()
        {
            var id = this.MakeReservation();
            return Task.FromResult<IShardReservation>(new ShardReservation()
            {
                Id = id,
                Uri = this._uri
            });
        }

        /// <summary>
        /// The uint ID is cast to int for the lookup key. A null or unsuccessful lookup returns
        /// null rather than throwing.
        /// </summary>
        public async Task<IShardReservation> GetReservation(uint id)
        {
            var lookup = await this._reservations.Primary.TryGetAsync((int)id);
            if (lookup != null && lookup.Success)
            {
                return new ShardReservation()
                {
                    Id = id,
                    Uri = lookup.Result
                };
            }
            return null;
        }

        public async Task<IShardReservation> GetReservation(string uri)
        {
            var lookup = await this._reservations.Index.TryPrimaryKeyAsync(uri);
            if (lookup != null && lookup.Success)
            {
                return new ShardReservation()
                {
                    Id = (uint)lookup.Result,
                    Uri = uri
                };
            }
            return null;
        }
    }
}
