using System;
using System.IO;
using Npgsql;
using Xunit;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Tests
{
    /// <summary>
    /// A new PostgreSQL database on this machine, with the SQL Server catalog stand-in and Shop.sql
    /// loaded, reached as the program reaches it: host localhost, the current OS user.
    /// </summary>
    public sealed class ShopDatabase : IDisposable
    {
        public string Name { get; } = "Shop_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ShopDatabase()
        {
            Execute("postgres", $"CREATE DATABASE \"{Name}\"");
            Execute(Name, File.ReadAllText("catalog.sql") + File.ReadAllText("Shop.sql"));
        }

        public void Dispose()
        {
            NpgsqlConnection.ClearAllPools();
            Execute("postgres", $"DROP DATABASE \"{Name}\" WITH (FORCE)");
        }

        private static void Execute(string database, string sql)
        {
            var settings = new NpgsqlConnectionStringBuilder { Host = "localhost", Database = database, Username = Environment.UserName };
            using (var connection = new NpgsqlConnection(settings.ConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
    }

    [CollectionDefinition("Shop database")]
    public class ShopDatabaseCollection : ICollectionFixture<ShopDatabase>
    {
    }
}
