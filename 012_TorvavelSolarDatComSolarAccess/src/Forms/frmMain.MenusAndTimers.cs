/*
 * Handles the main window's toolbar buttons, menu items, status bar and two timers. Hover, leave
 * and open handlers swap each toolbar button's image for the language variant picked by
 * cInfo.LCID, and the BtnXxxClicked flags together with DropDownClosed decide whether a hover or
 * leave may replace the image of the button that is currently selected. File, help and web menu
 * items hand paths or URLs to StartWithShell, and the two file-open items pause the auto-download
 * timer around their dialogs. A status bar double click toggles auto-download, and each tick of
 * the auto-download timer either counts downloadCount down or collects the schedules of the
 * flagged systems in the system drop-down and checks them until DoAutodownload returns true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using log4net;

using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.MessageFactory;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Restores the inactive Start image when the pointer leaves, but only while Start is not
        /// the selected button, so the active image set on click survives. The LCID chain picks the
        /// language-suffixed resource, e.g. 1040 picks start_it_off, and any ID not listed falls
        /// back to the en image.
        /// </summary>
        private void toolStripBtnStart_MouseLeave(object sender, EventArgs e)
        {            
            if (!BtnStartClicked)
            {
                if (cInfo.LCID == 1031)
                    this.toolStripBtnStart.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_de_off;
                else if (cInfo.LCID == 1033)
                    this.toolStripBtnStart.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_en_off;
                else if (cInfo.LCID == 1040)
                    this.toolStripBtnStart.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_it_off;
                else if (cInfo.LCID == 1036)
                    this.toolStripBtnStart.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_fr_off;
                else if (cInfo.LCID == 1042)
                    this.toolStripBtnStart.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_ko_off;
                else if (cInfo.LCID == 3082)
                    this.toolStripBtnStart.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_es_off;
                else if (cInfo.LCID == 1029)
                    this.toolStripBtnStart.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_cs_off;
                else
                    //default
                    this.toolStripBtnStart.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.start_en_off;
            }
        }
        
        /// <summary>
        /// Shows the hover image of the system drop-down only while it is not the selected button;
        /// the LCID-to-suffix chain matches the other image handlers, with the en variant for
        /// unlisted IDs.
        /// </summary>
        private void toolStripDropDownBtnSystem_MouseEnter(object sender, EventArgs e)
        {
            if (!BtnSystemClicked)
            {
                if (cInfo.LCID == 1031)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_de_off_hover;
                else if (cInfo.LCID == 1033)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_en_off_hover;
                else if (cInfo.LCID == 1040)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_it_off_hover;
                else if (cInfo.LCID == 1036)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_fr_off_hover;
                else if (cInfo.LCID == 1042)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_ko_off_hover;
                else if (cInfo.LCID == 3082)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_es_off_hover;
                else if (cInfo.LCID == 1029)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_cs_off_hover;
                else
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_en_off_hover;
            }
        }

        private void toolStripDropDownBtnSystem_MouseLeave(object sender, EventArgs e)
        {            
            // Both conditions are needed: while the drop-down list is open DropDownClosed is
            // false, so moving the pointer off the button into the list keeps the on image that
            // the opening handler set.
            if (!BtnSystemClicked && DropDownClosed)
            {
                if (cInfo.LCID == 1031)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_de_off;
                else if (cInfo.LCID == 1033)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_en_off;

                else if (cInfo.LCID == 1040)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_it_off;
                else if (cInfo.LCID == 1036)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_fr_off;
                else if (cInfo.LCID == 1042)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_ko_off;
                else if (cInfo.LCID == 3082)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_es_off;
                else if (cInfo.LCID == 1029)
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_cs_off;
                else
                    this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_en_off;
            }
        }

        /// <summary>
        /// Reuses the opening handler directly, so it only swaps in the on image, clears
        /// DropDownClosed and runs CheckLoadedImages; it does not itself show the drop-down list.
        /// </summary>
        public void SwitchOverToSystem()
        {
            toolStripDropDownBtnSystem_DropDownOpening(this, new EventArgs());
        }

        /// <summary>
        /// Runs when the list opens and through SwitchOverToSystem; unlike the hover and leave
        /// handlers it sets the on image whatever the value of BtnSystemClicked.
        /// </summary>
        private void toolStripDropDownBtnSystem_DropDownOpening(object sender, EventArgs e)
        {                                
            // Cleared first so that the MouseLeave handler, which fires as the pointer moves into
            // the list, leaves the on image in place.
            DropDownClosed = false;

            if (cInfo.LCID == 1031)
                this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_de_on;
            else if (cInfo.LCID == 1033)
                this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_en_on;
            else if (cInfo.LCID == 1040)
                this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_it_on;
            else if (cInfo.LCID == 1036)
                this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_fr_on;
            else if (cInfo.LCID == 1042)
                this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_ko_on;
            else if (cInfo.LCID == 3082)
                this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_es_on;
            else if (cInfo.LCID == 1029)
                this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_cs_on;
            else
                this.toolStripDropDownBtnSystem.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.anlagen_en_on;

            CheckLoadedImages(toolStripDropDownBtnSystem);
        }
        
        /// <summary>
        /// Switches the main window to the park view: it rebuilds an empty tree, marks Park as the
        /// only selected button, swaps the toolbar buttons to the park set, drops any server link
        /// and then opens a new park overview as an MDI child.
        /// </summary>
        private void toolStripBtnPark_Click(object sender, EventArgs e)
        {
            CreateAnEmptyTreeView();

            if (cInfo.LCID == 1031)
                this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_de_on;
            else if (cInfo.LCID == 1033)
                this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_en_on;
            else if (cInfo.LCID == 1040)
                this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_it_on;
            else if (cInfo.LCID == 1036)
                this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_fr_on;
            else if (cInfo.LCID == 1042)
                this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_ko_on;
            else if (cInfo.LCID == 3082)
                this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_es_on;
            else if (cInfo.LCID == 1029)
                this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_cs_on;
            else
                this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_en_on;

            // Exactly one selected flag stays true; the hover and leave handlers of the other
            // buttons check their own flag, so from here on they may swap their images again while
            // Park keeps its on image.
            BtnParkClicked = true;
            BtnAdminClicked = false;
            BtnStartClicked = false;
            BtnSystemClicked = false;

            statusBarPanel2.Text = "";
            CheckLoadedImages(toolStripBtnPark);
            // Shows toolStrip3 and leaves only the total-view and compare buttons of this group
            // visible; the systems drop-down, connect, disconnect, download and start-site buttons
            // are hidden for the park view.
            toolStrip3.Visible = true;
            toolStripDropDownBtnSystems.Visible = false;
            toolStripDropDownBtnSystems.Visible = false;            
            toolStripBtnConnect.Visible = false;
            toolStripBtnDisconnect.Visible = false;
            toolStripBtnDownload.Visible = false;            
            toolStripBtnStartsite.Visible = false;
            toolStripBtnTotalView.Visible = true;
            toolStripBtnCompare.Visible = true;
            
            // A failing disconnect is only logged, so the switch to the park view goes on even
            // when the server link cannot be closed.
            try
            {
                DisconnectLnServer();
            }
            catch (Exception)
            {
                log.Info("DisconnecLnServer thorows an exception");
            }

            // Runs before the new overview is created and attached, so this call cannot close the
            // overview shown below.
            CloseAllOpenForms();

            frmParkOverview formParkOverview = new frmParkOverview();
            formParkOverview.MdiParent = this;
            formParkOverview.Show();
        }

        /// <summary>
        /// Same guard as the other hover handlers: the hover image is set only while Park is not
        /// the selected button, with park_en_off_hover for any LCID not listed.
        /// </summary>
        private void toolStripBtnPark_MouseEnter(object sender, EventArgs e)
        {
            if (!BtnParkClicked)
            {
                if (cInfo.LCID == 1031)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_de_off_hover;
                else if (cInfo.LCID == 1033)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_en_off_hover;
                else if (cInfo.LCID == 1040)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_it_off_hover;
                else if (cInfo.LCID == 1036)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_fr_off_hover;
                else if (cInfo.LCID == 1042)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_ko_off_hover;
                else if (cInfo.LCID == 3082)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_es_off_hover;
                else if (cInfo.LCID == 1029)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_cs_off_hover;
                else
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_en_off_hover;
            }
        }

        /// <summary>
        /// The off image is restored only while Park is not selected, so a click's on image is
        /// kept; each listed LCID sets its own resource and any other ID sets park_en_off.
        /// </summary>
        private void toolStripBtnPark_MouseLeave(object sender, EventArgs e)
        {
            if (!BtnParkClicked)
            {
                if (cInfo.LCID == 1031)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.pq_de_off;
                else if (cInfo.LCID == 1033)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_en_off;
                else if (cInfo.LCID == 1040)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_it_off;
                else if (cInfo.LCID == 1036)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_fr_off;
                else if (cInfo.LCID == 1042)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_ko_off;
                else if (cInfo.LCID == 3082)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_es_off;
                else if (cInfo.LCID == 1029)
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_cs_off;
                else
                    this.toolStripBtnPark.Image = global::Torvavel.Solar.DatCom.SolarAccess.Properties.Resources.park_en_off;
            }
        }

        /// <summary>
        /// Hands a document or URL to the shell, as Process.Start does on Windows. Mono 6.8 on Linux
        /// throws Win32Exception there instead of handing it to xdg-open, so xdg-open is started. A
        /// file goes by its full path: MONO_IOMAP maps the backslashes of the program's paths only
        /// for Mono's own file calls.
        /// </summary>
        internal static void StartWithShell(string fileOrUrl)
        {
            // On any platform other than Unix the argument goes straight to Process.Start, which
            // on the .NET Framework uses the shell by default.
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                Process.Start(fileOrUrl);
            else
            {
                // Only existing files are made absolute, so a URL or a name that is not a file
                // passes through unchanged; e.g. ./hlp/x.chm becomes the full path under the
                // current directory.
                if (System.IO.File.Exists(fileOrUrl))
                    fileOrUrl = System.IO.Path.GetFullPath(fileOrUrl);
                // The argument is wrapped in double quotes so a path with spaces reaches xdg-open
                // as one argument; UseShellExecute is off so the xdg-open executable itself is
                // started.
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + fileOrUrl + "\"") { UseShellExecute = false });
            }
        }

        /// <summary>
        /// Opens the vendor web page; any exception from the launch is swallowed, so a failed
        /// launch makes the click do nothing visible.
        /// </summary>
        private void ToolStripMenuItemWWW_Click(object sender, EventArgs e)
        {
            try
            {
                StartWithShell("http://www.vendor.example/");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the info window modally with this form as owner, so the main window stays blocked
        /// until it closes.
        /// </summary>
        private void ToolStripMenuItemInfo_Click(object sender, EventArgs e)
        {
            frmInfo formInfo = new frmInfo();
            formInfo.ShowDialog(this);
        }

        /// <summary>
        /// Picks the help file by cInfo.LCID, with the _EA file for any ID not listed; the Process
        /// object only holds the chosen name and is never started itself, since StartWithShell does
        /// the launch.
        /// </summary>
        private void ToolStripMenuItemHelp_Click(object sender, EventArgs e)
        {
            Process p = new Process();
            if (cInfo.LCID == 1031)
                p.StartInfo.FileName = "./hlp/Solar.access.chm";
            else if (cInfo.LCID == 1033)
                p.StartInfo.FileName = "./hlp/Solar.access_EA.chm";
            else if (cInfo.LCID == 3082)
                p.StartInfo.FileName = "./hlp/Solar.access_ES.chm";
            else if (cInfo.LCID == 1040)
                p.StartInfo.FileName = "./hlp/Solar.access_IT.chm";
            else if (cInfo.LCID == 1036)
                p.StartInfo.FileName = "./hlp/Solar.access_FR.chm";
            else if (cInfo.LCID == 1029)
                p.StartInfo.FileName = "./hlp/SolarAccess_CS.chm";
            else if (cInfo.LCID == 1042)
                p.StartInfo.FileName = "./hlp/SolarAccess_KO.chm";
            else
                p.StartInfo.FileName = "./hlp/Solar.access_EA.chm";

            
            // The relative path resolves against the current directory, so a missing file or a
            // different working directory ends in the swallowed exception below, with no message
            // to the user.
            try
            {
                StartWithShell(p.StartInfo.FileName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stops the auto-download timer while the modal file dialog is open so no tick fires
        /// meanwhile, and restarts it afterwards only if AutoDownloadActive is set.
        /// </summary>
        private void energiereportÖffnenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisableAndStopTimerAutoDownload();
            openFileDialogEnergyReport.Filter = ResourceText.GetString("XlsFile");

             // Without a selected system the dialog starts in the program folder under Program
             // Files; with one it starts in that system's Energy Report subfolder, and if building
             // that path throws it uses the system folder itself.
             if (PvSystem == null)
            {
                openFileDialogEnergyReport.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\";
            }
            else
            {
                try
                {
                    openFileDialogEnergyReport.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSystem.Name + "\\Energy Report\\";
                }
                catch (Exception)
                {                
                    openFileDialogEnergyReport.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSystem.Name + "\\" ;
                }

            }
            

            // Only an OK result opens the chosen file through the shell; Cancel goes straight to
            // restarting the timer.
            if (openFileDialogEnergyReport.ShowDialog() == DialogResult.OK)
            {
                StartWithShell(openFileDialogEnergyReport.FileName);
            }

            EnableAndStartTimerAutoDownload();
        }

        /// <summary>
        /// Prints the archive inverter chart when that call works; any exception there, for example
        /// a null myInstance, makes it print the park chart instead.
        /// </summary>
        private void druckenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                frmArchiveInverter.myInstance.PrintChart();
            }
            catch (Exception)
            {
                frmPark.myInstance.PrintChart();
            }
        }

        /// <summary>
        /// Public so other windows can grey out the print item; this method never enables it again.
        /// </summary>
        public void DisablePrintButton()
        {
            druckenToolStripMenuItem.Enabled = false;
        }

        private void importierenToolStripMenuItem_Click(object sender, EventArgs e)
        {            
        }

        /// <summary>
        /// Closes the main form through the normal Close path, so the form's closing events run as
        /// they do for the window's own close button.
        /// </summary>
        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void exportierenToolStripMenuItem_Click(object sender, EventArgs e)
        {            
        }

        /// <summary>
        /// Works like the energy report item, reusing the same dialog and XlsFile filter and the
        /// same timer pause, but starts in the system's Service mails subfolder.
        /// </summary>
        private void servicemailÖffnenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisableAndStopTimerAutoDownload();
            openFileDialogEnergyReport.Filter = ResourceText.GetString("XlsFile");

            if (PvSystem == null)
            {
                openFileDialogEnergyReport.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\";
            }
            else
            {
                try
                {
                    openFileDialogEnergyReport.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSystem.Name + "\\Service mails\\";
                }
                catch (Exception)
                {
                    openFileDialogEnergyReport.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PvSystem.Name + "\\";
                }
            }

            if (openFileDialogEnergyReport.ShowDialog() == DialogResult.OK)
            {
                StartWithShell(openFileDialogEnergyReport.FileName);
            }

            EnableAndStartTimerAutoDownload();
        }

        /// <summary>
        /// A one-shot retry: the timer is stopped before the password check runs, so each start
        /// gives exactly one call, and the timer itself is passed on as sender.
        /// </summary>
        private void timerPasswordRetry_Tick(object sender, EventArgs e)
        {
            timerPasswordRetry.Stop();
            timerPasswordRetry.Enabled = false;
            node_IsPasswordRequired(sender, e);
        }

        /// <summary>
        /// Restarts the timer only while auto-download is switched on, so callers that paused it
        /// around a dialog cannot turn it on against the user's choice; the method below stops it
        /// unconditionally.
        /// </summary>
        public void EnableAndStartTimerAutoDownload()
        {
            if (AutoDownloadActive)
            {
                timerAutoDownload.Enabled = true;
                timerAutoDownload.Start();
            }
        }

        public void DisableAndStopTimerAutoDownload()
        {
            timerAutoDownload.Enabled = false;
            timerAutoDownload.Stop();
        }                
        
        /// <summary>
        /// Compares each drop-down item's text with name by exact, case-sensitive ordinal equality
        /// and keeps scanning after a match; every item must be a ToolStripDropDownItem for the
        /// loop's cast, and an empty list gives false.
        /// </summary>
        public bool IsSystemAlreadyIn(string name)
        {            
            bool isAlreadyIn = false;
            
            foreach (ToolStripDropDownItem system in toolStripDropDownBtnSystem.DropDownItems)
            {                
                if (system.Text.Equals(name))                
                    isAlreadyIn = true;                            
            }

            return isAlreadyIn;
        }

        /// <summary>
        /// Copies the items into an array first because the collection is cleared before the sorted
        /// items are added back; each item must be a ToolStripMenuItem, or the cast throws before
        /// the drop-down is changed.
        /// </summary>
        public void SortSystemAlphabetically()
        {
            ToolStripItemCollection tsic = toolStripDropDownBtnSystem.DropDownItems;
            ToolStripMenuItem[] array = new ToolStripMenuItem[tsic.Count];
            
            int i = 0;
            foreach (ToolStripItem item in tsic)
            {
                array[i] = (ToolStripMenuItem)item;
                i++;
            }

            // Orders the array by the Text property through ObjectComparer, then the drop-down is
            // rebuilt in that order.
            Array.Sort(array, new Classes.ObjectComparer(new string[] { "Text" }));
            toolStripDropDownBtnSystem.DropDownItems.Clear();
            toolStripDropDownBtnSystem.DropDownItems.AddRange(array);
        }

        /// <summary>
        /// A left double click toggles auto-download when it lands at or beyond the right edge of
        /// the first two panels; e.g. with panel widths 200 and 150, clicks at X 350 or more
        /// toggle. The current state is read from the panel text, and text, timer and
        /// AutoDownloadActive are switched together.
        /// </summary>
        private void statusBar1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                StatusBar sb = (StatusBar)sender;
                int wid = sb.Panels[0].Width + sb.Panels[1].Width;
                if (e.X >= wid)
                {
                    if (statusBarPanel3.Text.Equals(ResourceText.GetString("AutoDownloadActive")))
                    {
                        statusBarPanel3.Text = ResourceText.GetString("AutoDownloadDeactive");
                        timerAutoDownload.Stop();
                        timerAutoDownload.Enabled = false;
                        AutoDownloadActive = false;
                    }
                    else
                    {
                        statusBarPanel3.Text = ResourceText.GetString("AutoDownloadActive");
                        timerAutoDownload.Enabled = true;
                        timerAutoDownload.Start();
                        AutoDownloadActive = true;
                    }
                }
            }
        }

        /// <summary>
        /// Each tick either counts downloadCount down by one or, once it is zero, scans the
        /// schedules; e.g. a count of 3 lets three ticks pass without a scan. The scan rebuilds
        /// downloads from scratch, then stops at the first entry for which DoAutodownload returns
        /// true, so at most one entry gets that result per tick.
        /// </summary>
        private void timerAutoDownload_Tick(object sender, EventArgs e)
        {
            if (downloadCount == 0)
            {
                ToolStripItemCollection tsic = toolStripDropDownBtnSystem.DropDownItems;
                
                downloads.Clear();

                foreach (ToolStripItem item in tsic)
                {                    
                    // Each drop-down item is expected to carry its DBPVSystem in Tag; only systems
                    // flagged AutoDownload are reloaded from the database by ID to get their
                    // current schedule entries.
                    DBPVSystem sdPVSystem = (DBPVSystem)item.Tag;

                    if (sdPVSystem.AutoDownload)
                    {                        
                        // Any failure while loading or locking skips the rest of that system's
                        // entries; entries already added stay in downloads and the scan goes on
                        // with the next item.
                        try
                        {
                            sdPVSystem = daoFactory.GetPVSystemDao().GetById(sdPVSystem.ID, false);
                            foreach (DBAutoDownload ad in sdPVSystem.AutoDownloadDetails)
                            {
                                NHibernateSessionManager.Instance.Lock(ad);
                                downloads.Add(ad);
                            }
                        }
                        catch
                        {

                        }
                    }
                }//Get Systems

                foreach (DBAutoDownload autoDld in downloads)
                {
                    // Last import of the entry's system, handed to DoAutodownload together with
                    // the time the latest download should have happened.
                    DBImport lastImport = daoFactory.GetPVSystemDao().GetLastDownload(autoDld.PVSystem.ID);
                    
                    // A system with two trials is skipped while its last try is under 11 hours
                    // old; e.g. Trials 2 and LastTry 5 hours ago skips it, 12 hours ago lets it
                    // through, and a Trials value of 1 never skips.
                    if (FindExtendedAutodownload(autoDld.PVSystem.ID) != null)
                    {
                        ExtendedAutoDownload auto = FindExtendedAutodownload(autoDld.PVSystem.ID);
                        TimeSpan ts = DateTime.Now- auto.LastTry;
                        if (auto.Trials == 2 && ts.TotalHours < 11)
                        {
                            continue;

                        }
                    }

                    // DownloadInterval 0 takes the plain schedule, 1 the weekday schedule and any
                    // other value the hourly one; each branch sets downloadDate before calling
                    // DoAutodownload and resets it to the default DateTime when the call returns
                    // false, so the set value only survives when the tick returns.
                    if (autoDld.DownloadInterval == 0)
                    {
                        downloadDate = AutoDownloadMethods.WhenShouldLastDownloadBe(autoDld);
                        DateTime latestResult = AutoDownloadMethods.WhenShouldLastDownloadBeen(autoDld);
                        if (DoAutodownload(lastImport, autoDld, latestResult))
                        {
                            return;
                        }
                        downloadDate = new DateTime();
                    }
                    else if (autoDld.DownloadInterval == 1)
                    {
                        bool[] weekDays = AutoDownloadMethods.MakeArrayOfWeekdays(autoDld);
                        downloadDate = AutoDownloadMethods.WhenShouldLastDownloadBe(autoDld, weekDays);
                        DateTime latestResult = AutoDownloadMethods.WhenShouldLastDownloadBeen(autoDld, weekDays);
                        if (DoAutodownload(lastImport, autoDld, latestResult))
                        {
                            return;
                        }
                        downloadDate = new DateTime();
                    }
                    else
                    {
                        Boolean[] constHours = AutoDownloadMethods.MakeArrayOf24Hours(autoDld);
                        DateTime result = AutoDownloadMethods.WhenShouldLastDownloadBeenHourly(constHours);
                        downloadDate = AutoDownloadMethods.WhenShouldLastDownloadBeHourly(constHours);
                        if (DoAutodownload(lastImport, autoDld, result))
                        {
                            return;
                        }
                        downloadDate = new DateTime();
                    }

                }//foreach
            }//if
            else
            {
                // A nonzero count only decrements; the scan runs on the first tick that finds it
                // at zero, e.g. a count of 1 becomes 0 here and the next tick scans.
                downloadCount--;            
            }
        }
    }//class
}//namespace
