/*
 * Runs a start-up version check, then opens the status window over folders taken from the command
 * line. Main creates CheckSoftwareVersion and calls DetermineSoftwareVersion. That method probes
 * the network, reads a published version string, compares it with the running assembly's version
 * and may ask the user whether to quit. Its ExitProgram flag is the only result Main reads. Only
 * if that flag stays false does Main build the installation and backup lists from the arguments,
 * hand them to StatusWindow and run it as the message loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ClearTaxpayerData
{
    class CheckSoftwareVersion
    {
        /// <summary>
        /// ExitProgram starts false, so the program goes on unless one of the dialogs in
        /// DetermineSoftwareVersion sets it.
        /// </summary>
        public CheckSoftwareVersion()   // constructor
        {
            this.ExitProgram = false;
            return;    // path through constructor

        } //-- END OF CONSTRUCTOR for CheckSoftwareVersion --\\

        public bool ExitProgram { get; set; }   // if version check fails, exit program

        /// <summary>
        /// Builds a GetWebProductVersion twice: first only to learn whether the network is
        /// reachable, then, if it is, to read the published version string. With no network the
        /// user picks Yes to quit or No to go on, and no comparison is made.
        /// </summary>
        public void DetermineSoftwareVersion()
        {
            string ThisAppFileVersionPath = "http://www.taxhelpers.example/FileVersioning/CTPDVersion.txt";
            string SiteLandingPage = "http://www.volunteerportal.example/sk/technology.html/";
            string ProductLandingPage = "http://www.volunteerportal.example/sk/technology.html/";
            string ProductName = "TW 2010";
            string ProductVersionName = "Clear TaxPayer Data Version";
            Boolean blnValidWebVersion = false;
            string strWebProductVersion = "";

            GetWebProductVersion CtdWebProductVersion = null;
            Boolean internetAvailable = false;

            // check to see if Internet is available
            CtdWebProductVersion = new GetWebProductVersion(ThisAppFileVersionPath);
            internetAvailable = CtdWebProductVersion.blnInternetConnAvailable;
            string ErrorMessage = CtdWebProductVersion.ErrorMessage;

            CtdWebProductVersion = null;
            if (internetAvailable == false)
            {
                string question = "Internet connection is not available.\n\n" +
                             ProductName + " may or may not work with the verson of the Utility\nthat you have on your PC.\n\n" +
                             "Do you want to Exit Utility? \n    Exit program <Yes>\n    Continue with program <No>\n";

                DialogResult dr = MessageBox.Show(question, "Update Software", MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                {
                    this.ExitProgram = true;
                }
            }
            if (internetAvailable == true)
            {
                // The version path used here ends in ".txt", so the verbose constructor is the
                // branch taken.
                if (ThisAppFileVersionPath.EndsWith(".txt"))
                {
                    Boolean blnVerbose = true;
                    CtdWebProductVersion = new GetWebProductVersion(ThisAppFileVersionPath, ProductVersionName, blnVerbose);
                }
                else
                {
                    CtdWebProductVersion = new GetWebProductVersion(ThisAppFileVersionPath, ProductVersionName);
                }
                strWebProductVersion = CtdWebProductVersion.strWebProductVersion;
                blnValidWebVersion = CtdWebProductVersion.blnValidWebVersion;
                ErrorMessage = CtdWebProductVersion.ErrorMessage;
            }

            // compare web versions to current file versions
            if ((blnValidWebVersion == true) && (internetAvailable != false))
            {
                string PCver = Application.ProductVersion;

                string upToDateMessage = "";
                ProductVersion WebProductVersion = new ProductVersion(strWebProductVersion);
                ProductVersion PCProductVersion = new ProductVersion(PCver);

                // Equality is decided by ProductVersion.Equals on the two parsed strings. A match
                // shows the current major.minor and returns with ExitProgram still false.
                Boolean match = PCProductVersion.Equals(WebProductVersion);

                if ((blnValidWebVersion == true))
                {
                    if (match) // product versions match
                    {
                        upToDateMessage = string.Format("Application is currently up to date\n\nSoftware version is {0}.{1}", PCProductVersion.Major, PCProductVersion.Minor);
                        MessageBox.Show(upToDateMessage);
                        return;
                    }
                }
                else if (blnValidWebVersion == false)
                {
                    MessageBox.Show("Not able to determine Web software version for:\n" + CtdWebProductVersion.ErrorMessage);
                }

                if (match == false) // product versions don't match - find latest version
                {
                    // Placeholders {4} and {5} repeat the web major and minor, which is why those
                    // two values are passed twice below. For a PC at 1.2 and a web version of 1.3,
                    // the text reads Major version 1, Minor version 2, then Major version 1, Minor
                    // version 3, and Version 1.3.
                    string message = "Software on PC is\n    Major version {0}, Minor version {1}\n\nSoftware on Fabrikam Extranet is\n    Major version {2}, Minor version {3}.\n\nPlease go to " + ProductLandingPage +
                                            "\n    and look for:   " + ProductVersionName + " Version {4}.{5}\n\n" + ProductName +
                                            " may or may not work with the verson of the Utility\nthat you have on your PC.\n\nUpdate to latest version? <Yes> or \nContinue with program <No>";

                    string messageFIN = string.Format(message, PCProductVersion.Major, PCProductVersion.Minor, WebProductVersion.Major,
                                                    WebProductVersion.Minor, WebProductVersion.Major, WebProductVersion.Minor);

                    DialogResult dr = MessageBox.Show(messageFIN, "Update Software", MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    // Yes opens the landing page in a separate browser process and sets
                    // ExitProgram so Main stops. No falls through, and the program continues with
                    // the version already installed.
                    if (dr == System.Windows.Forms.DialogResult.Yes)
                    {
                        // launch Browser
                        System.Diagnostics.Process browser = new System.Diagnostics.Process();
                        browser.StartInfo.FileName = "iexplore.exe";
                        browser.StartInfo.Arguments = SiteLandingPage;
                        browser.Start();
                        this.ExitProgram = true;
                        return;
                    }
                }
            }
            else if (internetAvailable == true)
                MessageBox.Show("Not able to determine Web software version for:\n" + ErrorMessage);

        }
    }

    static class Program
    {
        /// <summary>
        /// Checks the version, then clears the installations ("uts??" folders) under each root
        /// given on the command line and searches those roots for backups. "/preview" only lists.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Visual styles are enabled before the version check, so its message boxes already use
            // them.
            Application.EnableVisualStyles();

            CheckSoftwareVersion checkVersion = new CheckSoftwareVersion();
            checkVersion.DetermineSoftwareVersion();
            if (checkVersion.ExitProgram)
                return;

            StatusWindow statusWindow = new StatusWindow();
            statusWindow.twInstallationsCTD = new List<string>();
            statusWindow.twBackupsCTD = new List<string>();
            foreach (string arg in args)
            {
                // The switch is matched without regard to case and may appear anywhere among the
                // arguments. It only sets the flag and adds no folder.
                if (arg.ToLower() == "/preview")
                {
                    statusWindow.previewOnly = true;
                }
                else
                {
                    // Every other argument is taken as a root folder, and the pattern selects its
                    // direct subfolders named uts plus up to two more characters. A path that does
                    // not exist makes GetDirectories throw before the window opens. A repeated
                    // argument is added twice to both lists.
                    statusWindow.twInstallationsCTD.AddRange(Directory.GetDirectories(arg, "uts??"));
                    statusWindow.twBackupsCTD.Add(arg);
                }
            }
            // Blocks until the status window closes. The lists and the preview flag are all set
            // before it starts.
            Application.Run(statusWindow);
        }
    }
}
