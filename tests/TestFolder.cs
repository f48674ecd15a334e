using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// A fresh folder for one test. Off Windows the programs join paths with "\\", which makes
    /// file names with backslashes beside the folders they name, so each test keeps all of them
    /// inside this one root, and only the root is removed.
    /// </summary>
    public class TestFolder : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "lorvarix-tests", Guid.NewGuid().ToString("N"));

        public TestFolder()
        {
            Directory.CreateDirectory(Root);
        }

        public string this[string name]
        {
            get { return Path.Combine(Root, name); }
        }

        /// <summary>
        /// Off Windows, File.Exists and XmlDocument.Save take a "\\"-joined path as one file name,
        /// while XmlDocument.Load reads it as a URI whose backslashes separate folders. Linking
        /// the one name to the other lets both reach one file, as they do on Windows.
        /// </summary>
        public static string LinkBackslashPath(string path)
        {
            string mapped = path.Replace('\\', '/');
            Directory.CreateDirectory(Path.GetDirectoryName(mapped));
            ProcessStartInfo link = new ProcessStartInfo("ln", "-sf \"" + mapped + "\" \"" + path + "\"") { UseShellExecute = false };
            Process.Start(link).WaitForExit();
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }
}
