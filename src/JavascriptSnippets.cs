/*
 * Wraps the embedded menu script in an inline script tag, preceded by a tag that loads jQuery from
 * a CDN.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    public static class JavascriptSnippets
    {
        public static string Menu()
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("JALNOTIA.DatabaseDocumentatieGenerator.JavaScript.menu.js"))
            {
                // A missing resource gives a null stream, turned here into a FileNotFoundException
                // that HtmlReport records in its Errors.
                using (var reader = new StreamReader(stream ?? throw new FileNotFoundException("Javascript menu file not found.")))
                {
                    var content = new StringBuilder();

                    content.AppendLine(
                        "<script src=\"https://ajax.aspnetcdn.com/ajax/jQuery/jquery-3.4.1.min.js\" type=\"text/javascript\"></script>");

                    content.AppendLine("<script type=\"text/javascript\">");
                    content.Append(reader.ReadToEnd());
                    content.AppendLine("</script>");
                    return content.ToString();
                }
            }
        }
    }
}
