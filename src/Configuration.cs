/*
 * Parses name=value command-line arguments into read-only settings, checks them into an Errors
 * list whose emptiness is Valid, and manages helper images in the output folder. The constructor
 * fills Database, Server, OutputFolder, LogFolder and ImageFolder, then CheckParameters records
 * every problem instead of stopping at the first. SaveEmbeddedPictures writes images from assembly
 * resources into OutputFolder, and CleanUp deletes them again, so CleanUp belongs after all
 * rendering that reads them. Both methods catch failures and append the message to the same Errors
 * list, so Valid can turn false after construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Model
{
    public class Configuration
    {
        /// <summary>
        /// Messages collected by validation, image extraction and cleanup; the list object is never
        /// replaced and is only appended to.
        /// </summary>
        public readonly List<string> Errors;
        /// <summary>
        /// Starts true and becomes false only when CheckParameters finds no log folder, including
        /// when none was given at all.
        /// </summary>
        public bool LogFolderExists;

        public Configuration(string[] args)
        {
            Errors = new List<string>();
            
            LogFolderExists = true;

            #region Get ssrs parameters

            foreach (var arg in args)
            {
                // Only arguments that split into exactly two parts are used: "server=name" is
                // taken, while a bare "server" or a value holding another '=' gives a different
                // count and is silently ignored.
                var tokens = arg.Split(new[] { '=' });
                if (tokens.Length == 2)
                {
                    // Keys match case-insensitively, unknown keys are ignored, and a repeated key
                    // keeps its last value.
                    switch (tokens[0].ToLower())
                    {
                        case "database":
                            Database = tokens[1];
                            break;
                        case "server":
                            Server = tokens[1];
                            break;
                        case "outputfolder":
                            OutputFolder = tokens[1];
                            break;
                        case "logfolder":
                            LogFolder = tokens[1];
                            break;
                        case "imagefolder":
                            ImageFolder = tokens[1];
                            break;
                    }
                }
            }

            #endregion

            // Runs after parsing, so settings that were never passed are seen as null.
            CheckParameters();
        }

        #region Configuration settings

        public static string DatabaseDiagramName => "full_database_diagram.pdf";
        /// <summary>
        /// Target files for the extracted resources; CleanUp deletes these three by name and
        /// removes the cover through its *.png sweep.
        /// </summary>
        private string PrimaryKeyImage => OutputFolder + @"\primary_key.pdf";

        private string ForeignKeyImage => OutputFolder + @"\foreign_key.pdf";

        private string LogoImage => OutputFolder + @"\Logo research institute.pdf";

        private string CoverImage => Path.Combine(OutputFolder, "cover.png");
        public string DefaultFontName => "Calibri";

        public int DefaultFontSize => 11;

        public string ImageType => "png";
        public double MaxWidthTableDiagram = 17;
        public double MaxHeightTableDiagram = 22;

        #region Parameters passed in through SSRS

        public string Database { get; }
        public string Server { get; }
        public string OutputFolder { get; }
        public string LogFolder { get; }
        public string ImageFolder { get; }

        #endregion

        #endregion

        public bool Valid => Errors.Count == 0;

        /// <summary>
        /// Each check is independent, so several messages can accumulate. Directory.Exists returns
        /// false for a null path, so a missing OutputFolder gives two messages and a missing
        /// LogFolder one; the log folder is therefore required, while ImageFolder is checked only
        /// when given.
        /// </summary>
        private void CheckParameters()
        {
            if (string.IsNullOrEmpty(Database))
                Errors.Add("You must provide a name for the database.");
           
            if (string.IsNullOrEmpty(Server))
                Errors.Add("You must provide the server.");

            if (string.IsNullOrEmpty(OutputFolder))
                Errors.Add("You must provide the output folder.");

            if (!Directory.Exists(OutputFolder))
                Errors.Add("The output folder " + OutputFolder + " does not exist.");

            if (!Directory.Exists(LogFolder))
            {
                Errors.Add("The log folder " + LogFolder + " does not exist.");
                LogFolderExists = false;
            }

            if (!string.IsNullOrEmpty(ImageFolder) && !Directory.Exists(ImageFolder))
                Errors.Add("The image folder " + ImageFolder + " does not exist.");
        }
            

        /// <summary>
        /// Copies each resource to its target path and skips any whose stream is null. The PDFs are
        /// copied byte for byte; the cover is decoded as an image and re-encoded as PNG. An
        /// exception stops the remaining copies and is recorded in Errors instead of being thrown.
        /// </summary>
        public void SaveEmbeddedPictures()
        {
            try
            {
                var assembly = Assembly.GetExecutingAssembly();

                using (var primaryKeyStream = assembly.GetManifestResourceStream("JALNOTIA.DatabaseDocumentatieGenerator.Images.primary_key.pdf"))
                {
                    if (primaryKeyStream != null)
                    {
                        using (var fileStream = File.Create(PrimaryKeyImage))
                        {
                            // Rewinds before copying so the whole resource is written.
                            primaryKeyStream.Seek(0, SeekOrigin.Begin);
                            primaryKeyStream.CopyTo(fileStream);
                            fileStream.Close();
                            primaryKeyStream.Close();
                            primaryKeyStream.Dispose();
                        }
                    }
                }

                using (var foreignKeyStream = assembly.GetManifestResourceStream("JALNOTIA.DatabaseDocumentatieGenerator.Images.foreign_key.pdf"))
                {
                    if (foreignKeyStream != null)
                    {
                        using (var fileStream = File.Create(ForeignKeyImage))
                        {
                            foreignKeyStream.Seek(0, SeekOrigin.Begin);
                            foreignKeyStream.CopyTo(fileStream);
                            fileStream.Close();
                            foreignKeyStream.Close();
                            foreignKeyStream.Dispose();
                        }
                    }
                }

                using (var logoImageStream = assembly.GetManifestResourceStream("JALNOTIA.DatabaseDocumentatieGenerator.Images.Logo research institute.pdf"))
                {
                    if (logoImageStream != null)
                    {
                        using (var fileStream = File.Create(LogoImage))
                        {
                            logoImageStream.Seek(0, SeekOrigin.Begin);
                            logoImageStream.CopyTo(fileStream);
                            fileStream.Close();
                            logoImageStream.Close();
                            logoImageStream.Dispose();
                        }
                    }
                }

                using (var coverImageStream = assembly.GetManifestResourceStream("JALNOTIA.DatabaseDocumentatieGenerator.Images.cover.png"))
                {
                    if (coverImageStream != null)
                    {                      
                        using (var coverImage = Image.FromStream(coverImageStream))
                        {
                            coverImage.Save(CoverImage, ImageFormat.Png);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Errors.Add(exception.Message);
            }
        }

        /// <summary>
        /// Deletes the three extracted PDFs and every file ending in .png directly in OutputFolder,
        /// which covers cover.png and any other PNG placed there.
        /// </summary>
        public void CleanUp()
        {
            try
            {
                // Collecting and running finalizers first releases file handles held by objects
                // awaiting finalization, which could otherwise make the deletes fail.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                File.Delete(PrimaryKeyImage);
                File.Delete(ForeignKeyImage);
                File.Delete(LogoImage);

                // A three-letter extension in a search pattern also matches longer extensions such
                // as .pngx, so the EndsWith filter keeps only exact .png names.
                foreach (var file in Directory.GetFiles(OutputFolder, "*.png").Where(item => item.EndsWith(".png")))
                {
                    File.Delete(file);
                }
            }
            catch (Exception exception)
            {
                // File.Delete does not throw for a file that is already gone, so this catches
                // failures such as a file still in use.
                Errors.Add(exception.Message);
            }
        }
    }
}
