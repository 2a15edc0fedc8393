/*
 * Extension helpers for the report builders: tolerant parsing of text into numbers and booleans,
 * A4 page setup, turning plain text into MigraDoc paragraphs or HTML with links, and text width
 * measurement for sizing table columns. The parsing helpers return null instead of throwing, and
 * MaxPdfLength feeds the running maxima that SetColumnsWidth turns into column widths.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using Font = System.Drawing.Font;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    public static class Extensions
    {

        /// <summary>
        /// Null, empty or unparsable text, including numbers beyond int range, gives null; "12"
        /// gives 12.
        /// </summary>
        public static int? ToSafeInt(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (int.TryParse(value, out var toSafeInt))
            {
                return toSafeInt;
            }

            return null;

        }

        /// <summary>
        /// "0" and "no" become false, "1" and "yes" true, with yes and no in any case; anything
        /// else goes to bool.TryParse, so "True" parses while "2" gives null.
        /// </summary>
        public static bool? ToSafeBool(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (value == "0" || value.ToLower() == "no")
            {
                value = "false";
            }
            
            if (value == "1" || value.ToLower() == "yes")
            {
                value = "true";
            }

            if (bool.TryParse(value, out var toSafeBool))
            {
                return toSafeBool;
            }

            return null;
        }

        public static Section A4Section(this Section section, Document document)
        {
            // Cloning gives the section its own page setup, so the changes below and those made
            // later by callers leave the document default untouched.
            section.PageSetup = document.DefaultPageSetup.Clone();
            section.PageSetup.PageFormat = PageFormat.A4;
            section.PageSetup.PageWidth = Unit.FromPoint(595);   // A4 format: 595pt
            section.PageSetup.PageHeight= Unit.FromPoint(842);   // A4 format: 842pt
            section.PageSetup.TopMargin = Unit.FromCentimeter(2.5);
            section.PageSetup.LeftMargin = Unit.FromCentimeter(1);
            section.PageSetup.RightMargin = Unit.FromCentimeter(1);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(1.5);
            return section;
        }

        /// <summary>
        /// Splits on single spaces and turns each word into plain text, a web link or a local
        /// bookmark link, each followed by a space. A word starting with "http" can hold line
        /// breaks, since only spaces split it: the part before the first break is the URL and the
        /// rest is added as plain text on new lines. A trailing period is moved out of the link as
        /// ". ". A word like "[Orders]" links to bookmark "orders" and shows "Orders".
        /// </summary>
        public static Paragraph CreateHyperlinkParagraph(this string text, int wordMaxSize = -1)
        {
            var elements = text.Split(' ');

            var paragraph = new Paragraph();

            foreach (var element in elements)
            {
                if (element.StartsWith("http"))
                {
                    var endOfUrls = element.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    var url = endOfUrls[0];
                    var endString = " ";
                    if (url.EndsWith("."))
                    {
                        url = url.Substring(0, endOfUrls[0].Length - 1);
                        endString = ". ";
                    }
                    var hyperlink = new Hyperlink
                    {
                        Filename = url,
                        Type = HyperlinkType.Web
                    };
                    var formattedText = new FormattedText();
                    // With the default wordMaxSize of -1 the shown URL is left unbroken.
                    formattedText.AddText(url.BreakLongWords(wordMaxSize).Trim());
                    formattedText.Color = Colors.Blue;
                    formattedText.Underline = Underline.Single;
                    hyperlink.Add(formattedText);
                    paragraph.Add(hyperlink);
                    paragraph.AddText(endString);
                    if (endOfUrls.Length > 1)
                    {
                        for (var i = 1; i < endOfUrls.Length; i++)
                        {
                            paragraph.AddText(Environment.NewLine + endOfUrls[i]);
                        }
                        paragraph.AddText(" ");
                    }
                }
                else if (element.StartsWith("[") && element.EndsWith("]"))
                {
                    var bookmarkValue = element.Replace("[", "").Replace("]", "");
                    var hyperlink = new Hyperlink
                    {
                        Name = bookmarkValue.ToLower(),
                        Type = HyperlinkType.Local
                    };
                    var formattedText = new FormattedText();
                    formattedText.AddText(bookmarkValue);
                    formattedText.Color = Colors.Blue;
                    formattedText.Underline = Underline.Single;
                    hyperlink.Add(formattedText);
                    paragraph.Add(hyperlink);
                    paragraph.AddText(" ");
                }
                else
                {
                    paragraph.AddText(element + " ");
                }
            }
            return paragraph;
        }

        /// <summary>
        /// Inserts spaces into words of at least maxLength characters; -1 disables this. The first
        /// break comes after maxLength + 1 characters and later ones after every maxLength: with
        /// maxLength 3, "abcdefg" becomes "abcd efg". The result keeps a trailing space, and the
        /// single-pass replacement turns each pair of spaces into one.
        /// </summary>
        public static string BreakLongWords(this string line, int maxLength = 40)
        {
            var originalWords = line.Split(' ');

            var newString = new StringBuilder();

            foreach (var word in originalWords)
            {
                // Exactly maxLength characters already counts as long.
                if (maxLength != -1 && word.Length >= maxLength)
                {
                    var wordWithWhiteSpace = new StringBuilder();
                    var length = 0;
                    foreach (var character in word)
                    {
                        if (length >= maxLength)
                        {
                            wordWithWhiteSpace.Append($"{character} ");
                            length = 0;
                        }
                        else
                        {
                            wordWithWhiteSpace.Append(character);
                        }
                        length++;
                    }
                    newString.Append($"{wordWithWhiteSpace} ");
                }
                else
                {
                    newString.Append(word + " ");
                }
            }
            return newString.ToString().Replace("  "," ");
        }
        
        /// <summary>
        /// Column 0 keeps the width it already has; columns 1 and 2 take the measured maxima with a
        /// floor of 40 points, column 3 is fixed at 1.8 cm, and column 4 gets the rest of
        /// totalPageWidth. With maxima 30 and 90, columns 1 and 2 become 40 and 90. The table must
        /// already have at least five columns.
        /// </summary>
        public static void SetColumnsWidth(this Table table, double maxColumnNameLength, double maxDataTypeLength, int totalPageWidth)
        {
            table.Columns[1].Width = Unit.FromPoint(maxColumnNameLength < 40 ? 40 : maxColumnNameLength);
            table.Columns[2].Width = Unit.FromPoint(maxDataTypeLength < 40 ? 40 : maxDataTypeLength);

            table.Columns[3].Width = Unit.FromCentimeter(1.8); // Null

            // The first four widths are summed so that the remainder can go to the description
            // column.
            var fixedwidth = (float) table.Columns[0].Width + (float) table.Columns[1].Width + (float) table.Columns[2].Width + (float) table.Columns[3].Width;

            table.Columns[4].Width = totalPageWidth - fixedwidth; // Description
        }

        public static string CapitalizeFirstLetter(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Only the first character is uppercased, using the current culture; the rest is kept
            // as it is.
            return value.Substring(0, 1).ToUpper() + value.Substring(1, value.Length - 1);
        }

        /// <summary>
        /// Measures the text with GDI+ on a throwaway 1x1 bitmap, with typographic formatting and
        /// no extra padding, then subtracts 1.2 for each character: a 10-character name measured at
        /// 60 yields 48.
        /// </summary>
        public static double MaxPdfLength(this string value, string fontName, float fontSize)
        {
            using (var image = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(image))
                using (var font = new Font(fontName, fontSize, FontStyle.Regular, GraphicsUnit.Point))
                {
                    var size = g.MeasureString(value, font, 0, StringFormat.GenericTypographic);

                    return size.Width - (value.Length * 1.2);
                }
            }
        }

        public static string MakeEmailLinks(this string value)
        {
            var email = new Regex(@"\b(?<mail>[a-zA-Z_0-9.-]+\@[a-zA-Z_0-9.-]+\.\w+)\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            value = email.Replace(value, "<a href=\"mailto:${mail}\">${mail}</a>");
            return value;
        }

        /// <summary>
        /// Wraps http, https and ftp URLs in anchors that open in a new window or tab, using the
        /// captured URL as both target and text.
        /// </summary>
        public static string CreateHyperlinks(this string value)
        {
            return Regex.Replace(value,
                            @"((http|ftp|https):\/\/[\w\-_]+(\.[\w\-_]+)+([\w\-\.,@?^=%&amp;:/~\+#]*[\w\-\@?^=%&amp;/~\+#])?)",
                            "<a target='_blank' href='$1'>$1</a>");
        }


    }
}
