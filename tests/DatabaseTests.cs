/*
 * Checks what DatabaseFactory reads from the PostgreSQL database that the ShopDatabase fixture
 * creates: the ordered rows of QueryResult, the key, nullability, length and description of each
 * column, and the database-level name and description. One test runs the whole program against a
 * database name that does not exist and reads the error it logs. Every test in the class reads the
 * same fixture database and none of them changes it.
 */
using System.IO;
using System.Linq;
using JALNOTIA.DatabaseDocumentatieGenerator.Model;
using Xunit;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Tests
{
    /// <summary>
    /// Every class in the "Shop database" collection shares one ShopDatabase, created before the
    /// first of their tests and dropped after the last.
    /// </summary>
    [Collection("Shop database")]
    public class DatabaseTests
    {
        private readonly ShopDatabase _database;

        /// <summary>
        /// xUnit hands the shared fixture to each test class through this constructor.
        /// </summary>
        public DatabaseTests(ShopDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void AnUnreachableDatabaseIsReported()
        {
            var output = ProgramRunner.NewFolder();
            var log = ProgramRunner.NewFolder();

            // Appending "_missing" gives a database name that does not exist on the same reachable
            // server, so the connection itself must fail.
            ProgramRunner.Run("database=" + _database.Name + "_missing", "server=localhost", "outputfolder=" + output, "logfolder=" + log);

            // Only files ending in .error are read, and there must be exactly one of them. The
            // message is expected on its first line.
            var errors = File.ReadAllLines(Assert.Single(Directory.GetFiles(log, "*.error")));
            Assert.Equal("Cannot make a connection to the database. Please check the server and database name.", errors[0]);
        }

        [Fact]
        public void EachTableRowComesBeforeItsColumnsInOrdinalOrder()
        {
            // QueryResult takes the server and the database name and returns one flat list of rows
            // for all the tables.
            var rows = new DatabaseFactory().QueryResult("localhost", _database.Name);

            // Each table comes in turn: first one row for the table itself, then one row for each
            // of its columns. Both tables have three columns, so there are eight rows.
            Assert.Equal(new[] { "Product", "Product", "Product", "Product", "sale", "sale", "sale", "sale" }, rows.Select(row => row.TableName));
            // The table row has no ordinal position, which marks it apart from the column rows
            // numbered 1 to 3.
            Assert.Equal(new int?[] { null, 1, 2, 3, null, 1, 2, 3 }, rows.Select(row => row.OrdinalPosition));
            Assert.Equal(new[] { "", "id", "name", "notes", "", "id", "product_id", "sold_on" }, rows.Select(row => row.ColumnName));
            // rows[0] is the table row of Product, so its Description is the description of the
            // table.
            Assert.Equal("Everything on sale.", rows[0].Description);
        }

        [Fact]
        public void ColumnsCarryKeysNullabilityLengthAndDescription()
        {
            var rows = new DatabaseFactory().QueryResult("localhost", _database.Name);
            // The indexes follow the order checked above: rows 1 to 3 are the columns of Product,
            // and row 6 is product_id in sale.
            var productId = rows[1];
            var productName = rows[2];
            var productNotes = rows[3];
            var saleProductId = rows[6];

            // The tuple compares the primary key, foreign key and nullable flags in a single
            // assertion.
            Assert.Equal((true, false, false), (productId.PrimaryKey.Value, productId.ForeignKey.Value, productId.IsNullable.Value));
            Assert.Equal((false, true, false), (saleProductId.PrimaryKey.Value, saleProductId.ForeignKey.Value, saleProductId.IsNullable.Value));
            Assert.Equal((false, false, true), (productNotes.PrimaryKey.Value, productNotes.ForeignKey.Value, productNotes.IsNullable.Value));
            Assert.Equal(50, productName.CharacterMaxLength);
            // Only character columns carry a length, so the integer id gets null.
            Assert.Null(productId.CharacterMaxLength);
            Assert.Equal("Name shown in the shop.", productName.Description);
            // A column without a description gets an empty string, not null.
            Assert.Equal("", productNotes.Description);
        }

        [Fact]
        public void DatabaseLevelDocumentationReadsNameAndDescription()
        {
            var documentation = new DatabaseFactory().GetDatabaseLevelDocumentation("localhost", _database.Name);

            // The documented database name is read from the database itself and differs from the
            // generated Shop_ name.
            Assert.Equal("Shop manual", documentation.DatabaseName);
            Assert.StartsWith("Sales of the shop", documentation.Description);
        }
    }
}
