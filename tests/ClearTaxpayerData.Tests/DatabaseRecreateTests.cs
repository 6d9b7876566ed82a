/*
 * Builds a throwaway year-10 installation tree, shows the status window for a live run and waits
 * for "Program Finished", handling any dialog through a callback. When a shell script has been
 * copied in as TWW10.exe, the run must stop that program and rebuild the DBF tables without
 * prompting. When no executable is present, the run must ask for it to be started manually. In
 * both cases the employer table must survive unchanged.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ClearTaxpayerData.Tests
{
    /// <summary>
    /// The database rebuild after a live run, through the status window, on an installation
    /// of year 10 that holds the tax program's stand-in (stubs/tax-program.sh) as TWW10.exe.
    /// </summary>
    public class DatabaseRecreateTests
    {
        /// <summary>
        /// The links make the lowercase and mixed-case spellings of DATABASE and BACKUP resolve to
        /// the same directories, so lookups work whichever case the code uses.
        /// </summary>
        static TestTree Installation10()
        {
            TestTree tree = new TestTree("uts10");
            tree.Add("uts10/DATABASE/TAXPAYER.DBF");
            tree.Add("uts10/DATABASE/emp.dbf", "employer table");
            tree.Link("uts10/database", "uts10/DATABASE");
            tree.Link("uts10/Database", "uts10/DATABASE");
            tree.Link("uts10/DATABASE/backup", "uts10/DATABASE/BACKUP");
            tree.Link("uts10/DATABASE/Backup", "uts10/DATABASE/BACKUP");
            return tree;
        }

        /// <summary>
        /// Scans every /proc entry's cmdline for the path, with backslashes turned to slashes;
        /// processes that vanish or deny access during the scan count as not matching.
        /// </summary>
        static bool Running(string path)
        {
            return Directory.GetDirectories("/proc").Any(d =>
            {
                try { return File.ReadAllText(d + "/cmdline").Replace('\\', '/').Contains(path); }
                catch (IOException) { return false; }
                catch (System.UnauthorizedAccessException) { return false; }
            });
        }

        [Fact]
        public void LiveRunRecreatesTablesAndKeepsTheEmployerTable()
        {
            using (TestTree tree = Installation10())
            {
                // Goes five levels up from the test output directory to reach the stubs folder.
                string stub = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/tax-program.sh");
                TestTree.Run("cp", "\"" + stub + "\" \"" + Path.Combine(tree.Installation, "TWW10.exe") + "\"");

                StatusWindow window = FormDriver.Show(() => tree.StatusWindow(false));
                var lines = FormDriver.WaitForLine(window, "Program Finished",
                    dialog => throw new Xunit.Sdk.XunitException("Unexpected dialog: " + FormDriver.Text(dialog)));
                FormDriver.Close(window);

                Assert.Contains(lines, l => l.Contains("TaxWise 10 process has been terminated"));
                Assert.Contains(lines, l => l.Contains("TaxWise 10 Database tables have been created"));
                Assert.False(tree.Exists("uts10/DATABASE/TAXPAYER.DBF"));
                // At least 54 DBF files must exist after the rebuild, and the seeded TAXPAYER.DBF
                // must be gone.
                Assert.True(Directory.GetFiles(Path.Combine(tree.Installation, "DATABASE"), "*.DBF").Length >= 54);
                Assert.Equal("employer table", File.ReadAllText(Path.Combine(tree.Installation, "DATABASE/emp.dbf")));
                Assert.False(Running(tree.Installation + "/TWW10.exe"), "The tax program is still running.");
            }
        }

        [Fact]
        public void WithoutTheTaxProgramTheRunAsksToStartItManually()
        {
            using (TestTree tree = Installation10())
            {
                string message = null;
                StatusWindow window = FormDriver.Show(() => tree.StatusWindow(false));
                FormDriver.WaitForLine(window, "Program Finished", dialog =>
                {
                    message = FormDriver.Text(dialog);
                    // Records the dialog text and dismisses it with OK so the run can continue to
                    // its end.
                    return "OK";
                });
                FormDriver.Close(window);

                Assert.Contains("TW10 cannot be started automatically, please start it manually.", message);
                Assert.Equal("employer table", File.ReadAllText(Path.Combine(tree.Installation, "DATABASE/emp.dbf")));
            }
        }
    }
}
