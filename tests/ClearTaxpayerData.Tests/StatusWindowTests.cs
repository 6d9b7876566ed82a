/*
 * Each test builds a throwaway uts07 tree, shows the status window in live or preview mode and
 * waits for a marker line. Any dialog goes to a callback that either fails the test or answers it.
 * The tests check which files a live run deletes and keeps, and that preview only lists deletions.
 * They also check that found backup files are removed only when the user chooses Delete, and that
 * Save writes the shown lines to a file the user names.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ClearTaxpayerData.Tests
{
    /// <summary>
    /// Clearing, preview, the backup search and the log, each through a status
    /// window shown as the program shows it, so that its Load starts the work.
    /// </summary>
    public class StatusWindowTests
    {
        // files that the folder masks, CleanFolderSpecial and the USERS folder take
        static readonly string[] ReturnFiles = {
            "uts07/ACK/r1.000", "uts07/ACK/PRINTED/r2.pdf", "uts07/EXPORT/e.txt", "uts07/MAILBOX/msg.xml",
            "uts07/DATABASE/TAXPAYER.DBF", "uts07/DATABASE/TAXPAYER.CDX", "uts07/DATABASE/NOTES/n1.txt",
            "uts07/DATABASE/other.dat", "uts07/USERS/joe/return.ret" };
        // files that the code keeps: mailbox zips, the training folder, user .ini, *center* .dat
        static readonly string[] KeptFiles = {
            "uts07/MAILBOX/keep.zip", "uts07/USERS/training/practice.ret", "uts07/USERS/joe/settings.ini",
            "uts07/DATABASE/center.dat" };

        /// <summary>
        /// Seeds every listed file plus a lowercase mailbox link to MAILBOX, so both spellings
        /// reach the same files.
        /// </summary>
        static TestTree InstallationTree()
        {
            TestTree tree = new TestTree("uts07");
            foreach (string file in ReturnFiles.Concat(KeptFiles))
                tree.Add(file);
            tree.Link("uts07/mailbox", "uts07/MAILBOX");
            return tree;
        }

        /// <summary>
        /// Dialog handler for runs that should raise no dialog; it always throws, so it never
        /// returns a value.
        /// </summary>
        static string Unexpected(Form dialog)
        {
            throw new Xunit.Sdk.XunitException("Unexpected dialog: " + FormDriver.Text(dialog));
        }

        [Fact]
        public void LiveRunDeletesReturnFilesAndKeepsExcludedOnes()
        {
            using (TestTree tree = InstallationTree())
            {
                StatusWindow window = FormDriver.Show(() => tree.StatusWindow(false));
                FormDriver.WaitForLine(window, "Program Finished", Unexpected);
                FormDriver.Close(window);

                // The method group tree.Exists serves as the predicate: no return file may remain.
                Assert.DoesNotContain(ReturnFiles, tree.Exists);
                Assert.All(KeptFiles, f => Assert.True(tree.Exists(f), f));
            }
        }

        [Fact]
        public void PreviewListsEachDeletionAndDeletesNothing()
        {
            using (TestTree tree = InstallationTree())
            {
                StatusWindow window = FormDriver.Show(() => tree.StatusWindow(true));
                // A preview run is awaited on "Completed Deleting Files." because it never logs
                // "Program Finished", as the last assertion checks.
                var lines = FormDriver.WaitForLine(window, "Completed Deleting Files.", Unexpected);
                FormDriver.Close(window);

                var previewed = lines.Where(l => l.StartsWith("Preview Would be deleted: "))
                                     .Select(l => l.Replace('\\', '/')).ToList();
                // Exactly one preview line per return file, so the count also rules out kept files
                // appearing in the list.
                Assert.Equal(ReturnFiles.Length, previewed.Count);
                Assert.All(ReturnFiles, f => Assert.Contains(previewed, l => l.EndsWith(f)));
                Assert.All(ReturnFiles.Concat(KeptFiles), f => Assert.True(tree.Exists(f), f));
                Assert.DoesNotContain(lines, l => l.Contains("Program Finished"));
            }
        }

        [Theory]
        [InlineData("Delete")]
        [InlineData("Cancel")]
        public void BackupSearchDeletesFoundBackupsOnlyWhenTheUserAgrees(string answer)
        {
            string[] backups = { "old/bak/backup.001", "old/bak/backup.lzh", "2009/backup.opt", "2009/backup.end" };
            using (TestTree tree = new TestTree("uts07"))
            {
                foreach (string file in backups)
                    tree.Add(file);
                // This file sits beside the backups but does not match a backup name, so it must
                // survive either answer.
                tree.Add("2009/notes.txt");

                StatusWindow window = FormDriver.Show(() => tree.StatusWindow(false));
                var lines = FormDriver.WaitForLine(window, "Program Finished", dialog =>
                {
                    // The only dialog expected is the backup list, which must hold exactly the
                    // four seeded backups.
                    Assert.IsType<BuFilesForm>(dialog);
                    var listed = FormDriver.Lines(dialog, "buFilesListBox");
                    Assert.Equal(backups.Length, listed.Count);
                    Assert.All(backups, f => Assert.Contains(listed, l => l.EndsWith(f)));
                    // The returned string is the answer given to the dialog, Delete or Cancel
                    // according to the theory data.
                    return answer;
                });
                FormDriver.Close(window);

                Assert.True(tree.Exists("2009/notes.txt"));
                if (answer == "Delete")
                {
                    Assert.DoesNotContain(backups, tree.Exists);
                    Assert.Contains("Completed Deleting Files.", lines);
                }
                else
                {
                    Assert.All(backups, f => Assert.True(tree.Exists(f), f));
                    Assert.Contains("Stopping by User Request", lines);
                    Assert.Contains("Backup Files have NOT been Deleted.", lines);
                }
            }
        }

        [Fact]
        public void SaveWritesTheListToTheChosenFile()
        {
            using (TestTree tree = InstallationTree())
            {
                string log = Path.Combine(tree.Root, "ctd.log");
                StatusWindow window = FormDriver.Show(() => tree.StatusWindow(true));
                var lines = FormDriver.WaitForLine(window, "Completed Deleting Files.", Unexpected);

                Button save = (Button)window.Controls["btnGenLogFile"];
                // Ticking checkBoxSave must leave the log button reading Save before it is
                // clicked.
                Assert.Equal("Save", FormDriver.Call(window, () =>
                {
                    ((CheckBox)window.Controls["checkBoxSave"]).Checked = true;
                    return save.Text;
                }));
                // BeginInvoke posts the click to the window's thread without waiting, so the test
                // thread stays free while the modal save dialog is open.
                window.BeginInvoke(new MethodInvoker(save.PerformClick));

                // the user types the file's path into the save dialog's file name box
                Form dialog = FormDriver.WaitForDialog(System.TimeSpan.FromSeconds(20));
                Assert.NotNull(dialog);
                // The file name box is the combo box whose default text ends in .log, and its text
                // is replaced with the full path under the tree root.
                FormDriver.Call(dialog, () => dialog.Controls.OfType<ComboBox>()
                    .First(c => c.Text.EndsWith(".log")).Text = log);
                FormDriver.Click(dialog, "Save");
                FormDriver.Close(window);

                // The saved file must hold the window's lines exactly and in the same order.
                Assert.Equal(lines, File.ReadAllLines(log));
            }
        }
    }
}
