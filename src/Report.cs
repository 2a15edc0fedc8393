/*
 * Writes collected error messages either to a file in the log folder or to the console. The file
 * name is fixed at construction, so both overloads write to the same file.
 */
using System;
using System.IO;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    public class Report
    {
        private string ErrorFileName { get; }

        public Report(string databaseName)
        {
            // The name joins the database name with a timestamp down to the minute and the .error
            // extension.
            ErrorFileName = $@"{databaseName}_{DateTime.Now:yyyyMMddHHmm}.error";
        }

        public void ShowErrors(Configuration configuration)
        {
            if (configuration.LogFolderExists)
            {
                File.WriteAllLines(configuration.LogFolder + "\\" + ErrorFileName, configuration.Errors);
            }
            else
            {
                foreach (string error in configuration.Errors)
                {
                    Console.WriteLine(error);
                }

                // Waits for console input so the printed errors stay visible.
                Console.Read();
            }
        }

        public void ShowErrors(Configuration configuration, Database database)
        {
            // Writes the database errors to the log folder without checking that it exists.
            File.WriteAllLines(configuration.LogFolder + "\\" + ErrorFileName, database.Errors);
        }
    }
}
