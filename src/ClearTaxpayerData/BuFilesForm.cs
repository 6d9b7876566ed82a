using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ClearTaxpayerData
{
    /// <summary>
    /// Lists the backup files that were found; Delete (OK) lets them be deleted, Cancel keeps
    /// them.
    /// </summary>
    public partial class BuFilesForm : Form
    {
        public BuFilesForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the backup files shown in the list when the form loads.
        /// </summary>
        public List<string> buFilesList
        {
            get;
            set;
        }

        private void BuFilesForm_Load(object sender, EventArgs e)
        {
            if (buFilesList != null)
            {
                foreach (string file in buFilesList)
                {
                    buFilesListBox.Items.Add(file);
                }
            }
        }
    }
}
