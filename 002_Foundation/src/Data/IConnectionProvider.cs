/*
 * Contract for creating ADO.NET connections, commands and parameters, formatting parameter names,
 * and running commands as Query objects. It is serialized with ConnectionSettings as the default
 * type.
 */
namespace Foundation.Data
{
    using System.Data;
    using System.Data.Common;
    using Foundation.Serialization;

    [DataObject("connection_settings", DefaultType = typeof(ConnectionSettings))]
    public interface IConnectionProvider
    {
        bool UsesSharedConnections
        {
            get;
        }

        Query Execute(string command);

        DbConnection CreateConnection();

        DbCommand CreateCommand();

        IDataParameter CreateParameter();

        IDataParameter CreateParameter(string name);

        string FormatParameterName(string name);

        /// <summary>
        /// May return null.
        /// </summary>
        IConnectionProvider? Shareable();
    }
}
