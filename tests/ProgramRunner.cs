using System;
using System.IO;
using System.Reflection;

// Main sets the culture and the tests swap the console: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace JALNOTIA.DatabaseDocumentatieGenerator.Tests
{
    /// <summary>
    /// Starts the program the way the runtime does: its private static Main with the arguments.
    /// </summary>
    internal static class ProgramRunner
    {
        public static void Run(params string[] args)
        {
            // Report.ShowErrors waits for a key on the console; an empty input lets it return.
            Console.SetIn(new StringReader(""));
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { args });
        }

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "dbdoc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
