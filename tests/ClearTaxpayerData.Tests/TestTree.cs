using System;
using System.Diagnostics;
using System.IO;

namespace ClearTaxpayerData.Tests
{
    /// <summary>
    /// A tree of one installation under the temp folder. Names follow the code exactly, and where
    /// the code writes one folder in several cases, one real folder gets symlinks for the others,
    /// as the README says. The root's own name holds a 'u' and an 's', as a user's folder does.
    /// </summary>
    class TestTree : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "usersctd" + Guid.NewGuid().ToString("N").Substring(0, 12));
        public readonly string Installation;

        public TestTree(string installationName)
        {
            Installation = Path.Combine(Root, installationName);
            Directory.CreateDirectory(Installation);
        }

        /// <summary>
        /// Writes a file at a path relative to the root and returns its full path.
        /// </summary>
        public string Add(string relativePath, string content = "taxpayer data")
        {
            string path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Makes a symlink named link to target, both relative to the root.
        /// </summary>
        public void Link(string link, string target)
        {
            Directory.CreateDirectory(Path.Combine(Root, target));
            Run("ln", "-s \"" + Path.Combine(Root, target) + "\" \"" + Path.Combine(Root, link) + "\"");
        }

        public bool Exists(string relativePath)
        {
            return File.Exists(Path.Combine(Root, relativePath));
        }

        /// <summary>
        /// A status window with its lists and previewOnly set as the program's Main sets them.
        /// </summary>
        public StatusWindow StatusWindow(bool previewOnly)
        {
            StatusWindow window = new StatusWindow();
            window.twInstallationsCTD = new System.Collections.Generic.List<string>(Directory.GetDirectories(Root, "uts??"));
            window.twBackupsCTD = new System.Collections.Generic.List<string> { Root };
            window.previewOnly = previewOnly;
            // Kept clear of where the dialogs open: Mono's X11 driver can race when a dialog of the
            // background thread uncovers a window of the UI thread as it closes.
            window.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            window.Location = new System.Drawing.Point(800, 600);
            return window;
        }

        public static void Run(string program, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
                process.WaitForExit();
        }

        public void Dispose()
        {
            Run("rm", "-rf \"" + Root + "\"");
        }
    }
}
