/*
 * Opens SQL Server connections with Windows integrated security and turns query results into plain
 * objects for Database. ValidConnection only tests that a connection can be opened;
 * GetDatabaseLevelDocumentation and QueryResult each open their own connection, run a fixed query
 * from Query and read every row before closing it. Only ValidConnection swallows exceptions; the
 * other two let them reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    public class DatabaseFactory
    {
        /// <summary>
        /// Format template: {0} receives the server and {1} the database, inserted as given.
        /// </summary>
        private readonly string _connectionString = "Server={0};Database={1};Trusted_Connection=True;";


        /// <summary>
        /// Returns false on any exception while opening and discards its details, so callers only
        /// learn that the connection failed.
        /// </summary>
        public bool ValidConnection(string server, string database)
        {
            var isValid = true;
            try
            {
                using (var connection = new SqlConnection(string.Format(_connectionString, server, database)))
                {
                    connection.Open();
                    connection.Close();
                }
            }
            catch (Exception)
            {
                isValid = false;
            }

            return isValid;
        }

        internal DatabaseLevelDocumentation GetDatabaseLevelDocumentation(string server, string database)
        {
            // The empty-string defaults remain when no matching property is found, which Database
            // treats as not defined.
            var databaseLevelDocumentation = new DatabaseLevelDocumentation
            {
                DatabaseName = "",
                Description = ""
            };

            using (var connection = new SqlConnection(string.Format(_connectionString, server, database)))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = Query.SqlDbGetDatabaseLevelDocumentation;
                    command.CommandType = CommandType.Text;

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {

                                // Property names match case-insensitively; when a property occurs
                                // in several rows the last one read wins, and all other properties
                                // are ignored.
                                if(reader["property_name"].ToString().ToLower() == "db_name")
                                {
                                    databaseLevelDocumentation.DatabaseName = reader["description"].ToString();
                                }

                                if (reader["property_name"].ToString().ToLower() == "description")
                                {
                                    databaseLevelDocumentation.Description = reader["description"].ToString();
                                }
                            }
                        }
                    }
                }
            }
            return databaseLevelDocumentation;
        }

        public List<QueryResultRow> QueryResult(string server, string database)
        {
            // Every row is read into memory before the connection closes, so callers can walk the
            // list several times afterwards.
            var rows = new List<QueryResultRow>();

            using (var connection = new SqlConnection(string.Format(_connectionString, server, database)))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = Query.SqlDbGetTableLevelDocumentation;
                    command.CommandType = CommandType.Text;

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                // Null columns become "" through ToString, and ToSafeInt and
                                // ToSafeBool then turn that into null.
                                rows.Add(new QueryResultRow
                                {
                                    TableName = reader["table_name"].ToString(),
                                    OrdinalPosition = reader["ordinal_position"].ToString().ToSafeInt(),
                                    ColumnName = reader["column_name"].ToString(),
                                    DataType = reader["data_type"].ToString(),
                                    CharacterMaxLength = reader["character_maximum_length"].ToString().ToSafeInt(),
                                    IsNullable = reader["is_nullable"].ToString().ToSafeBool(),
                                    PrimaryKey = reader["primary_key"].ToString().ToSafeBool(),
                                    ForeignKey = reader["foreign_key"].ToString().ToSafeBool(),
                                    PropertyName = reader["property_name"].ToString(),
                                    Description = reader["description"].ToString()
                                });
                            }
                        }
                    }
                }             
            }
            return rows;
        }
    }
}
