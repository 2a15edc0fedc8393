/*
 * Produces the HTML fragments of the documentation page as strings that Database.HtmlReport
 * concatenates in order. TableHeader opens a div and a table that only TableFooter closes, so each
 * header needs exactly one footer after its rows. Element ids come from lowercased database and
 * table names, and images hide themselves through onerror when their file is missing.
 */
using System.Collections.Generic;
using System.Text;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    public static class HtmlSnippets
    {
        /// <summary>
        /// Production and test output differ only in the site path of the database diagram image.
        /// </summary>
        public static string DatabaseDiv(string databaseName, bool production)
        {
            var content = new StringBuilder();

            content.AppendLine($"<div id=\"table_{databaseName.ToLower()}\" class=\"database_table\">");

            if (production)
            {
                content.AppendLine($"<img src=\"/sites/jalnotia/DatabaseDocumentatie/{databaseName}/table_diagrams/{databaseName}.png\" alt=\"Database diagram for {databaseName}\" onerror=\"this.style.display='none'\" style=\"width:100%\"/>");
            }
            else
            {
                content.AppendLine($"<img src=\"/sites/jalnotia/ict/DatabaseDocumentatie/{databaseName}/table_diagrams/{databaseName}.png\" alt=\"Database diagram for {databaseName}\" onerror=\"this.style.display='none'\" style=\"width:100%\"/>");
            }
            content.AppendLine("</div>");

            return content.ToString();
        }

        /// <summary>
        /// URLs in the description become links; the caller passes an empty string when no
        /// description exists.
        /// </summary>
        public static string DescriptionDiv(string databaseDescription)
        {
            return $"<div id=\"database_description\"><h2 class=\"tablename\">Introduction</h2>{databaseDescription.CreateHyperlinks()}</div>";
        }

        public static string TableHeader(string tableName, string tableDescription)
        {
            var content = new StringBuilder();

            content.AppendLine($"<div id=\"table_{tableName.ToLower()}\" class=\"database_table\">");
            content.AppendLine($"<h2 class=\"tablename\">{tableName}</h2>");
            content.AppendLine($"<h3 class=\"description\">{tableDescription.CreateHyperlinks()}</h3>");
            content.AppendLine("<table>");
            content.AppendLine("<tr><th></th><th>Column</th><th>Type</th><th>Nullable</th><th>Description</th></tr>");

            return content.ToString();
        }

        /// <summary>
        /// The primary key icon takes precedence, so a column that is both primary and foreign key
        /// shows only that icon. A null IsNullable is shown as not nullable. Length -1 is shown as
        /// max, so varchar with -1 reads varchar(max).
        /// </summary>
        public static string TableRow(QueryResultRow row)
        {
            var content = new StringBuilder();

            var keyField = new StringBuilder();
            if (row.PrimaryKey == true)
            {
                keyField.Append("<img src=\"/sites/jalnotia/ict/DatabaseDocumentatie/site_images/primary_key.png\" style=\"width:15px; margin-left:10px;\" />");
            }
            else if (row.ForeignKey == true)
            {
                keyField.Append("<img src=\"/sites/jalnotia/ict/DatabaseDocumentatie/site_images/foreign_key.png\"  style=\"width:15px; margin-left:10px;\"/>");
            }
            else
            {
                keyField.Append("&nbsp;");
            }

            var nullField = new StringBuilder();
            if (row.IsNullable == true)
            {
                nullField.Append("&#10004;");
            }
            else
            {
                nullField.Append("-");
            }

            var columnField = new StringBuilder();
            columnField.Append(row.ColumnName);

            var dataField = new StringBuilder();
            dataField.Append(row.DataType);
            if (row.CharacterMaxLength != null)
            {
                string value = (row.CharacterMaxLength == -1 ? "max" : row.CharacterMaxLength.ToString());
                dataField.Append("(" + value + ")");
            }

            content.AppendLine($"<tr><td class=\"keyfield\">{keyField}</td><td class=\"columnfield\">{columnField}</td><td class=\"typefield\">{dataField}</td><td class=\"nullfield\">{nullField}</td><td>{row.Description.CreateHyperlinks()}</td></tr>");

            return content.ToString();
        }

        /// <summary>
        /// Without both names the diagram image is left out, which happens when HtmlReport closes
        /// the page after finding no rows.
        /// </summary>
        public static string TableFooter(string databaseName, string tableName)
        {
            var content = new StringBuilder();

            content.AppendLine("</table>");

            if (!string.IsNullOrEmpty(databaseName) && !string.IsNullOrEmpty(tableName))
            {
                content.AppendLine($"<img src=\"/sites/jalnotia/ict/DatabaseDocumentatie/{databaseName}/table_diagrams/{tableName}.png\" alt=\"Database diagram for {tableName}\" onerror=\"this.style.display='none'\" class=\"table_image\" />");
            }

            content.AppendLine("</div>");

            return content.ToString();
        }

        /// <summary>
        /// The select id gains a _production suffix in production, so the two environments get
        /// different ids.
        /// </summary>
        public static string MenuHeader(string databaseName, bool production)
        {
            var content = new StringBuilder();
            var productionEnvironment = production ? "_production" : "";
            content.AppendLine($"<img src=\"/sites/jalnotia/ict/DatabaseDocumentatie/site_images/database_40.png\" style=\"width:30px; vertical-align:middle;\" class=\"navigation_item\" id=\"{databaseName.ToLower()}\" /><select id=\"pageselect{productionEnvironment}\"></select>");
            return content.ToString();
        }

        /// <summary>
        /// Item ids are the lowercased table names, the same text TableHeader puts after table_ in
        /// its div id.
        /// </summary>
        public static string Navigation(IEnumerable<string> items)
        {
            var content = new StringBuilder();
            content.AppendLine("<div id=\"menu-introduction\">Introduction</div>");
            content.AppendLine("<div id=\"menu-tables\">Tables</div>");
            content.AppendLine("<ul id=\"navigation_menu\">");
            foreach (var item in items)
            {
                content.AppendLine($"<li class=\"navigation_item\" id=\"{item.ToLower()}\">{item}</li>");
            }
            content.AppendLine("</ul>");

            return content.ToString();
        }
    }
}
