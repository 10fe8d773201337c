/*
 * Runs Query against a live PostgreSQL server through Npgsql. One test creates a throwaway table,
 * inserts rows with named parameters, reads a filtered list and a scalar sum, and drops the table
 * again. Another sends a null parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Foundation.Data;
using Npgsql;
using Xunit;

namespace Tests.Foundation
{
    /// <summary>
    /// Runs Foundation's Query against the PostgreSQL that .ci/services.sh starts; FOUNDATION_PG
    /// overrides the connection string.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// The environment variable, when set, replaces the whole default connection string.
        /// </summary>
        private static readonly string ConnectionString =
            Environment.GetEnvironmentVariable("FOUNDATION_PG")
            ?? "Host=127.0.0.1;Port=5432;Username=foundation;Password=foundation;Database=foundation";

        private static Query Text(string sql)
        {
            // Every query in these tests is plain SQL text rather than a stored procedure.
            return new Query(sql, ConnectionString, NpgsqlFactory.Instance) { CommandType = CommandType.Text };
        }

        [Fact]
        public async Task QueryWritesAndReadsRowsWithParameters()
        {
            // The "N" format gives 32 hex digits without hyphens. The name is unique to each run
            // and still a valid unquoted identifier.
            var table = "ledger_" + Guid.NewGuid().ToString("N");
            using (var create = Text($"CREATE TABLE {table} (id int PRIMARY KEY, owner text, balance numeric(12,2))"))
                await create.ExecuteNonQueryAsync();
            // The finally block drops the table even when an assertion fails.
            try
            {
                foreach (var (id, owner, balance) in new[] { (1, "ana", 120.50m), (2, "ben", 75.00m), (3, "cy", 300.25m) })
                {
                    using (var insert = Text($"INSERT INTO {table} (id, owner, balance) VALUES (@id, @owner, @balance)"))
                        await insert.Add("id", id).Add("owner", owner).Add("balance", balance).ExecuteNonQueryAsync();
                }

                List<string> owners;
                // Only ana (120.50) and cy (300.25) exceed the 100 minimum, and ordering by id
                // fixes their order.
                using (var select = Text($"SELECT owner FROM {table} WHERE balance > @minimum ORDER BY id"))
                    owners = select.Add("minimum", 100m).PopulateList(reader => reader.GetString(0));

                object total;
                using (var sum = Text($"SELECT sum(balance) FROM {table}"))
                    total = await sum.ExecuteScalarAsync();

                Assert.Equal(new[] { "ana", "cy" }, owners);
                // The sum is 120.50 + 75.00 + 300.25 = 495.75. The scalar arrives as object, so it
                // is converted before the comparison.
                Assert.Equal(495.75m, Convert.ToDecimal(total));
            }
            finally
            {
                using (var drop = Text($"DROP TABLE {table}"))
                    await drop.ExecuteNonQueryAsync();
            }
        }

        [Fact]
        public async Task NullParameterIsSentAsSqlNull()
        {
            using (var query = Text("SELECT @value IS NULL"))
                Assert.True((bool)await query.Add("value", null, DbType.String).ExecuteScalarAsync());
        }
    }
}
