/*
 * Checks the PDF and RTF manuals. The first test writes blank PDF pages to use as diagrams, runs
 * the program and opens the PDF with PdfSharp to count its outlines, its pages and the pictures on
 * three of them. The RTF test only searches the text of the file. The last two tests call the
 * MigraDoc helpers CreateHyperlinkParagraph, AddTableIntroduction and AddTitleToToc directly.
 */
using System.IO;
using System.Linq;
using JALNOTIA.DatabaseDocumentatieGenerator.Model;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Fields;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Tests
{
    [Collection("Shop database")]
    public class PdfReportTests
    {
        private readonly ShopDatabase _database;

        public PdfReportTests(ShopDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void ThePdfManualHasCoverContentsIntroductionDiagramsAndTables()
        {
            var output = ProgramRunner.NewFolder();
            var log = ProgramRunner.NewFolder();
            var images = ProgramRunner.NewFolder();
            // One file is the diagram of the whole database and the other is the diagram of the
            // Product table. Sale gets no diagram file of its own.
            foreach (var diagram in new[] { Configuration.DatabaseDiagramName, "Product.pdf" })
            {
                var pdf = new PdfDocument();
                var page = pdf.AddPage();
                // Any small page will do: only whether the diagram ends up on a page is checked.
                page.Width = page.Height = XUnit.FromPoint(200);
                pdf.Save(Path.Combine(images, diagram));
            }

            ProgramRunner.Run("database=" + _database.Name, "server=localhost", "outputfolder=" + output, "logfolder=" + log, "imagefolder=" + images);

            // A run that succeeds must not write any file into the log folder.
            Assert.Empty(Directory.GetFiles(log));
            // The key, logo and cover pictures were removed again.
            Assert.Equal(new[] { ".html", ".pdf", ".rtf" }, Directory.GetFiles(output).Select(Path.GetExtension).OrderBy(e => e));
            // Import mode is enough to read the outlines, the information and the resources of the
            // pages.
            var document = PdfReader.Open(Path.Combine(output, _database.Name + ".pdf"), PdfDocumentOpenMode.Import);
            // The title must contain the documented database name in lower case.
            Assert.Equal("Documentation for database shop manual", document.Info.Title);
            Assert.Equal(new[] { "Introduction", "Database diagram", "Tables" }, document.Outlines.Select(outline => outline.Title));
            // The Tables outline holds one child outline for each table, in report order.
            Assert.Equal(new[] { "Product", "sale" }, document.Outlines[2].Outlines.Select(outline => outline.Title));
            Assert.Equal(6, document.PageCount);
            // The cover picture; the logo, a key icon and the diagram on the page of Product; the
            // logo and both key icons on the page of sale.
            Assert.Equal(new[] { 1, 3, 3 }, new[] { 0, 4, 5 }.Select(page => XObjects(document.Pages[page])));
        }

        [Fact]
        public void TheRtfManualHoldsTheTablesAndColumns()
        {
            var output = ProgramRunner.NewFolder();

            ProgramRunner.Run("database=" + _database.Name, "server=localhost", "outputfolder=" + output, "logfolder=" + ProgramRunner.NewFolder());

            var rtf = File.ReadAllText(Path.Combine(output, _database.Name + ".rtf"));
            // The file must begin with the standard RTF header group.
            Assert.StartsWith(@"{\rtf1", rtf);
            // The column type appears in the form PostgreSQL gives it, with the length in
            // brackets.
            foreach (var text in new[] { "Product", "sale", "product_id", "sold_on", "character varying(50)", "Name shown in the shop." })
            {
                Assert.Contains(text, rtf);
            }
        }

        [Fact]
        public void DescriptionsLinkToWebAddressesAndBookmarks()
        {
            var paragraph = "See https://example.com/shop. and [Product] here".CreateHyperlinkParagraph();
            var links = paragraph.Elements.OfType<Hyperlink>().ToList();

            Assert.Equal(2, links.Count);
            // A full stop at the end of a web address is left out of the link.
            Assert.Equal((HyperlinkType.Web, "https://example.com/shop"), (links[0].Type, links[0].Filename));
            // The full stop after a web address keeps the space before the next word.
            Assert.Equal(". ", ((Text)paragraph.Elements[2]).Content);
            // A table name in square brackets becomes a local link to the bookmark named with that
            // table name in lower case.
            Assert.Equal((HyperlinkType.Local, "product"), (links[1].Type, links[1].BookmarkName));
        }

        [Fact]
        public void ATableOfContentsEntryRefersToTheTablesBookmark()
        {
            var section = new Document().AddSection();
            // AddTableIntroduction places the bookmark of the table, and AddTitleToToc adds a
            // contents entry that points at it.
            PdfSnippets.AddTableIntroduction(section, new QueryResultRow { TableName = "Product" }, false);
            PdfSnippets.AddTitleToToc(section, "Product", OutlineLevel.Level2);

            var paragraphs = section.Elements.OfType<Paragraph>().ToList();
            var bookmark = paragraphs[0].Elements.OfType<BookmarkField>().Single();
            var pageReference = paragraphs[1].Elements.OfType<Hyperlink>().Single().Elements.OfType<PageRefField>().Single();
            // The page reference in the contents entry only resolves if its name equals the name
            // of the bookmark.
            Assert.Equal(bookmark.Name, pageReference.Name);
        }

        private static int XObjects(PdfPage page)
        {
            // Counts the external objects, images and embedded PDF pages alike, that the resources
            // of the page declare. A page with no XObject dictionary counts as 0.
            return page.Resources.Elements.GetDictionary("/XObject")?.Elements.Count ?? 0;
        }
    }
}
