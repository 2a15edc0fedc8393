/*
 * Checks how the program reads its key=value arguments and reports the bad ones. Two tests run the
 * whole program through ProgramRunner and read what it left in the log folder or wrote to the
 * console. The other two build Configuration directly and read its properties. Every folder comes
 * from ProgramRunner.NewFolder, so each run starts with empty folders of its own.
 */
using System;
using System.IO;
using JALNOTIA.DatabaseDocumentatieGenerator.Model;
using Xunit;

namespace JALNOTIA.DatabaseDocumentatieGenerator.Tests
{
    public class ArgumentTests
    {
        [Fact]
        public void MissingArgumentsAreWrittenToTheLogFolder()
        {
            var output = ProgramRunner.NewFolder();
            // A log folder apart from the output folder lets the error file be the only file that
            // Assert.Single finds there.
            var log = ProgramRunner.NewFolder();

            // The server is left out and the output folder points at a subfolder that was never
            // created, so exactly two errors are expected.
            ProgramRunner.Run("database=Shop", "outputfolder=" + output + "/missing", "logfolder=" + log);

            var errorFile = Assert.Single(Directory.GetFiles(log));
            // The name carries the 24-hour time of the run, so a run in the afternoon is not named
            // like one in the night.
            var stamp = DateTime.ParseExact(Path.GetFileName(errorFile).Substring(5, 12), "yyyyMMddHHmm", null);
            // The stamp stops at the minute, so it is never later than now. A run stamped 14:07
            // and checked at 14:08:30 gives 1.5 minutes, which is inside the range.
            Assert.InRange((DateTime.Now - stamp).TotalMinutes, 0, 2);
            // The lines must come in this order: the missing server first, then the output folder.
            Assert.Equal(new[]
            {
                "You must provide the server.",
                "The output folder " + output + "/missing does not exist."
            }, File.ReadAllLines(errorFile));
            // Invalid arguments must stop the run before anything is written to the output folder.
            Assert.Empty(Directory.GetFileSystemEntries(output));
        }

        [Fact]
        public void WithoutLogFolderTheErrorsGoToTheConsole()
        {
            var console = new StringWriter();
            var previous = Console.Out;
            // The finally block puts the real console back even when Run throws, so later tests do
            // not write into this StringWriter.
            Console.SetOut(console);
            try
            {
                ProgramRunner.Run("database=Shop", "server=localhost", "outputfolder=" + ProgramRunner.NewFolder());
            }
            finally
            {
                Console.SetOut(previous);
            }

            // No logfolder argument leaves the folder name empty, hence the double space. Being
            // the only line, it also shows that the other three arguments passed.
            Assert.Equal("The log folder  does not exist." + Environment.NewLine, console.ToString());
        }

        [Fact]
        public void KeysIgnoreCaseValuesKeepTheirsAndMalformedArgumentsAreIgnored()
        {
            var folder = ProgramRunner.NewFolder();

            // Keys match whatever their case. "SERVER=a=b" has a second '=' and "server" has none,
            // so both must be dropped, which leaves Host1.
            var configuration = new Configuration(new[]
            {
                "DataBase=MyShop", "SERVER=a=b", "server", "Server=Host1", "outputFolder=" + folder, "LogFolder=" + folder
            });

            Assert.True(configuration.Valid);
            Assert.Equal("MyShop", configuration.Database);
            Assert.Equal("Host1", configuration.Server);
            // An image folder is optional: leaving it out still gives a valid configuration with a
            // null ImageFolder.
            Assert.Null(configuration.ImageFolder);
        }

        [Fact]
        public void AnImageFolderThatIsGivenMustExist()
        {
            var folder = ProgramRunner.NewFolder();

            var configuration = new Configuration(new[]
            {
                "database=Shop", "server=localhost", "outputfolder=" + folder, "logfolder=" + folder, "imagefolder=" + folder + "/none"
            });

            // Once given, the image folder is checked like the others, and its absence is the only
            // error.
            Assert.Equal(new[] { "The image folder " + folder + "/none does not exist." }, configuration.Errors);
        }
    }
}
