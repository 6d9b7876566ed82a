using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Threading;


namespace ClearTaxpayerData
{
    public partial class StatusWindow : Form
    {
        /// <summary>
        /// Guards the UI thread's dequeue of queued messages and the read of currentDirDepth; the
        /// queue itself is safe to fill from the background thread while it is drained.
        /// </summary>
        private readonly object Lock = new object();
        /// <summary>
        /// Filled on the background thread and drained one item per AddListBoxLine call, so every
        /// Enqueue is paired with one BeginInvoke of AddListBoxLine.
        /// </summary>
        ConcurrentQueue<string> listBoxMessages1 = new ConcurrentQueue<string>();
        /// <summary>
        /// Written by TraverseTree with the stack size, read by SearchMotion to draw the progress
        /// bar.
        /// </summary>
        int currentDirDepth = 0;

        public StatusWindow()
        {
            InitializeComponent();
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the List of directories (with wildcards ending in ".???")
        /// These are the TaxWise Installation Directories.
        /// Backup Directories are NOT included here.
        /// </summary>
        public List<string> twInstallationsCTD
        {
            get;
            set;
        }

        
        /// <summary>
        /// Gets or sets the List of Directories (with wildcards ending in ".???")
        /// These directories MUST be TaxWise Backup Directories.
        /// </summary>
        public List<string> twBackupsCTD
        {
            get;
            set;
        }

        /// <summary>
        /// If setting this to true, it will cause CTD to simply preview the files that would
        /// get deleted. If it is set to false, that is live mode and CTD will actually
        /// delete the files.
        /// </summary>
        public bool previewOnly
        {
            get;
            set;
        }
        #endregion

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void checkBoxSave_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSave.Checked)
            {
                // Only widened here; unchecking changes the text back but keeps the width of 100.
                btnGenLogFile.Width = 100;
                btnGenLogFile.Text = "Save";
            }
            else
            {
                btnGenLogFile.Text = "Close";
            }
        }

