/*
 * Builds the documentation of one SQL Server database as HTML text and as PDF and RTF files from a
 * single list of rows. The constructor checks the connection, and only if that succeeds loads the
 * column rows and the database-level name and description through DatabaseFactory. Both report
 * methods walk the same rows, which must arrive grouped by table: the first row of each group acts
 * as the table's heading and later rows as its columns. Failures in the report methods go into
 * Errors instead of being thrown.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using MigraDoc.RtfRendering;
using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    public class Database
    {
        private readonly DatabaseFactory _databaseFactory = new DatabaseFactory();
        /// <summary>
        /// Rows from DatabaseFactory.QueryResult; left null when the connection check fails.
        /// </summary>
        private readonly IEnumerable<QueryResultRow> _result;
        private string DatabaseName { get; }
        /// <summary>
        /// Stays null unless the database defines a non-empty name, so the PDF title falls back to
        /// DatabaseName.
        /// </summary>
        private string DatabaseReportName { get;  }
        /// <summary>
        /// Null when no description is defined; HtmlReport then writes an empty introduction.
        /// </summary>
        private string DatabaseReportDescription { get; }
        private string Server { get; }
        public List<string> Errors { get; }

        public Database(string server, string name)
        {
            Errors = new List<string>();

            Server = server;
            DatabaseName = name;
            
            CheckDatabase();

            // The queries run only after a successful connection test; exceptions from them are
            // not caught here and leave the constructor.
            if (Valid)
            {
                _result = _databaseFactory.QueryResult(Server, DatabaseName);

                var databaseLevelDocumentation = _databaseFactory.GetDatabaseLevelDocumentation(Server, DatabaseName);
                if (!string.IsNullOrEmpty(databaseLevelDocumentation.DatabaseName))
                {
                    DatabaseReportName = databaseLevelDocumentation.DatabaseName;
                }

                if (!string.IsNullOrEmpty(databaseLevelDocumentation.Description))
                {
                    DatabaseReportDescription = databaseLevelDocumentation.Description;
                }
            }
        }

        public bool Valid => Errors.Count == 0;

        private void CheckDatabase()
        {
            if (!_databaseFactory.ValidConnection(Server, DatabaseName))
            {
                Errors.Add("Cannot make a connection to the database. Please check the server and database name.");
            }
        }

        /// <summary>
        /// Assembles the page in two buffers, navigation and content, because the table list for
        /// the navigation is only complete after all rows have been walked. The production flag
        /// selects the diagram image path and the page select id. Email-like text anywhere in the
        /// result becomes a mailto link.
        /// </summary>
        public string HtmlReport(bool production)
        {
            try
            {
                var content = new StringBuilder();
                var navigationString = new StringBuilder();
                var databaseString = new StringBuilder();
                
                var tables = new List<string>();
                var tableName = "";

                #region Add navigation

                navigationString.Append(HtmlSnippets.MenuHeader(DatabaseName, production));

                #endregion

                #region Add database section

                databaseString.Append(HtmlSnippets.DatabaseDiv(DatabaseName, production));

                databaseString.Append(HtmlSnippets.DescriptionDiv(DatabaseReportDescription == null ? "" : DatabaseReportDescription.Replace("\n", "</br>")));


                #endregion

                #region  Create one section per table

                // For rows A1, A2, A3, B1, B2 this writes header A from A1's description, rows A2
                // and A3, footer A, header B, row B2 and, after the loop, footer B; a heading row
                // never appears as a column row.
                foreach (var row in _result)
                {
                    if (row.TableName != tableName)
                    {
                        if (!string.IsNullOrEmpty(tableName))
                        {
                            databaseString.Append(HtmlSnippets.TableFooter(DatabaseName, tableName));                            
                        }

                        databaseString.Append(HtmlSnippets.TableHeader(row.TableName, row.Description));
                        tableName = row.TableName;
                        // Collects each table name once, in row order, for the navigation list.
                        tables.Add(row.TableName);
                    }
                    else
                    {
                        databaseString.Append(HtmlSnippets.TableRow(row));
                    }
                }
                // Add last table footer
                databaseString.Append(HtmlSnippets.TableFooter(DatabaseName, tableName));                

                #endregion

                navigationString.Append(HtmlSnippets.Navigation(tables));

                content.AppendLine("<div id=\"database_documentation\">");
                // Navigation floats left in a fifth of the width and the tables fill the remaining
                // four fifths.
                content.Append($"<div style=\"width:20%;float:left;\">{navigationString}</div><div style=\"width:80%;float:right;\">{databaseString}</div>");
                content.AppendLine("</div>");

                content.Append(JavascriptSnippets.Menu());

                content.AppendLine(
                    "<link rel=\"stylesheet\" href=\"/sites/jalnotia/DatabaseDocumentatie/css/databasedocumentation.css\">");

                return content.ToString().MakeEmailLinks();
            }
            catch (Exception exception)
            {
                // Any failure, including a null _result when the connection check failed, is
                // recorded and yields an empty string.
                Errors.Add(exception.Message);
                return "";
            }
        }

        /// <summary>
        /// Builds one MigraDoc document with a contents section followed by a tables section, then
        /// renders it twice, to a PDF and to an RTF file, both named after DatabaseName in the
        /// output folder. Failures at any step are added to Errors and no exception leaves the
        /// method.
        /// </summary>
        public void CreatePdfReport(Configuration configuration)
        {
            try
            {
                // The title prefers the database's own report name.
                var document = PdfSnippets.CreateDocument(configuration, DatabaseReportName ?? DatabaseName);

                var tocSection =  document.AddSection().A4Section(document);
                // Replaces the 1.5 cm bottom margin set by A4Section, leaving more room at the
                // foot of the contents pages.
                tocSection.PageSetup.BottomMargin = Unit.FromCentimeter(2.0);

                PdfSnippets.AddPageHeader(configuration, tocSection, "pageHeader");

                tocSection.AddParagraph("Table of contents", "header1");
                
                PdfSnippets.AddIntroduction(document, tocSection, configuration, DatabaseReportDescription);

                PdfSnippets.AddDatabaseDiagram(document, tocSection, configuration);

                // Tables
                PdfSnippets.AddTitleToToc(tocSection, "Tables", OutlineLevel.Level1);

                // Placeholder; it is replaced by a table from TableHeader as soon as a row opens a
                // table.
                var table = new Table();
                var tableName = "";

                var tablesSection = document.AddSection().A4Section(document);
                tablesSection.PageSetup.LeftMargin = Unit.FromCentimeter(1);

                PdfSnippets.AddPageHeader(configuration, tablesSection, "pageHeaderTables");

                PdfSnippets.AddPageFooter(tablesSection);

                var i = 0;

                // Widest column name and data type text of the current table, used to size its
                // first columns and reset at each table change.
                var maxTableMemberLength = 0.0;
                var maxDataTypeLength = 0.0;

                // Total width handed to SetColumnsWidth; the description column receives whatever
                // the other columns leave of it.
                var pageWidth = 545;

                foreach (var row in _result)
                {
                    // On a table change the previous table is finished: widths set from its
                    // maxima, added to the tables section, listed in the contents, followed by its
                    // diagram and a page break. The new table's introduction comes from its first
                    // row, and the flag tells whether it is the first table.
                    if (row.TableName != tableName)
                    {
                        if (!string.IsNullOrEmpty(tableName))
                        {
                            table.SetColumnsWidth(maxTableMemberLength, maxDataTypeLength, pageWidth);

                            maxTableMemberLength = 0;
                            maxDataTypeLength = 0;

                            // LastSection is tablesSection here, because no section is added after
                            // it.
                            document.LastSection.Add(table);

                            PdfSnippets.AddTitleToToc(tocSection, tableName, OutlineLevel.Level2);

                            
                            PdfSnippets.AddTableDiagramPdf(document.LastSection, tableName, configuration);
                            document.LastSection.AddPageBreak();
                        }

                        PdfSnippets.AddTableIntroduction(tablesSection, row, string.IsNullOrEmpty(tableName));

                        table = PdfSnippets.TableHeader();

                        tableName = row.TableName;
                    }
                    else
                    {
                        var maxColumnNameLength = row.ColumnName.MaxPdfLength(configuration.DefaultFontName, configuration.DefaultFontSize);
                        // Measures the type as displayed: nvarchar with length 50 becomes
                        // "nvarchar(50)", length -1 becomes "nvarchar(max)", and a type with no
                        // length, such as int, stays "int".
                        var maxDataLength = $"{row.DataType}{(row.CharacterMaxLength != null ? "(" + (row.CharacterMaxLength == -1 ? "max" : row.CharacterMaxLength.ToString()) + ")" : "")}".MaxPdfLength(configuration.DefaultFontName, configuration.DefaultFontSize);

                        maxTableMemberLength = maxTableMemberLength > maxColumnNameLength ? maxTableMemberLength : maxColumnNameLength;
                        maxDataTypeLength = maxDataTypeLength > maxDataLength ? maxDataTypeLength : maxDataLength;

                        var newRow = table.AddRow();
                        // i counts detail rows across all tables without reset, so the alternating
                        // flag runs in one sequence through the whole document.
                        PdfSnippets.DetailRow(ref newRow, row, configuration, (++i)%2 == 0);
                    }
                }
                
                // The last table has no following table change to finish it, so the same steps run
                // here, without a page break.
                table.SetColumnsWidth(maxTableMemberLength, maxDataTypeLength, pageWidth);

                document.LastSection.Add(table);

                PdfSnippets.AddTitleToToc(tocSection, tableName, OutlineLevel.Level2);


                PdfSnippets.AddTableDiagramPdf(document.LastSection, tableName, configuration);

                // PDFsharp resolves no font by itself; the package's failsafe resolver serves them all.
                GlobalFontSettings.FallbackFontResolver ??= new FailsafeFontResolver();
                // Rendering reads the finished document, so every section must be complete before
                // this point.
                var renderer = new PdfDocumentRenderer(true) {Document = document};
                renderer.RenderDocument();
                renderer.PdfDocument.Save(configuration.OutputFolder + @"\" + DatabaseName + ".pdf");

                // Save document as rtf
                var rtf = new RtfDocumentRenderer();
                // The RTF file is rendered from the same document object as the PDF.
                rtf.Render(document, configuration.OutputFolder + @"\" + DatabaseName + ".rtf", null);
            }
            catch (Exception exception)
            {
                Errors.Add(exception.Message);
            }
        }

    }
}
