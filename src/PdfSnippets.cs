/*
 * Builds the MigraDoc document that describes a database: the cover page, named paragraph styles,
 * page headers and footers, table-of-contents entries, per-table headings, column tables and
 * diagrams. CreateDocument must run first, because it calls DefineStyles and every later method
 * refers to the style names registered there. Callers add sections and pass a separate
 * table-of-contents section to AddIntroduction and AddDatabaseDiagram, which put a heading in
 * their own new section and a linked entry in that contents section. Bookmarks set on headings are
 * the targets of the contents hyperlinks and page-reference fields, so both names must match
 * exactly.
 */
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using System;
using System.IO;
using System.Text;
using Bitmap = System.Drawing.Bitmap;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    public static class PdfSnippets
    {
        /// <summary>
        /// Defines the styles used to format the MigraDoc document.
        /// </summary>
        private static void DefineStyles(Document document, Configuration configuration)
        {


            // Get the predefined style Normal.
            Style style = document.Styles["Normal"];
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            style.ParagraphFormat.Font.Name = configuration.DefaultFontName;
            // Every added style below sizes itself relative to this default size, so changing
            // DefaultFontSize scales the whole document.
            style.ParagraphFormat.Font.Size = configuration.DefaultFontSize;

            // StandardTextCustom
            document.Styles.AddStyle("standardtext", "Normal");
            // Default paragraph layout
            document.Styles["standardtext"].ParagraphFormat.LineSpacingRule = LineSpacingRule.OnePtFive;

            // ReportTitle
            document.Styles.AddStyle("reportTitle", "Normal");
            // Title text is white, bold and 10 points larger than the default, e.g. a default of
            // 10 gives 20; it is drawn over the cover image placed in CreateDocument.
            Style reportTitle = document.Styles["reportTitle"];
            reportTitle.ParagraphFormat.Font.Color = Color.FromRgb(255, 255, 255);
            reportTitle.ParagraphFormat.Font.Size = configuration.DefaultFontSize + 10;
            reportTitle.ParagraphFormat.Font.Bold = true;
            reportTitle.ParagraphFormat.PageBreakBefore = false;
            reportTitle.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            // Plain numbers here are points; CreateDocument later replaces this SpaceBefore with 7
            // cm on the title paragraph itself.
            reportTitle.ParagraphFormat.SpaceBefore = 60;
            reportTitle.ParagraphFormat.SpaceAfter = 20;

            // ReportSubTitle 
            document.Styles.AddStyle("reportSubTitle", "Normal");
            Style reportSubTitle = document.Styles["reportSubTitle"];
            // Subtitle is 4 points larger than the default and also white, so it sits on the cover
            // image beneath the title.
            reportSubTitle.ParagraphFormat.Font.Size = configuration.DefaultFontSize + 4;
            reportSubTitle.ParagraphFormat.Font.Bold = false;
            reportSubTitle.ParagraphFormat.Font.Italic = false;
            reportSubTitle.ParagraphFormat.Font.Color = Color.FromRgb(255, 255, 255);
            reportSubTitle.ParagraphFormat.PageBreakBefore = false;
            reportSubTitle.ParagraphFormat.Alignment = ParagraphAlignment.Left;

            // PageHeader 
            document.Styles.AddStyle("pageHeader", "Normal");
            Style pageHeader = document.Styles["pageHeader"];
            pageHeader.Font.Size = configuration.DefaultFontSize + 2;
            pageHeader.Font.Bold = false;
            pageHeader.ParagraphFormat.PageBreakBefore = false;
            // The right-aligned tab stop at 18 cm lets text after a tab sit against the right edge
            // of the header; pageHeaderTables does the same at 19 cm.
            pageHeader.ParagraphFormat.AddTabStop("18cm", TabAlignment.Right, TabLeader.Spaces);
            pageHeader.ParagraphFormat.Borders.Bottom.Width = 0;

            // PageHeaderTables
            document.Styles.AddStyle("pageHeaderTables", "Normal");
            Style pageHeaderTables = document.Styles["pageHeaderTables"];
            pageHeaderTables.Font.Size = configuration.DefaultFontSize + 2;
            pageHeaderTables.Font.Bold = false;
            pageHeaderTables.ParagraphFormat.PageBreakBefore = false;
            pageHeaderTables.ParagraphFormat.AddTabStop("19cm", TabAlignment.Right, TabLeader.Spaces);
            pageHeaderTables.ParagraphFormat.Borders.Bottom.Width = 0;

            // PageFooter
            document.Styles.AddStyle("pageFooter", "Normal");
            Style pageFooter = document.Styles["pageFooter"];
            pageFooter.Font.Size = configuration.DefaultFontSize;
            pageFooter.Font.Bold = false;
            pageFooter.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            pageFooter.ParagraphFormat.PageBreakBefore = false;
            // Zero top border width keeps a footer line from showing.
            pageFooter.ParagraphFormat.Borders.Top.Width = Unit.FromCentimeter(0);

            // Header1
            document.Styles.AddStyle("header1", "Normal");
            Style header1 = document.Styles["header1"];
            // Level-one headings are 6 points above the default and level-two headings 2 points
            // above, both bold with 0.2 cm after.
            header1.Font.Size = configuration.DefaultFontSize + 6;
            header1.Font.Bold = true;
            header1.ParagraphFormat.PageBreakBefore = false;
            header1.ParagraphFormat.SpaceAfter = Unit.FromCentimeter(0.2);

            // Header2
            document.Styles.AddStyle("header2", "Normal");
            Style header2 = document.Styles["header2"];
            header2.Font.Size = configuration.DefaultFontSize + 2;
            header2.Font.Bold = true;
            header2.ParagraphFormat.PageBreakBefore = false;
            header2.ParagraphFormat.SpaceAfter = Unit.FromCentimeter(0.2);

            // Title description
            document.Styles.AddStyle("tableDescription", "standardtext");
            Style tableDescription = document.Styles["tableDescription"];
            tableDescription.Font.Size = configuration.DefaultFontSize;
            tableDescription.Font.Bold = false;
            tableDescription.ParagraphFormat.PageBreakBefore = false;
            tableDescription.ParagraphFormat.SpaceAfter = Unit.FromCentimeter(0.2);

            // Table header
            document.Styles.AddStyle("tableHeader", "standardtext");
            Style tableHeader = document.Styles["tableHeader"];
            tableHeader.Font.Size = configuration.DefaultFontSize;
            tableHeader.Font.Bold = true;
            tableHeader.ParagraphFormat.PageBreakBefore = false;
            // White header text pairs with the dark shading that TableHeader sets on each header
            // cell.
            tableHeader.ParagraphFormat.Font.Color = Color.FromRgb(255, 255, 255);
            tableHeader.ParagraphFormat.Borders.Width = Unit.Zero;

            // Table cell
            document.Styles.AddStyle("tableCell", "standardtext");
            Style tableCell = document.Styles["tableCell"];
            tableCell.Font.Size = configuration.DefaultFontSize;
            tableCell.Font.Bold = false;
            tableCell.ParagraphFormat.PageBreakBefore = false;

            // Image
            document.Styles.AddStyle("image", "Normal");
            Style image = document.Styles["image"];
            // Centred image paragraphs are used by AddTableDiagramPdf, AddTableDiagram and
            // AddDatabaseDiagram.
            image.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            image.ParagraphFormat.PageBreakBefore = false;
            image.ParagraphFormat.SpaceBefore = Unit.FromCentimeter(0.5);
            image.ParagraphFormat.Borders.Distance = Unit.Zero; // Set border distance to 0
            image.ParagraphFormat.KeepTogether = true; // Keep the paragraph together
        }

        /// <summary>
        /// Creates the document with its cover page.
        /// </summary>
        public static Document CreateDocument(Configuration configuration, string databaseName)
        {
            // Create a new MigraDoc document
            Document document = new Document
            {
                Info =
                {
                    Title = "Documentation for database " + databaseName.ToLower(),
                    Subject = "Shows all the tables and columns in this database.",
                    Author = "JALNOTIA"
                }
            };

            // Styles must be registered before any paragraph below names them.
            DefineStyles(document, configuration);

            Section section = document.AddSection().A4Section(document);
            // Zero top and left margins let the cover image, placed at 0,0 relative to the margin,
            // start at the page corner.
            section.PageSetup.TopMargin = 0;
            section.PageSetup.LeftMargin = 0;

            // cover.png must exist in OutputFolder; the path is joined with a backslash.
            Image image = section.AddImage(configuration.OutputFolder + "\\cover.png");
            // Only the height is given; with the aspect ratio locked the width follows from the
            // image file.
            image.Height = "30cm";
            image.LockAspectRatio = true;
            image.RelativeVertical = RelativeVertical.Line;
            image.RelativeHorizontal = RelativeHorizontal.Margin;
            image.Top = 0;
            image.Left = 0;
            // WrapStyle.Through lets the following paragraphs flow over the image, so the title
            // and date are printed on top of the cover.
            image.WrapFormat.Style = WrapStyle.Through;


            // Create title
            Paragraph title = section.AddParagraph("Documentation " + databaseName + " database", "reportTitle");
            // This 7 cm spacing overrides the 60 point SpaceBefore of the reportTitle style and
            // sets how far down the cover the title appears.
            title.Format.SpaceBefore = Unit.FromCentimeter(7);
            title.Format.LeftIndent = Unit.FromCentimeter(3);

            // Create sub title
            Paragraph subTitel = section.AddParagraph(string.Format("{0:MMMM d, yyyy}", DateTime.Now), "reportSubTitle");
            // Same 3 cm indent as the title so both line up; the subtitle text is today's date as
            // full month name, day and four-digit year in the current culture.
            subTitel.Format.LeftIndent = Unit.FromCentimeter(3);

            return document;
        }

        #region Tables

        /// <summary>
        /// Creates table header with columns
        /// </summary>
        public static Table TableHeader()
        {
            // Create the item table
            Table table = new Table
            {
                Borders =
                {
                    Width = 0.75
                },
                TopPadding = 5
            };

            // Columns
            table.AddColumn(Unit.FromCentimeter(0.5)).Format.Alignment = ParagraphAlignment.Left;
            // The five widths add up to 19 cm: a narrow icon column, then name, type, a centred
            // nullable column and the description.
            table.AddColumn(Unit.FromCentimeter(6)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(8)).Format.Alignment = ParagraphAlignment.Left;

            // Table header
            Row tableHeaderRow = table.AddRow();

            // Visible
            Cell cell0 = tableHeaderRow.Cells[0];
            // Header cell 0 gets no text; it sits above the key icons that DetailRow places in the
            // first column.
            cell0.Style = "tableHeader";
            // All five header cells use the same shading and hidden borders, with white bold text
            // from the tableHeader style.
            cell0.Shading.Color = Color.FromRgb(02, 65, 121);
            cell0.Borders.Visible = false;

            // Column header
            Cell cell1 = tableHeaderRow.Cells[1];
            cell1.Style = "tableHeader";
            cell1.Shading.Color = Color.FromRgb(02, 65, 121);
            cell1.Borders.Visible = false;
            cell1.AddParagraph("Column");

            // Type header
            Cell cell2 = tableHeaderRow.Cells[2];
            cell2.Style = "tableHeader";
            cell2.Shading.Color = Color.FromRgb(02, 65, 121);
            cell2.Borders.Visible = false;
            cell2.AddParagraph("Type");

            // Nullable header
            Cell cell3 = tableHeaderRow.Cells[3];
            cell3.Style = "tableHeader";
            cell3.Shading.Color = Color.FromRgb(02, 65, 121);
            cell3.Borders.Visible = false;
            cell3.AddParagraph("Nullable");
            cell3.Format.Alignment = ParagraphAlignment.Center;

            // Description header
            Cell cell4 = tableHeaderRow.Cells[4];
            cell4.Style = "tableHeader";
            cell4.Shading.Color = Color.FromRgb(02, 65, 121);
            cell4.AddParagraph("Description");
            cell4.Borders.Visible = false;

            // The table holds only the header row; the caller adds one row per column and fills it
            // with DetailRow.
            return table;
        }

        /// <summary>
        /// Add a cell/row to the indicated table
        /// </summary>
        public static void DetailRow(ref Row tableRow, QueryResultRow resultRow, Configuration configuration, bool evenRow)
        {
            // Key icons are 10 points wide with a locked aspect ratio and pushed 2 points down to
            // sit on the text line.
            int imageSize = 10;
            int imageVerticalAdjustmentInPoints = 2;

            // Choose style
            string style = "tableCell";

            // Cells 0 to 4 are indexed directly, so the row must come from a table with five
            // columns such as the one TableHeader builds.
            tableRow.Cells[0].Borders.Visible = false;
            tableRow.Cells[0].Style = style;
            tableRow.Cells[0].VerticalAlignment = VerticalAlignment.Top;
            // Comparing with true treats a null flag as false; a primary key takes precedence, so
            // a column that is both shows only the primary key icon, and a column that is neither
            // leaves cell 0 empty.
            if (resultRow.PrimaryKey == true)
            {
                // The icon files are PDFs read from OutputFolder.
                Image image = tableRow.Cells[0].AddImage(configuration.OutputFolder + "\\primary_key.pdf");
                image.Width = Unit.FromPoint(imageSize);
                image.LockAspectRatio = true;
                image.Top = imageVerticalAdjustmentInPoints;
            }
            else if (resultRow.ForeignKey == true)
            {
                Image image = tableRow.Cells[0].AddImage(configuration.OutputFolder + "\\foreign_key.pdf");
                image.Width = Unit.FromPoint(imageSize);
                image.LockAspectRatio = true;
                image.Top = imageVerticalAdjustmentInPoints;
            }

            tableRow.Cells[1].Style = style;
            tableRow.Cells[1].AddParagraph(resultRow.ColumnName);

            StringBuilder sBtype = new StringBuilder();
            sBtype.Append(resultRow.DataType);
            // A length of -1 is shown as max, other values in brackets, e.g. nvarchar with 50
            // gives nvarchar(50) and with -1 gives nvarchar(max); a null length leaves the bare
            // type.
            if (resultRow.CharacterMaxLength != null)
            {
                string maxLength = resultRow.CharacterMaxLength == -1 ? "max" : resultRow.CharacterMaxLength.ToString();
                sBtype.Append("(" + maxLength + ")");
            }

            tableRow.Cells[2].Style = style;
            tableRow.Cells[2].AddParagraph(sBtype.ToString());

            tableRow.Cells[3].Style = style;
            tableRow.Cells[3].Format.Alignment = ParagraphAlignment.Center;
            // Nullable columns get the character in Wingdings, others a dash; a null flag counts
            // as not nullable.
            if (resultRow.IsNullable == true)
            {
                tableRow.Cells[3].AddParagraph("ü").Format.Font.Name = "Wingdings";
            }
            else
            {
                tableRow.Cells[3].AddParagraph("-");
            }

            Paragraph paragraph = resultRow.Description.CreateHyperlinkParagraph(40);
            // The description paragraph comes from the CreateHyperlinkParagraph extension and is
            // restyled here so it matches the other cells.
            paragraph.Style = "standardtext";
            tableRow.Cells[4].Add(paragraph);

            // Shading is applied only when evenRow is false, so the caller alternates the flag to
            // stripe the table; every cell's border width is set to zero.
            foreach (Cell cell in tableRow.Cells)
            {
                if (!evenRow)
                {
                    cell.Shading.Color = Color.FromRgb(181, 181, 181);
                }
                cell.Borders.Width = 0;
            }
        }
        #endregion

        #region Customised functions
        public static void AddPageHeader(Configuration configuration, Section section, string style = "pageHeader")
        {
            // Primary headers apply to the pages of this section only, so each section that wants
            // a logo header needs its own call.
            Paragraph header = section.Headers.Primary.AddParagraph(); // Creates a header paragraph
            header.Style = style;
            // The negative 12 point space before pulls the logo up towards the top of the page.
            header.Format.SpaceBefore = -(float)Unit.FromPoint(12);
            AddLogoToPage(header, configuration);
        }

        private static void AddLogoToPage(Paragraph header, Configuration configuration)
        {
            // The logo PDF must exist in OutputFolder; it is 1.5 cm high with its width following
            // from the locked aspect ratio.
            Image image = header.AddImage(configuration.OutputFolder + "\\Logo research institute.pdf");
            image.Height = "1.5cm";
            image.LockAspectRatio = true;
            // A negative 0.2 cm indent shifts the header paragraph slightly left of the margin.
            header.Format.LeftIndent = -(float)Unit.FromCentimeter(0.2);
        }

        public static void AddPageFooter(Section section)
        {
            Paragraph footer = section.Footers.Primary.AddParagraph();
            // The negative 20 point space before moves the footer up; the leading newline below
            // then pushes the text down one line.
            footer.Format.SpaceBefore = -(float)Unit.FromPoint(20);
            footer.Style = "pageFooter";

            // The page and page-count fields are filled in at render time, giving text like Page 3
            // of 12.
            footer.AddText("\nPage ");
            footer.AddPageField();
            footer.AddText(" of ");
            footer.AddNumPagesField();
        }

        public static void AddTitleToToc(Section section, string title, OutlineLevel level)
        {
            // Create title in table of contents
            Paragraph paragraph = section.AddParagraph();
            // Contents entries use the tableCell style, so they share the table font size and line
            // spacing.
            paragraph.Style = "tableCell";
            if (level == OutlineLevel.Level1)
            {
                // The right-aligned tab at 18.5 cm with a dot leader puts the page number at the
                // right with dots leading to it.
                paragraph.Format.AddTabStop("18.5cm", TabAlignment.Right, TabLeader.Dots);
                // Level-one links use the title unchanged, so it must equal the bookmark text set
                // on the heading, such as Tables, Introduction or Database diagram.
                Hyperlink hyperlink = paragraph.AddHyperlink(title);
                hyperlink.AddText(title + "\t");
                hyperlink.AddPageRefField(title);
            }
            else
            {
                // The extra left tab at 0.5 cm, reached by the leading tab in the text, indents
                // second-level entries under their parent.
                paragraph.Format.AddTabStop("0.5cm", TabAlignment.Left);
                paragraph.Format.AddTabStop("18.5cm", TabAlignment.Right, TabLeader.Dots);
                // The link target and the page reference are lowercased to match the bookmark set
                // in AddTableIntroduction.
                Hyperlink hyperlink = paragraph.AddHyperlink(title.ToLower());
                hyperlink.AddText("\t" + title + "\t");
                hyperlink.AddPageRefField(title.ToLower());
            }
        }

        public static void AddTableIntroduction(Section section, QueryResultRow row, bool showFirstLevel)
        {
            // Add title level 1
            if (showFirstLevel)
            {
                // Pass showFirstLevel as true only for the first table; otherwise the Tables
                // heading and its bookmark appear again.
                Paragraph level1 = section.AddParagraph("Tables", "header1");
                level1.AddBookmark("Tables");
                level1.Format.OutlineLevel = OutlineLevel.Level1; // Make visible in table of contents
            }

            // Add title level 2
            Paragraph level2 = section.AddParagraph(row.TableName, "header2");
            // The bookmark is lowercased, and AddTitleToToc lowercases the link target and page
            // reference for level two to match it.
            level2.AddBookmark(row.TableName.ToLower());
            level2.Format.OutlineLevel = OutlineLevel.Level2; // Make visible in table of contents

            // Add table description
            if (!string.IsNullOrEmpty(row.Description))
            {
                // The description paragraph is added only when the description has text; an empty
                // description leaves only the heading.
                Paragraph description = row.Description.CreateHyperlinkParagraph();
                description.Style = "tableDescription";
                section.Add(description);
            }
        }

        public static void AddTableDiagramPdf(Section section, string table, Configuration configuration)
        {
            // Both this method and AddTableDiagram return without adding anything when no image
            // folder is configured or the diagram file is missing.
            if (string.IsNullOrEmpty(configuration.ImageFolder))
            {
                return;
            }

            // The diagram path is the image folder, a forward slash, the table name and .pdf.
            string tableDiagram = configuration.ImageFolder + "/" + table + ".pdf";
            if (!File.Exists(tableDiagram))
            {
                return;
            }

            // MigraDoc reads the file from the image Name at render time, so the path string is
            // all that is stored here.
            Image image = new Image
            {
                Name = tableDiagram
            };

            // The diagram is scaled to 70 percent of its natural size, then limited to the page as
            // GetResizedImage describes.
            image = GetResizedImage(tableDiagram, section, image, 70);

            Paragraph imageParagraph = new Paragraph
            {
                Style = "image"
            };
            // Wrapping the image in a paragraph with the image style centres it and keeps it
            // together with 0.5 cm above.
            imageParagraph.Add(image);
            section.Add(imageParagraph);
        }

        private static Image GetResizedImage(string tableDiagram, Section section, Image image, int scale = 80)
        {
            // Opens the file with PdfSharp only to read its size in points; the XImage is disposed
            // when the method returns.
            bool resized = false;
            using PdfSharp.Drawing.XImage ximage = PdfSharp.Drawing.XImage.FromFile(tableDiagram);
            // Sizes are scaled by percent, e.g. a 1000 by 500 point image at scale 80 gives 800 by
            // 400.
            double width = ximage.PointWidth * scale / 100;
            double height = ximage.PointHeight * scale / 100;
            // A taller-than-wide image is limited to the page height minus 300 points; any other
            // image is limited to the page width minus 50 points.
            if (height > width)
            {
                if (height > section.PageSetup.PageHeight - 300)
                {
                    height = section.PageSetup.PageHeight - 300;
                    // Zeroing the other dimension means only the limited one is set below, and the
                    // locked aspect ratio derives the other. For example, with a 595 point page
                    // width, 800 by 400 becomes a width of 545 and no explicit height.
                    width = 0;
                    resized = true;
                }
            }
            else if (width > (section.PageSetup.PageWidth - 50))
            {
                width = section.PageSetup.PageWidth - 50;
                height = 0;
                resized = true;
            }

            if (resized)
            {
                if (width > 0)
                {
                    image.Width = Unit.FromPoint(width);
                }
                if (height > 0)
                {
                    image.Height = Unit.FromPoint(height);
                }
            }
            else
            {
                // An image that fits keeps its scaled width only, e.g. 420 points, and the height
                // follows from the locked ratio.
                image.Width = Unit.FromPoint(width);
            }

            // The image is changed in place as well as returned, so callers may ignore the return
            // value.
            image.LockAspectRatio = true;

            return image;
        }

        public static void AddTableDiagram(Section section, string table, Configuration configuration)
        {
            if (string.IsNullOrEmpty(configuration.ImageFolder))
            {
                return;
            }

            // The file extension comes from the configured ImageType, so only one format is looked
            // up per run.
            string databaseDiagram = configuration.ImageFolder + "/" + table + "." + configuration.ImageType;
            if (!File.Exists(databaseDiagram))
            {
                return;
            }

            // The bitmap is opened only to read its pixel size and resolution, then disposed
            // before the method returns.
            using (Bitmap bitmap = new Bitmap(databaseDiagram))
            {
                // Size in inches (rounded), multiplied with 2.54 to get cm
                double widthCentimeter = Math.Round((bitmap.Width / bitmap.HorizontalResolution)) * 2.54;
                // The rounding happens in inches before converting, e.g. 250 pixels at 96 dpi is
                // 2.6 inches, rounded to 3, giving 7.62 cm.
                double heightCentimeter = Math.Round((bitmap.Height / bitmap.VerticalResolution)) * 2.54;

                // Paragraph to be center
                Paragraph imageParagraph = new Paragraph
                {
                    Style = "image"
                };

                Image image = imageParagraph.AddImage(databaseDiagram);

                bool changedBoth = false;
                // Height is checked first: a too-tall image gets a height 3 cm below the maximum
                // and the width check is skipped, so only one dimension is ever set.
                if (heightCentimeter > configuration.MaxHeightTableDiagram)
                {
                    image.Height = Unit.FromCentimeter(configuration.MaxHeightTableDiagram - 3);
                    image.LockAspectRatio = true;
                    changedBoth = true;
                }

                // A too-wide image gets a width 2 cm below the maximum; an image within both
                // limits keeps its natural size.
                if (!changedBoth && widthCentimeter > configuration.MaxWidthTableDiagram)
                {
                    image.Width = Unit.FromCentimeter(configuration.MaxWidthTableDiagram - 2);
                    image.LockAspectRatio = true;
                }

                section.Add(imageParagraph);
            }
        }

        public static void AddDatabaseDiagram(Document document, Section sectionToc, Configuration configuration)
        {
            if (string.IsNullOrEmpty(configuration.ImageFolder))
            {
                return;
            }

            // The diagram file name is a fixed name from Configuration, joined to the image folder
            // with a backslash.
            string databaseDiagram = configuration.ImageFolder + "\\" + Configuration.DatabaseDiagramName;
            if (!File.Exists(databaseDiagram))
            {
                return;
            }

            // The diagram gets its own A4 section with the same logo header and page footer as the
            // other body sections.
            Section section = document.AddSection().A4Section(document);
            AddPageHeader(configuration, section);
            AddPageFooter(section);

            // Create title in table of content and on page
            Paragraph level1 = section.AddParagraph("Database diagram", "header1");
            // The bookmark text must equal the title passed to AddTitleToToc below, which uses it
            // unchanged as the link target.
            level1.AddBookmark("Database diagram");
            level1.Format.OutlineLevel = OutlineLevel.Level1; // Make visible in table of contents

            // Add image
            Paragraph image = section.AddParagraph("", "image");
            Image databaseImage = image.AddImage(databaseDiagram);
            // The diagram is sized against the page setup of the contents section at the default
            // 80 percent; the image is changed in place, so the return value is not needed.
            GetResizedImage(databaseDiagram, sectionToc, databaseImage);

            // Adding the contents entry last means the entry is written only when the diagram file
            // exists.
            AddTitleToToc(sectionToc, "Database diagram", OutlineLevel.Level1);
        }

        public static void AddIntroduction(Document document, Section sectionToc, Configuration configuration, string description)
        {
            // Without a description no section and no contents entry are created.
            if (string.IsNullOrEmpty(description))
            {
                return;
            }

            Section section = document.AddSection().A4Section(document);
            AddPageHeader(configuration, section);
            AddPageFooter(section);
            Paragraph level1 = section.AddParagraph("Introduction", "header1");
            level1.AddBookmark("Introduction");
            level1.Format.OutlineLevel = OutlineLevel.Level1; // Make visible in table of contents

            // Add introduction text
            Paragraph descriptionParagraph = description.CreateHyperlinkParagraph();
            // The standardtext style replaces whatever style the extension set, giving 1.5 line
            // spacing.
            descriptionParagraph.Style = "standardtext";
            section.Add(descriptionParagraph);

            // The contents title must equal the bookmark text Introduction set above.
            AddTitleToToc(sectionToc, "Introduction", OutlineLevel.Level1);
        }
        #endregion
    }
}