        /// <summary>
        /// Wired to btnGenLogFile. With the checkbox unchecked it does nothing, even though the
        /// button then reads "Close".
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Here were just creating a final log file
            // containing messages that were created during 
            // the CTD.
            if (checkBoxSave.Checked)
            {
                // if we are supposed to save the file
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // open a stream based on the File Stream String from the dlg
                    StreamWriter outFile = new StreamWriter(saveFileDialog1.FileName);

                    // iterate over each 'line' in the listbox and write to the file
                    for (int i = 0; i < statusListBox.Items.Count; i++)
                    {
                        // Writes what the list box holds at the moment of the click; messages
                        // still queued and not yet drained are left out.
                        outFile.WriteLine(statusListBox.Items[i].ToString());
                    }
                    outFile.Close();	//close the stream
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke. It takes one message per call, so the list
        /// keeps the order in which messages were enqueued.
        /// </summary>
        public void AddListBoxLine()
        {
            if (listBoxMessages1.Count > 0)
            {
                string strMessage = null;
                
                lock (Lock)
                {
                    listBoxMessages1.TryDequeue(out strMessage);
                }

                // Must stay outside the lock, because it touches the control only on the UI
                // thread.
                statusListBox.Items.Add(strMessage);
                
                // Basically scroll to the bottom
                statusListBox.SelectedIndex = statusListBox.Items.Count - 1;
            }
        }

        public void DisableExitButton()
        {
            btnExit.Enabled = false;
        }

        public void EnableExitButton()
        {
            btnExit.Enabled = true;
        }

        /// <summary>
        /// Replaces the last list line with a row of squares, one per directory still on the
        /// traversal stack.
        /// </summary>
        public void SearchMotion()
        {
            string strSearchMotion = string.Empty;
            int intDir;
            lock (Lock)
            {
                intDir = currentDirDepth;
            }
            if (intDir > 60)
            {
                // Keeps the row at 60 squares or fewer; for example, a depth of 75 becomes 15.
                intDir %= 60;
            }

            for (int i = 0; i < intDir; i++)
            {
                strSearchMotion += '\u25A1';
            }

            // Assumes the list already has a last line to replace. The "Now Find..." and "Search
            // Complete" messages enqueued before traversal normally supply it.
            statusListBox.Items.RemoveAt(statusListBox.Items.Count - 1);
            statusListBox.Items.Add("Searching " + strSearchMotion);
            statusListBox.SelectedIndex = statusListBox.Items.Count - 1;
        }


        /// <summary>
        /// The deletion work runs off the UI thread so the window keeps repainting. Every control
        /// update therefore goes through BeginInvoke.
        /// </summary>
        private void StatusWindow_Load(object sender, EventArgs e)
        {
            // Create the thread object, passing in the ProcessTWInstallations method
            // via a ThreadStart delegate. This does not start the thread.
            // Create a thread in the background (so it will die if window is killed)
            Thread t = new Thread(new ThreadStart(ProcessTWInstallations));

            // Name it so it's easier to debug
            t.IsBackground = true;
            t.Name = "Background";

            // Start the thread
            t.Start();
        }

        /// <summary>
        /// The order is fixed: installation folders first, then the backup search, then the
        /// database rebuild. The rebuild relies on the installation deletions having cleared the
        /// DBF files.
        /// </summary>
        private void ProcessTWInstallations()
        {
            // This function just processes the list from main
            // and moves data to CTD form for display
            MethodInvoker methodInvokerDelegate = new MethodInvoker(this.AddListBoxLine);
            MethodInvoker methodInvokerDelegateDisableExit = new MethodInvoker(this.DisableExitButton);
            MethodInvoker methodInvokerDelegateEnableExit = new MethodInvoker(this.EnableExitButton);
            
            string twInstall = "";
            int cancelTrigger = 0;
            // Go through the list of directories discovered in the intial 
            // drive traversal
            foreach (string twCandidate in twInstallationsCTD)
            {
                listBoxMessages1.Enqueue("Start " + twCandidate + " Processing");
                this.BeginInvoke(methodInvokerDelegate);
                DoDeletions(twCandidate);
                
            }
            // Lets the UI drain the message backlog before the backup search, which can open a
            // modal dialog.
            while (listBoxMessages1.Count > 100)
                Thread.Sleep(100);

            foreach (string twBackup in twBackupsCTD)
            {
                // A return of 1 means the user cancelled the backup list dialog. That candidate's
                // backups are kept and the loop goes on to the next one.
                if (DoBackupDeletions(twBackup) == 1)
                {
                    listBoxMessages1.Enqueue("Stopping by User Request");
                    this.BeginInvoke(methodInvokerDelegate);
                    cancelTrigger = 1;
                }
            }

            if (cancelTrigger == 0)
            {
                listBoxMessages1.Enqueue("Completed Deleting Files.");
                this.BeginInvoke(methodInvokerDelegate);
            }
            else
            {
                listBoxMessages1.Enqueue("Backup Files have NOT been Deleted.");
                this.BeginInvoke(methodInvokerDelegate);
            }

            // Preview mode stops here. The database rebuild and the "Program Finished" line appear
            // only in live mode, and the Exit button is never disabled in preview.
            if (!previewOnly)
            {
                // Exit stays disabled while the tax program is being started and killed, so the
                // user cannot quit partway through.
                this.BeginInvoke(methodInvokerDelegateDisableExit);

                // Go through the original list of TW directories again and
                // re-create the tw database tables.
                foreach (string twCandidate in twInstallationsCTD)
                {
                    twInstall = twCandidate;
                    // Lower-cased because GetTWInfo searches for the lower-case markers "u" and
                    // "s".
                    twInstall = twInstall.ToLower();

                    // Takes the text from the last "u" onward. This is the key that
                    // DoTwDatabaseRecreate matches against the installation list.
                    string strTWFolder = GetTWInfo(twInstall, "u", 0);
                    // Takes the text after the last "s" and converts it to an int. For example, a
                    // path whose last "s" is followed by "12" gives a year of 12. Text that is
                    // not numeric makes Convert.ToInt32 throw on the background thread.
                    string strTWYear = GetTWInfo(twInstall, "s", 1);

                    int intTWYear;
                    intTWYear = Convert.ToInt32(strTWYear);

                    // Only year values of 8 or higher are rebuilt; lower values are skipped
                    // without a message.
                    if (intTWYear >= 8)
                    {
                        DoTwDatabaseRecreate(strTWFolder, strTWYear, twInstall);
                        listBoxMessages1.Enqueue(">>> TaxWise " + strTWYear + " Database tables have been created  <<<");
                        this.BeginInvoke(methodInvokerDelegate);
                        listBoxMessages1.Enqueue(">>> ---------------------------------------------------------------  <<<");
                        this.BeginInvoke(methodInvokerDelegate);

                    }
                }

                listBoxMessages1.Enqueue(">>>>>>>>>>>>>>>>>>>>>>>>> Program Finished <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                this.BeginInvoke(methodInvokerDelegate);
                this.BeginInvoke(methodInvokerDelegateEnableExit);
            }
        }

        /// <summary>
        /// This function parses TW install strings
        /// </summary>
        /// <param name="strTWInstall">This is the TW install string to parse</param>
        /// <param name="strSearch">The search string you want (e.g., "u", or "s")</param>
        /// <param name="indexOffset">And search offset in bytes. In other varibles, this is how much of the
        /// ordinal position of the search string should be offset to get the field we want</param>
        /// <returns></returns>
        private static string GetTWInfo(string strTWInstall, string strSearch, int indexOffset)
        {
            // If strSearch is absent, LastIndexOf returns -1, so with an offset of 0 the whole string
            // comes back and with an offset of 1 the first character is dropped.
            int intInstLength = strTWInstall.Length;
            int indexOf = strTWInstall.LastIndexOf(strSearch) + indexOffset;
            char[] rhSide = new char[intInstLength - indexOf];
            strTWInstall.CopyTo(indexOf, rhSide, 0, intInstLength - indexOf);

            return new string(rhSide);
        }

        private void DoTwDatabaseRecreate(string strFolder, string strYear, string strTWInstall)
        {
            bool blnSafeCondition = false;
            int intYear;
            int intDbfCount = 0;

            // Rebuilds only when the folder key still matches an entry in the installation list,
            // so paths outside that list are never started.
            if (twInstallationsCTD.Exists(delegate(string s) { return s.ToLower().Contains(strFolder); }))
            {
                blnSafeCondition = true;
            }
            if (blnSafeCondition)
            {
                MethodInvoker methodInvokerDelegate = new MethodInvoker(this.AddListBoxLine);

                Process proc = null;
                proc = new Process();
                proc.EnableRaisingEvents = false;

                String TWFolder = "";
                // clear out emp table before TW Clear
                if (strTWInstall.ToLower().Contains("uts" + strYear))
                {
                    TWFolder = strTWInstall;
                    listBoxMessages1.Enqueue("[" + TWFolder + "] Since TW" + strYear + " was cleared it will be automatically");
                    this.BeginInvoke(methodInvokerDelegate);
                    listBoxMessages1.Enqueue("\t started and then terminated to preserve the Emp table.");
                    this.BeginInvoke(methodInvokerDelegate);

                    proc.StartInfo.FileName = TWFolder + "\\TWW" + strYear + ".exe";
                    proc.StartInfo.WorkingDirectory = TWFolder;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = false;
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

                    if (File.Exists(proc.StartInfo.FileName))
                    {
                        // Moves the employer table into database\backup before starting the
                        // program, so it is not replaced with an empty table on startup.
                        MoveFile(TWFolder + "\\database",
                                 TWFolder + "\\database\\backup",
                                 "emp.dbf",
                                 blnSafeCondition);
                        MoveFile(TWFolder + "\\database",
                                 TWFolder + "\\database\\backup",
                                 "emp.cdx",
                                 blnSafeCondition);


                        try
                        {
                            // Starting the program makes it recreate its empty database tables.
                            proc.Start();           // <<=== start the TW process, which re-creates DB tables
                        }
                        catch
                        {
                            MessageBox.Show("Problem starting Taxwise " + strYear + ", please start it manually.");
                            // Ends the whole process, so no remaining installations are handled
                            // and the emp files stay in the backup folder.
                            Environment.Exit(1);
                        }

                        // wait a half second beofre proceeding
                        Thread.Sleep(500);

                        // determine how many database files get recreated at start of program
                        intYear = Convert.ToInt32(strYear);
                        intYear += 2000;
                        // This is the number of files expected in Database once recreation is
                        // done: 54 for 2009 and 2010, and 44 for every other year.
                        switch (intYear)
                        {
                            case 2008:
                                intDbfCount = 44;
                                break;
                            case 2009:
                                intDbfCount = 54;
                                break;
                            case 2010:
                                intDbfCount = 54;
                                break;
                            default:
                                intDbfCount = 44;
                                break;
                        }


                        // now these lines wait for all the dbf files to be recreated by TW
                        while ((Directory.GetFiles(TWFolder + "\\Database").Length < intDbfCount)
                            && !proc.HasExited)
                        {
                            Thread.Sleep(100);      // wait for DBF files to be recreated by TW
                        }

                        // Gives the program extra time to finish writing tables before it is
                        // killed.
                        Thread.Sleep(1500);
                        do
                        {
                            try
                            {
                                if (!proc.HasExited)
                                {
                                    Thread.Sleep(1000);
                                    proc.Kill();
                                }
                            }
                            catch
                            {
                                MessageBox.Show("TW" + strYear + " proc.Kill() exception: ");
                                // Ends the whole application, leaving the emp files in the backup
                                // folder.
                                Environment.Exit(2); // this catch is done if TW takes too long
                            }
                        } while (!proc.WaitForExit(1000));


                        Thread.Sleep(200);


                        listBoxMessages1.Enqueue("[" + TWFolder + "] TaxWise " + strYear + " process has been terminated");
                        this.BeginInvoke(methodInvokerDelegate);

                        // Puts the preserved employer table back after the program has exited,
                        // overwriting any fresh copy the program created.
                        MoveFile(TWFolder + "\\database\\backup",
                                 TWFolder + "\\database",
                                 "emp.dbf",
                                 blnSafeCondition);

                        MoveFile(TWFolder + "\\database\\backup",
                                 TWFolder + "\\database",
                                 "emp.cdx",
                                 blnSafeCondition);
                    }
                    else
                    {
                        //display a message to start it manually
                        MessageBox.Show("TW" + strYear + " cannot be started automatically, please start it manually.");
                    }
                }
            }
        }

        /// <summary>
        /// Copies the file, then deletes the source, so a failed copy leaves the source in place.
        /// The Backup folder is created only under a source whose path does not already contain
        /// "backup".
        /// </summary>
        private void MoveFile(string source, string destination,
                                    string fileName, bool blnOverWriteFile)
        {
            try
            {
                if (File.Exists(source + "\\" + fileName))
                {
                    if (!Directory.Exists(source + "\\Backup")
                        && !source.ToLower().Contains("backup"))
                    {
                        Directory.CreateDirectory(source + "\\Backup");
                    }
                    // The overwrite flag is passed through. A false value makes File.Copy throw
                    // when the target already exists, and that ends in the catch below.
                    File.Copy(source + "\\" + fileName, destination + "\\" + fileName, blnOverWriteFile);
                    File.Delete(source + "\\" + fileName);
                }

            }
            catch
            {
                MessageBox.Show("Error in emp file copy");
            }
        }

        public void DoDeletions(string twFolder)
        {
            // Every relative folder below is appended directly to this trailing backslash.
            twFolder += "\\";
            List<FolderAndMask> deleteLst;
            // "?" in the Win32 search pattern also matches shorter extensions, so this mask takes
            // most files in the folder.
            string strTaxReturnMask = "*.???";
            deleteLst = new List<FolderAndMask>();
            deleteLst.Add(new FolderAndMask("ACK", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("ACK" + "\\" + "PRINTED", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("CASHWISE", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("EMAIL", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("EMAIL" + "\\" + "PRINTED", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("EXPORT", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("IMPORT", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("MAILBOX", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("PROFORMA", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("PROFORMA" + "\\" + "PROCESSED", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("SPOOLER", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("TRANSMIT", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("DATABASE" + "\\" + "BACKUP", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("DATABASE" + "\\" + "NOTES", strTaxReturnMask));
            deleteLst.Add(new FolderAndMask("DATABASE", "*.CDX"));
            deleteLst.Add(new FolderAndMask("DATABASE", "*.DBF"));
            deleteLst.Add(new FolderAndMask("DATABASE", "*.IX"));
            deleteLst.Add(new FolderAndMask("DATABASE", "*.FPT"));
            // ok, deleteLst now contains the different 'folders' and extensions that
            // are supposed to be deleted in each 'taxwise' install.

            // for typical files in the 'users' folder, we will delete by file extension
            List<string> userExtensionList = new List<string> { "PFL", "uhl", "000",  
                                                          "ini", "xml", "pfd", "prt", "pfu",
                                                          "dat", "frm", "elk"};
            // any file under the 'users' folder whose path contains this string
            // *won't* be deleted.
            string noDeleteSubFolder = "training";


            // There are files that we do not want to delete (the zip code table,
            // the Emp table and the zip files in the mailbox folder)
            //
            // So this List contains those qualifiers that say: "don't delete this file"
            List<string> excludeFileList;
            if (Directory.Exists(twFolder + "mailbox"))
            {
                // The checks use Contains against lower-cased paths, so these relative entries
                // keep matching files from any installation root.
                excludeFileList = new List<string> { "database\\zipdata.dbf", "database\\emp.dbf", "database\\emp.cdx"};
                excludeFileList.AddRange(Directory.GetFiles(twFolder + "mailbox", "*.zip"));
                // Mailbox zip paths are lower-cased so that they match the lower-cased candidate
                // paths in the RemoveAll below.
                for (int ii = 0; ii < excludeFileList.Count; ii++)
                    if (excludeFileList[ii].Contains("mailbox"))
                        excludeFileList[ii] = excludeFileList[ii].ToLower();
            }
            else 
            {
                excludeFileList = new List<string> { "database\\zipdata.dbf", "database\\emp.dbf", "database\\emp.cdx"};
            }

            // Now fill deleteFileList with the file names that fit the 'deleteLst' criteria above
            List<string> deleteFileList = new List<string>();
            foreach (FolderAndMask fm in deleteLst)
            {
                if (Directory.Exists(twFolder + fm.Folder))
                {
                    deleteFileList.AddRange(Directory.GetFiles(twFolder + fm.Folder, fm.Mask));
                }
            }

            // Now we will remove from the deleteFileList any file that's in the excluded list
            foreach (string str in excludeFileList)
            {
                // Uses a substring match, so any path containing an excluded entry is kept, for
                // example "emp.dbf" inside a longer name.
                deleteFileList.RemoveAll(s => s.ToLower().Contains(str));
            }

            // Now delete all the files in the deleteFileList.
            foreach (string str in deleteFileList)
            {
                DeleteFile(str);
            }

            // After the mask-based deletions, it also removes Database *.dat files other than
            // those containing "center".
            CleanFolderSpecial(twFolder + "DATABASE");

            // Software that allowed file access to the 'User' folders would
            // allow the clearing to delete _user's_ files. This is intentional.
            // "Consumer" software, such as TaxWise or TaxSlayer will create a sub-folder.
            // Daily 2 will use the \USERS path without a sub-folder.
            // Old Daily 2 versions allowed '_inv' folders. 
            // Backup return folders found at '\USERS\BACKUP'
            // This is taxpayer information (as opposed to program or 'admin' info

            string strUserFolder = twFolder + "USERS";


            if (Directory.Exists(strUserFolder))
            {
                List<string> strUserFileList = new List<string>();
                strUserFileList.AddRange(Directory.GetFiles(strUserFolder, "*", System.IO.SearchOption.AllDirectories));

                // We do NOT want to delete the Training practice dir
                strUserFileList.RemoveAll(s => s.ToLower().Contains(noDeleteSubFolder));
                // OK, so at this point strUserFileList has the file names and paths to all files found under
                // the directory strUserFolder. Files under the sub-folder 'training' have been removed from quueue to delete.

                // The foreach statement removes each of the non-deletable _extensions_ from the possible return 
                // files.
                foreach (string str in userExtensionList)
                {
                    // "?" and "*" patterns match extensions by Win32 rules, so "*.ini" also
                    // matches longer extensions that start with "ini". Those files are kept too.
                    string[] excludeUserFile = Directory.GetFiles(strUserFolder,
                                                "*." + str, System.IO.SearchOption.AllDirectories);
                        //remove excluded files from list for deletion
                    foreach (string strNot in excludeUserFile)
                        {
                            // Removal compares exact strings, which works because both lists come
                            // from the same GetFiles enumeration of strUserFolder.
                            strUserFileList.Remove(strNot);
                        }
                }
            // at this point, strUserFileList contains all the return data (which was deletable).

                // For each of the remaining files, actually do the "secure delete" routine, which
                // overwrites the data and then calls File.Delete(filename).
                foreach (string str in strUserFileList)
                    {
                        DeleteFile(str);
                    }
            }
        }

        public void CleanFolderSpecial(string directory)
        {
            if (Directory.Exists(directory))
            {
                string[] filedat = Directory.GetFiles(directory, "*.dat");
                foreach (string s in filedat)
                {
                    // The check is case-sensitive: a file named with "Center" in capitals would be
                    // deleted.
                    if (!s.Contains("center"))
                    {
                        DeleteFile(s);
                    }
                }
            }
        }

        /// <summary>
        /// In preview mode, nothing is opened or changed; only a message is queued.
        /// </summary>
        public void DeleteFile(string file)
        {
            MethodInvoker methodInvokerDelegate = new MethodInvoker(this.AddListBoxLine);
            if (previewOnly)
            {
                listBoxMessages1.Enqueue("Preview Would be deleted: " + file);
                this.BeginInvoke(methodInvokerDelegate);
                return;
            }
            try
            {
                // Rounds up to whole 512-byte blocks. For example, a 1000-byte file gets 2 blocks,
                // so 1024 random bytes are written over it before it is truncated.
                double blocks = Math.Ceiling(((double)(new FileInfo(file)).Length / 512));
                byte[] blank = new byte[512];
                RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
                FileStream fs = new FileStream(file, FileMode.Open);
                fs.Position = 0;
                for (int i = 0; i < blocks; i++)
                {
                    rng.GetBytes(blank);
                    fs.Write(blank, 0, blank.Length);
                }
                // Truncates to zero after overwriting, so the deleted entry keeps no length or
                // content.
                fs.SetLength(0);
                fs.Close();
                File.Delete(file);
                listBoxMessages1.Enqueue("Deleted: " + file);
                this.BeginInvoke(methodInvokerDelegate);
            }
            catch (Exception e)
            {
                // On failure, the file is logged and skipped, and deletion continues with the next
                // file.
                listBoxMessages1.Enqueue("Exception " + e.Message + " on: " + file);
                this.BeginInvoke(methodInvokerDelegate);
            }
        }

        /// <summary>
        /// This finds where TaxWise has "Backup.001" and "backup.lzh" backup files
        /// and lists them in a window to be deleted
        /// </summary>
        public int DoBackupDeletions(string driveBackup)
        {
            MethodInvoker methodInvokerDelegate = new MethodInvoker(this.AddListBoxLine);
            listBoxMessages1.Enqueue("Now Find and Delete TaxWise Backups on " + driveBackup);
            this.BeginInvoke(methodInvokerDelegate);

            listBoxMessages1.Enqueue("Now Find and Delete TaxWise Backups on " + driveBackup);
            this.BeginInvoke(methodInvokerDelegate);


            // These are the TaxWise backup file names we'll look for.
            string[] backupFileString;
            backupFileString = new string[] { "backup.001", "backup.lzh", 
                                         "backup.opt", "backup.end" };

            // We have a System.Collections.Generic.List,
            // that we can AddRange() to by passing it the result of calling: 
            // traverseTree(driveBackup, backupFileString)
            //
            // with this we are expanding the List<string> results to include
            // the results of calling traverseTree with the driveBackup, and searching
            // with the backupFileString variables.
            
            List<string> backupAllFileResults = new List<string>();
            backupAllFileResults.AddRange(TraverseTree(driveBackup, backupFileString));

            listBoxMessages1.Enqueue("Search Complete on " + driveBackup);
            this.BeginInvoke(methodInvokerDelegate);

            if (backupAllFileResults.Count == 0)
            {
                listBoxMessages1.Enqueue("No Backup Files on " + driveBackup);
                this.BeginInvoke(methodInvokerDelegate);
            }

            if (backupAllFileResults.Count != 0)
            {
                BuFilesForm buFilesFormDlg = new BuFilesForm();
                buFilesFormDlg.buFilesList = backupAllFileResults;

                // A modal dialog shown from the background thread. Only a Cancel result stops the
                // deletion.
                if (buFilesFormDlg.ShowDialog() == DialogResult.Cancel)
                    return 1;
            }



            foreach(string bf in backupAllFileResults)
            {
                if (!previewOnly && (File.GetAttributes(bf) & FileAttributes.ReadOnly)
                    == FileAttributes.ReadOnly)
                {
                    // attempt to change file to get around read only attribute
                    File.SetAttributes(bf, FileAttributes.Normal);
                }
                DeleteFile(bf);
            }
            return 0;
        }

        /// <summary>
        /// This function will recursively search a drive or path for
        /// files with extensions.
        /// </summary>
        /// <param name="root"></param>
        /// <param name="backupFileString"></param>
        private List<string> TraverseTree(string root, String[] backupFileString)
        {
            MethodInvoker methodInvokerDelegateMove = new MethodInvoker(this.SearchMotion);
            MethodInvoker methodInvokerDelegate = new MethodInvoker(this.AddListBoxLine);

            int dirIterator = 0;
            List<string> backupFileList = new List<string>();

            Stack<string> dirs = new Stack<string>(20);

            if (!System.IO.Directory.Exists(root))
            {
                throw new ArgumentException();
            }
            dirs.Push(root);

            while (dirs.Count > 0)
            {
                string currentDir = dirs.Pop();
                string[] subDirs;
                try
                {
                    subDirs = System.IO.Directory.GetDirectories(currentDir);
                }
                // An UnauthorizedAccessException exception will be thrown if we do not have
                // discovery permission on a folder or file. It may or may not be acceptable 
                // to ignore the exception and continue enumerating the remaining files and 
                // folders. It is also possible (but unlikely) that a DirectoryNotFound exception 
                // will be raised. This will happen if currentDir has been deleted by
                // another application or thread after our call to Directory.Exists. The 
                // choice of which exceptions to catch depends entirely on the specific task 
                // you are intending to perform and also on how much you know with certainty
                // about the systems on which this code will run.
                catch (UnauthorizedAccessException)
                {
                    continue;
                }
                catch (System.IO.DirectoryNotFoundException)
                {
                    continue;
                }

                string[] files = null;
                try
                {
                    files = System.IO.Directory.GetFiles(currentDir);
                }
                catch (UnauthorizedAccessException)
                {
                    continue;
                }
                catch (System.IO.DirectoryNotFoundException)
                {
                    continue;
                }
                // Catch specific exceptions to avoid a winforms program crash.
                catch (ArgumentException e)
                {
                    listBoxMessages1.Enqueue("Exception during backup file search: " + e.Message 
                                                    + "\n >>currentDir = " + currentDir);
                    this.BeginInvoke(methodInvokerDelegate);

                    listBoxMessages1.Enqueue("Exception during backup file search: " + e.Message
                                                    + "\n >>currentDir = " + currentDir);
                    this.BeginInvoke(methodInvokerDelegate);

                    continue;
                }
                // Load all the files that match our extensions to a list
                foreach (string file in files)
                {
                    try
                    {
                        foreach (string bakFileName in backupFileString)
                        {
                            // Compares the end of the path against whole names such as
                            // "backup.001", so "mybackup.001" also matches. A file can be added
                            // more than once only if it matches several names.
                            if (file.ToLower().EndsWith(bakFileName))
                            {
                                backupFileList.Add(file);
                            }
                        }

                    }
                    catch (System.IO.FileNotFoundException)
                    {
                        continue;
                    }
                }
                // Push the subdirectories onto the stack for traversal.
                // This could also be done before handing the files.
                foreach (string str in subDirs)
                {
                    if(Directory.Exists(str))
                    {
                        // Hidden folders are never pushed, so nothing below them is searched.
                        if(CheckDirHidden(new DirectoryInfo(str), dirs, str))
                        {
                            // Updates the progress bar only once every 150 folders pushed, so the
                            // UI queue is not flooded.
                            if (0 == dirIterator % 150)
                            {
                                currentDirDepth = dirs.Count;
                                this.BeginInvoke(methodInvokerDelegateMove);
                            }
                            dirIterator += 1;
                        }
                    }
                }
            }
                return backupFileList;
        }
        private bool CheckDirHidden(DirectoryInfo dirinfo, Stack<string> dirs, string str)
        {
            if ((dirinfo.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
                dirs.Push(str);
                return true;
            }
            return false;
        }
    }
}
