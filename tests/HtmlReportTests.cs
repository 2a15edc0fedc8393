/*
 * Checks the HTML report. One full run is compared against fragments of markup with Contains, so
 * the layout around those fragments may change freely. HtmlSnippets.TableRow and the
 * MakeEmailLinks extension are called directly on hand-made input.
 */
using System.IO;
using JALNOTIA.DatabaseDocumentatieGenerator.Model;
using Xunit;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Tests
{
    [Collection("Shop database")]
    public class HtmlReportTests
    {
        private readonly ShopDatabase _database;

        public HtmlReportTests(ShopDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void ThePageHasNavigationASectionPerTableAndTheMenuScript()
        {
            var output = ProgramRunner.NewFolder();

            ProgramRunner.Run("database=" + _database.Name, "server=localhost", "outputfolder=" + output, "logfolder=" + ProgramRunner.NewFolder());

            // The file name is the database name in lower case with .html added.
            var html = File.ReadAllText(Path.Combine(output, _database.Name.ToLower() + ".html"));
            // The id is the table name in lower case, while the shown text keeps its case.
            // Sections use the same id with table_ in front.
            Assert.Contains("<li class=\"navigation_item\" id=\"product\">Product</li>", html);
            Assert.Contains("<li class=\"navigation_item\" id=\"sale\">sale</li>", html);
            Assert.Contains("<div id=\"table_product\" class=\"database_table\">", html);
            Assert.Contains("<div id=\"table_sale\" class=\"database_table\">", html);
            Assert.Contains("<a href=\"mailto:shop@example.com\">shop@example.com</a>", html);
            // The page must contain the jQuery click handler that drives the navigation menu.
            Assert.Contains("$(\".navigation_item\").click(", html);
        }

        [Fact]
        public void ARowShowsOneKeyIconItsNullableMarkAndLength()
        {
            // A column that is both a primary and a foreign key must show only the primary key
            // icon.
            var both = HtmlSnippets.TableRow(new QueryResultRow { ColumnName = "id", DataType = "int", PrimaryKey = true, ForeignKey = true, IsNullable = false, Description = "" });
            // A CharacterMaxLength of -1 is expected to print as (max).
            var foreignKey = HtmlSnippets.TableRow(new QueryResultRow { ColumnName = "shop", DataType = "nvarchar", CharacterMaxLength = -1, ForeignKey = true, IsNullable = true, Description = "" });

            Assert.Contains("primary_key.png", both);
            Assert.DoesNotContain("foreign_key.png", both);
            Assert.Contains("<td class=\"nullfield\">-</td>", both);
            Assert.Contains("foreign_key.png", foreignKey);
            Assert.Contains("<td class=\"typefield\">nvarchar(max)</td>", foreignKey);
            // A nullable column shows a check mark, given as an HTML entity; a column that is not
            // nullable shows a dash.
            Assert.Contains("<td class=\"nullfield\">&#10004;</td>", foreignKey);
        }

        [Fact]
        public void EmailAddressesBecomeMailLinks()
        {
            // The full stop after the address stays outside the link.
            Assert.Equal("Ask <a href=\"mailto:j.doe@example.org\">j.doe@example.org</a>.", "Ask j.doe@example.org.".MakeEmailLinks());
        }
    }
}
