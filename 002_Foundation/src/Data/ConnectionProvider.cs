/*
 * Abstract base for connection providers: subclasses supply connections, sharing behaviour and the
 * ConnectionProviderSettings. Commands and parameters come from that settings' DbProviderFactory,
 * and Execute wraps command text in a Query bound to this provider.
 */
namespace Foundation.Data
{
    using System.Data;
    using System.Data.Common;
    using Foundation.Serialization;

    [DataObject("connection_provider", DefaultType = typeof(ConnectionSettings))]
    public abstract class ConnectionProvider : IConnectionProvider
    {
        public abstract bool UsesSharedConnections { get; }
        public abstract ConnectionProviderSettings Provider { get; set; }

        public abstract DbConnection CreateConnection();
        public abstract IConnectionProvider Shareable();

        public virtual Query Execute(string command)
        {
            return new Query(command, this);
        }

        public virtual DbCommand CreateCommand()
        {
            return Provider.Factory.CreateCommand();
        }

        public virtual IDataParameter CreateParameter()
        {
            return Provider.Factory.CreateParameter();
        }

        public virtual IDataParameter CreateParameter(string name)
        {
            var p = Provider.Factory.CreateParameter();

            p.ParameterName = FormatParameterName(name);

            return p;
        }

        /// <summary>
        /// A name passes through the settings' FormatParameterName delegate when one is set and is
        /// returned unchanged otherwise. Every member here that reads Provider needs it to be
        /// non-null.
        /// </summary>
        public virtual string FormatParameterName(string name)
        {
            return Provider.FormatParameterName != null
                ? Provider.FormatParameterName(name)
                : name;
        }
    }
}
