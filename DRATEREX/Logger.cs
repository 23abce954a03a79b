/*
 * Writes error messages as text files in an "Error Logs" folder next to the executing assembly.
 * Each file is named from the current time to the second, and the folder is created on demand
 * before every write.
 */
using System;
using System.IO;
using System.Reflection;

namespace DRATEREX
{
    public static class Logger
    {
        private static string _programFolder;
        private static string _errorLogFolder;

        static Logger()
        {
            _programFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            _errorLogFolder = Path.Combine(_programFolder, "Error Logs");
        }

        public static void LogError(string errorMessage)
        {
            CreateErrorFolder();
            var messageToSave = $"Error reported\n[{DateTime.Now}]\n{errorMessage}";
            // The name pattern is year-day-month-hour-minute-second. Errors logged within the same
            // second append to the same file.
            File.AppendAllText(Path.Combine(_errorLogFolder, $"{DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss")}.txt"), messageToSave);
        }

        private static void CreateErrorFolder()
        {
            // CreateDirectory does nothing if the folder already exists, so calling it on every
            // log is harmless.
            Directory.CreateDirectory(_errorLogFolder);
        }
    }
}
