/*
 * Shows a progress dialog while an unzip runs through ImportSystem. The caller sets FileName,
 * DirectoryName, password and extract before showing the form, because Load reads them to build
 * the ImportSystem, subscribe to its progress and finished events, and start the unzip. The
 * progress and finished handlers hop onto the UI thread, update the bar, and finally store success
 * and close the form.
 */
using System;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.ImportExport.Classes;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmUnzipFiles : Form
    {
        private String _FileName;
        public String FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        private String _DirectoryName;
        public String DirectoryName
        {
            get { return _DirectoryName; }
            set { _DirectoryName = value; }
        }

        private String _password;
        public String password
        {
            get { return _password; }
            set { _password = value; }
        }

        private Boolean _extract;
        public Boolean extract
        {
            get { return _extract; }
            set { _extract = value; }
        }

        private Boolean _success;
        public Boolean success
        {
            get { return _success; }
            set { _success = value; }
        }

        /// <summary>
        /// Load replaces this with a new instance, so a value assigned through Imp before the form
        /// loads is not used.
        /// </summary>
        ImportSystem imp;
        public ImportSystem Imp
        {
            get { return imp; }
            set { imp = value; }
        }

        public frmUnzipFiles()
        {
            InitializeComponent();
        }

        private void frmUnzipFiles_Load(object sender, EventArgs e)
        {
            imp = new ImportSystem(FileName, DirectoryName, false);
            imp.UnzipProgressEvent += new ImportSystem.UnzipProgressHandler(importSolarAccess_unzipFilesProgress);
            imp.UnzipFinishedEvent += new ImportSystem.UnzipFinishedHandler(importSolarAccess_unzipFilesFinished);
            imp.starUnzipFiles(password, extract, FileName);
        }

        private void importSolarAccess_unzipFilesProgress(object sender, UnzipFilesProgressEventArgs e)
        {
            // The events can be raised from a non-UI thread; BeginInvoke queues this same handler
            // on the UI thread and returns, so the control updates below only run there.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ImportSystem.UnzipProgressHandler(importSolarAccess_unzipFilesProgress), sender, e);
                return;
            }

            // Maximum is set before Value so a new value such as 80 of 100 stays in range;
            // ProgressBar throws if Value exceeds Maximum.
            progressBarUnzip.Maximum = e.maxProgress;
            progressBarUnzip.Value = e.progress;
        }

        private void importSolarAccess_unzipFilesFinished(object sender, UnzipFilesFinishedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ImportSystem.UnzipFinishedHandler(importSolarAccess_unzipFilesFinished), sender, e);
                return;
            }
            
            success = e.success;
            // Closing ends the modal dialog (Mono keeps the caller disabled after a hide); a closed
            // modal form is not disposed, so the caller can still read success afterwards.
            this.Close();
        }

    }
}
