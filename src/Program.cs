using System;
using System.Threading;
using JALNOTIA.DatabaseDocumentatieGenerator.Model;
using System.Globalization;
using System.IO;

namespace JALNOTIA.DatabaseDocumentatieGenerator
{
    /// <summary>
    /// Entry point that validates arguments, writes the PDF and RTF manual, and then the HTML page
    /// into the output folder.
    /// </summary>
    public static class Program
    {

        private static void Main(string[] args)
        {
            // - Create culture info for generating correct pdf's and html
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            // - Prepare parameters
            var configuration = new Configuration(args);

            // - Prepare report for possible errors
            var report = new Report(configuration.Database);

            // - Check configuration for errors
            if (!configuration.Valid)
            {
                // - Stop execution
                report.ShowErrors(configuration);
                // An invalid configuration stops here, before any embedded picture is written or
                // any database connection is tried.
                return;
            }

            // - Save embedded pictures
            configuration.SaveEmbeddedPictures();

            // - Create database instance
            var database = new Database(configuration.Server, configuration.Database);

            // - Generate and save pdf report to output folder
            database.CreatePdfReport(configuration);

            // - Check database for errors
            if (!database.Valid)
            {
                // Database errors are reported, but execution continues so the HTML page is still
                // written.
                report.ShowErrors(configuration, database);
            }

            // - Cleanup
            configuration.CleanUp();


            // Passing false selects the non-production image paths in the generated HTML.
            var html = database.HtmlReport(false);
            File.WriteAllText(configuration.OutputFolder + "\\" + configuration.Database.ToLower() + ".html", html);
        }
    }
}
