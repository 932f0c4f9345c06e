/*
 * Switches the main toolbar of the MDI main form between its Start, Administration, Park and
 * system-selection modes, and swaps each button's picture between "on", "off" and "hover" variants
 * chosen by the LCID of cInfo. Each click handler sets its own button to "on", then calls
 * CheckLoadedImages, which sets the other main buttons to "off". It also resets the four
 * BtnXxxClicked flags so exactly one of them is true, and the MouseEnter/MouseLeave handlers read
 * these flags. The handlers then show or hide the secondary buttons and toolStrip3, drop any
 * server connection through DisconnectLnServer, and open the form that belongs to the chosen mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmMain : Form
    {
        // Setzt die Bilder der übrigen Hauptbuttons auf "off", abhängig vom geklickten Button
        // A7: modif. nach Redesignvorgaben SA 1.1.0
        private void CheckLoadedImages(ToolStripItem clickedItem)
        {
            // Exactly one of these two locals ends up non-null for a ToolStripButton or a
            // ToolStripDropDownButton, and the branches below test them to decide which buttons to
            // turn off. If clickedItem is null, the cast yields null without throwing, both stay
            // null and the method changes nothing.
            ToolStripButton selectedButton = null;
            ToolStripDropDownButton ddButton = null;
            try
            {
                // The exception is the type test here: for a ToolStripDropDownButton this cast
                // throws InvalidCastException, because the two classes are not derived from each
                // other, and control moves to the catch.
                selectedButton = (ToolStripButton)clickedItem;
            }
            catch (Exception)
            {
                // For an item that is neither a ToolStripButton nor a ToolStripDropDownButton,
                // this second cast throws too, and that exception leaves the method uncaught.
                ddButton = (ToolStripDropDownButton)clickedItem;
            }

            // Ddbutton selected
            if (ddButton != null)
            {
                // SA 1.1.0, Anlagen auswählen
                #region "Anlagen Auswählen" Button

                // Switchabfrage auf LCID; Entscheidet über die Sprache, also auch, welches Bild geladen wird
                if (cInfo.LCID == 1031)
                {
                    // The drop-down branch turns off Park, Administration and Start and leaves
                    // toolStripDropDownBtnSystem as it is, since that is the clicked control. Each
                    // LCID branch sets the same three buttons and differs only in the language
                    // suffix of the resource.
                    toolStripBtnPark.Image = Properties.Resources.pq_de_off;
                    toolStripBtnAdministration.Image = Properties.Resources.administration_de_off;
                    toolStripBtnStart.Image = Properties.Resources.start_de_off;

                }
                else if (cInfo.LCID == 1033)
                {
                    toolStripBtnPark.Image = Properties.Resources.park_en_off;
                    toolStripBtnAdministration.Image = Properties.Resources.administration_en_off;
                    toolStripBtnStart.Image = Properties.Resources.start_en_off;
                }
                else if (cInfo.LCID == 1040)
                {
                    toolStripBtnPark.Image = Properties.Resources.park_it_off;
                    toolStripBtnAdministration.Image = Properties.Resources.administration_it_off;
                    toolStripBtnStart.Image = Properties.Resources.start_it_off;
                }
                else if (cInfo.LCID == 1036)
                {
                    toolStripBtnPark.Image = Properties.Resources.park_fr_off;
                    toolStripBtnAdministration.Image = Properties.Resources.administration_fr_off;
                    toolStripBtnStart.Image = Properties.Resources.start_fr_off;
                }
                else if (cInfo.LCID == 1042)
                {
                    toolStripBtnPark.Image = Properties.Resources.park_ko_off;
                    toolStripBtnAdministration.Image = Properties.Resources.administration_ko_off;
                    toolStripBtnStart.Image = Properties.Resources.start_ko_off;
                }
                else if (cInfo.LCID == 3082)
                {
                    toolStripBtnPark.Image = Properties.Resources.park_es_off;
                    toolStripBtnAdministration.Image = Properties.Resources.administration_es_off;
                    toolStripBtnStart.Image = Properties.Resources.start_es_off;
                }
                else if (cInfo.LCID == 1029)
                {
                    toolStripBtnPark.Image = Properties.Resources.park_cs_off;
                    toolStripBtnAdministration.Image = Properties.Resources.administration_cs_off;
                    toolStripBtnStart.Image = Properties.Resources.start_cs_off;
                }
                else
                {
                    // Any LCID not matched above, for example 2057, falls back to the English
                    // pictures. The same fallback is used in every LCID chain in this file.
                    toolStripBtnPark.Image = Properties.Resources.park_en_off;
                    toolStripBtnAdministration.Image = Properties.Resources.administration_en_off;
                    toolStripBtnStart.Image = Properties.Resources.start_en_off;
                }
                #endregion
            }
            
            // The button branch below is chosen by the Name string, not by object identity, so
            // renaming a button in the designer changes which branch it takes.
            if (selectedButton != null)
            {
                if (selectedButton.Name.Equals("toolStripBtnPark"))
                {
                    // SA 1.1.0, Park
                    #region "Park" Button

                    // Switch auf die LCID; Entscheidet welches Bild geladen wird
                    if (cInfo.LCID == 1031)
                    {    // Deutsch
                        // Park clicked: the system drop-down, Administration and Start are turned
                        // off. For example, with LCID 1040 this gives anlagen_it_off,
                        // administration_it_off and start_it_off.
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_de_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_de_off;
                        toolStripBtnStart.Image = Properties.Resources.start_de_off;
                    }
                    else if (cInfo.LCID == 1033)
                    {  // Englisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_en_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_en_off;
                        toolStripBtnStart.Image = Properties.Resources.start_en_off;
                    }
                    else if (cInfo.LCID == 1040)
                    {  // Italienisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_it_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_it_off;
                        toolStripBtnStart.Image = Properties.Resources.start_it_off;
                    }
                    else if (cInfo.LCID == 1036)
                    {   // Französisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_fr_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_fr_off;
                        toolStripBtnStart.Image = Properties.Resources.start_fr_off;
                    }
                    else if (cInfo.LCID == 1042)
                    {   // Koreanisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_ko_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_ko_off;
                        toolStripBtnStart.Image = Properties.Resources.start_ko_off;
                    }
                    else if (cInfo.LCID == 3082)
                    {  // Spanisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_es_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_es_off;
                        toolStripBtnStart.Image = Properties.Resources.start_es_off;
                    }
                    else if (cInfo.LCID == 1029)
                    {  // Tschechisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_cs_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_cs_off;
                        toolStripBtnStart.Image = Properties.Resources.start_cs_off;
                    }
                    else
                    {
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_en_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_en_off;
                        toolStripBtnStart.Image = Properties.Resources.start_en_off;
                    }
                    #endregion
                }

                else if (selectedButton.Name.Equals("toolStripBtnAdministration"))
                {
                    // SA 1.1.0, Administration
                    #region "Administration" Button

                    // Switch auf die LCID; Entscheidet welches Bild geladen wird
                    if (cInfo.LCID == 1031)
                    {    // Deutsch
                        // Administration clicked: the system drop-down, Park and Start are turned
                        // off, and Administration keeps the "on" picture its click handler has
                        // just set.
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_de_off;
                        toolStripBtnPark.Image = Properties.Resources.pq_de_off;
                        toolStripBtnStart.Image = Properties.Resources.start_de_off;
                    }
                    else if (cInfo.LCID == 1033)
                    {  // Englisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_en_off;
                        toolStripBtnPark.Image = Properties.Resources.park_en_off;
                        toolStripBtnStart.Image = Properties.Resources.start_en_off;
                    }
                    else if (cInfo.LCID == 1040)
                    {  // Italienisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_it_off;
                        toolStripBtnPark.Image = Properties.Resources.park_it_off;
                        toolStripBtnStart.Image = Properties.Resources.start_it_off;
                    }
                    else if (cInfo.LCID == 1036)
                    {   // Französisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_fr_off;
                        toolStripBtnPark.Image = Properties.Resources.park_fr_off;
                        toolStripBtnStart.Image = Properties.Resources.start_fr_off;
                    }
                    else if (cInfo.LCID == 1042)
                    {   // Koreanisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_ko_off;
                        toolStripBtnPark.Image = Properties.Resources.park_ko_off;
                        toolStripBtnStart.Image = Properties.Resources.start_ko_off;
                    }
                    else if (cInfo.LCID == 3082)
                    {  // Spanisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_es_off;
                        toolStripBtnPark.Image = Properties.Resources.park_es_off;
                        toolStripBtnStart.Image = Properties.Resources.start_es_off;
                    }
                    else if (cInfo.LCID == 1029)
                    {  // Tschechisch
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_cs_off;
                        toolStripBtnPark.Image = Properties.Resources.park_cs_off;
                        toolStripBtnStart.Image = Properties.Resources.start_cs_off;
                    }
                    else
                    {
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_en_off;
                        toolStripBtnPark.Image = Properties.Resources.park_en_off;
                        toolStripBtnStart.Image = Properties.Resources.start_en_off;
                    }
                    #endregion
                }

                else
                {
                    // Anlagen, PQ-Liste und Administration
                    #region "Anlagen, PQ-Liste und Administration" Buttons

                    // Switchabfrage auf LCID; Entscheidet über die Sprache, also auch, welches Bild geladen wird
                    if (cInfo.LCID == 1031)
                    {
                        // Every other ToolStripButton name lands here, including
                        // toolStripBtnStart, which toolStripBtnStart_Click passes in. This turns
                        // off the system drop-down, Park and Administration and leaves Start as it
                        // is.
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_de_off;
                        toolStripBtnPark.Image = Properties.Resources.pq_de_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_de_off;
                    }
                    else if (cInfo.LCID == 1033)
                    {
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_en_off;
                        toolStripBtnPark.Image = Properties.Resources.park_en_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_en_off;
                    }
                    else if (cInfo.LCID == 1040)
                    {
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_it_off;
                        toolStripBtnPark.Image = Properties.Resources.park_it_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_it_off;
                    }
                    else if (cInfo.LCID == 1036)
                    {
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_fr_off;
                        toolStripBtnPark.Image = Properties.Resources.park_fr_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_fr_off;
                    }
                    else if (cInfo.LCID == 1042)
                    {
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_ko_off;
                        toolStripBtnPark.Image = Properties.Resources.park_ko_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_ko_off;
                    }
                    else if (cInfo.LCID == 3082)
                    {
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_es_off;
                        toolStripBtnPark.Image = Properties.Resources.park_es_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_es_off;
                    }
                    else if (cInfo.LCID == 1029)
                    {
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_cs_off;
                        toolStripBtnPark.Image = Properties.Resources.park_cs_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_cs_off;
                    }
                    else
                    {
                        toolStripDropDownBtnSystem.Image = Properties.Resources.anlagen_en_off;
                        toolStripBtnPark.Image = Properties.Resources.park_en_off;
                        toolStripBtnAdministration.Image = Properties.Resources.administration_en_off;
                    }
                    #endregion
                }
             }
            
           
        }

        // A7; Modif. nach Redesignvorgaben SA 1.1.0
        private void EnableToolStripButtonsWhenASystemIsClicked()
        {
            //### Buttons ausblenden ### 
            toolStripBtnTotalView.Visible = false;
            // Only the Visible property is set, so calling this method several times in a row, as
            // the drop-down handler can, leaves the same state as calling it once.
            toolStripBtnCompare.Visible = false;
            toolStripBtnStartsite.Visible = false;
            toolStripDropDownBtnSystems.Visible = false;

            //### Buttons einblenden ###
            toolStripBtnConnect.Visible = true;
            // The connection-related buttons are shown only in the system mode. The Start and
            // Administration handlers hide them again.
            toolStripBtnDisconnect.Visible = true;
            toolStripBtnDownload.Visible = true;
        }

        #region ToolStrip Buttonaction

        #region toStripDownBtnSystem clicked Event

        /// <summary>
        /// Verwaltung-->DropDownButton toolStripDropDownBtnSystem(DropdownListe in der alle Anlagen angezeigt werden)
        /// ToolStripDropDownBtnSystem.DropDownOpening hinter Designerdatei loadsanlagen gesetzt, die aktive verwendung
        /// haette zu doppel Datensätzen führen!
        /// </summary>
        private void toolStripDropDownBtnSystem_DropDownItemClicked_1(object sender, ToolStripItemClickedEventArgs e)
        {
            // These four flags are shared with the other handlers. The MouseEnter/MouseLeave
            // handlers leave a button's picture alone while its flag is true.
            BtnSystemClicked = true;
            BtnParkClicked = false;
            BtnStartClicked = false;
            BtnAdminClicked = false;
            // The list is closed before the slower steps below (closing forms, rebuilding the
            // tree, connecting), so it is not left open during them.
            toolStripDropDownBtnSystem.DropDown.Close();
            // The field pvSystem is cleared before the property PvSystem is given the object
            // stored in the clicked menu item's Tag.
            if (pvSystem != null)
            {
                pvSystem = null;
            }
            //### Objekt holen ###
            // toolstripitem.tag enthält das Pv-System
            PvSystem = (DBPVSystem)e.ClickedItem.Tag;
            // Only the ID of the Tag object is used. The system is then fetched anew through the
            // DAO, so the work below runs on the object returned by GetById and not on the object
            // cached in the menu item.
            PvSystem = daoFactory.GetPVSystemDao().GetById(PvSystem.ID, false);


            //### Fenster schliessen ###
            CloseAllOpenForms();

            //### Treeview neu aufbauen ### 
            CreateArchiveTree(true);
            // toolStrip3 is the secondary strip. It is shown here and for Administration, and
            // hidden for Start.
            toolStrip3.Visible = true;


            // Startseite auswählen
            SelectStartSite();

            //Disconnect
            try
            {
                // Any open server connection is dropped before the chosen system's connections are
                // built. A failure is only logged at Info level and does not stop the switch.
                DisconnectLnServer();


            }
            catch (Exception) { log.Info("DisconnecLnServer throws an exception"); }


            // Anlage neu laden und Verbindungen aufbauen
            PvSystem = daoFactory.GetPVSystemDao().GetById(PvSystem.ID, false);
            // The system is fetched a second time and refreshed through the session manager before
            // ConnectionStrings is read, so the loop below works on that refreshed state.
            NHibernateSessionManager.Instance.Refresh(pvSystem);
            var systemConnectionStrings = PvSystem.ConnectionStrings;
            try
            {
                // ConnectLnServer is called once for each connection entry, in the order of the
                // collection. With an empty collection the loop does nothing and only the final
                // call to EnableToolStripButtonsWhenASystemIsClicked runs.
                foreach (DBConnection connectionString in systemConnectionStrings)
                {

                    // ConnectionType is compared as the string "3". Entries with that value are
                    // not passed to ConnectLnServer and only switch the toolbar to system mode.
                    if (!connectionString.ConnectionType.Equals("3"))
                    {
                        try
                        {
                            ConnectLnServer(connectionString, false, "");


                        }
                        catch (Exception)
                        {
                            // If one connection fails, the whole handler ends here. Later entries
                            // are not tried, and neither the outer catch nor the final call to
                            // EnableToolStripButtonsWhenASystemIsClicked runs.
                            return;
                        }
                    }
                    else
                    {
                        EnableToolStripButtonsWhenASystemIsClicked();
                    }
                }


            }
            catch (Exception error)
            {
                // This outer catch receives exceptions that escape the inner try, for example from
                // enumerating the collection. It still switches the toolbar and logs at Error
                // level, unlike the Info level used for disconnect failures.
                EnableToolStripButtonsWhenASystemIsClicked();
                log.Error(error.Message, error);
            }
            // This runs after the loop ends normally or after the outer catch, so a successful
            // switch always ends with the connect, disconnect and download buttons visible.
            EnableToolStripButtonsWhenASystemIsClicked();
        }
        #endregion

        #region ToolStrip Button Click Event

        /// <summary>
        /// Start-->Button toolStripBtnStart
        /// </summary>
        private void toolStripBtnStart_Click(object sender, EventArgs e)
        {

            // SA 1.1.0, Start
            #region "Start" Button

            // Switch auf die LCID; Entscheidet welches Bild geladen wird
            if (cInfo.LCID == 1031)
            {    // Deutsch
                // The "on" picture is set before CheckLoadedImages runs. That call only touches
                // the other three buttons, so the order of the two steps does not matter for
                // Start.
                toolStripBtnStart.Image = Properties.Resources.start_de_on;
            }
            else if (cInfo.LCID == 1033)
            {  // Englisch
                toolStripBtnStart.Image = Properties.Resources.start_en_on;
            }
            else if (cInfo.LCID == 1040)
            {  // Italienisch
                toolStripBtnStart.Image = Properties.Resources.start_it_on;
            }
            else if (cInfo.LCID == 1036)
            {   // Französisch
                toolStripBtnStart.Image = Properties.Resources.start_fr_on;
            }
            else if (cInfo.LCID == 1042)
            {   // Koreanisch
                toolStripBtnStart.Image = Properties.Resources.start_ko_on;
            }
            else if (cInfo.LCID == 3082)
            {  // Spanisch
                toolStripBtnStart.Image = Properties.Resources.start_es_on;
            }
            else if (cInfo.LCID == 1029)
            {  // Tschechisch
                toolStripBtnStart.Image = Properties.Resources.start_cs_on;
            }
            else
            {
                toolStripBtnStart.Image = Properties.Resources.start_en_on;
            }
            #endregion

            // Start is not named toolStripBtnPark or toolStripBtnAdministration, so
            // CheckLoadedImages takes its last branch and turns off the system drop-down, Park and
            // Administration.
            CheckLoadedImages(toolStripBtnStart);

            // Clears statusBarPanel2. The Administration handler clears it in the same way.
            statusBarPanel2.Text = "";

            // With BtnStartClicked true, toolStripBtnStart_MouseEnter no longer swaps in the hover
            // picture, so the "on" picture stays.
            BtnStartClicked = true;
            BtnParkClicked = false;
            BtnAdminClicked = false;
            BtnSystemClicked = false;


            //### Verwaltungsmenü ausblenden ###
            toolStrip3.Visible = false;
            // Start mode hides toolStrip3 and every secondary button shown by the other modes.
            toolStripBtnStartsite.Visible = false;
            toolStripDropDownBtnSystems.Visible = false;

            toolStripBtnConnect.Visible = false;
            toolStripBtnDisconnect.Visible = false;
            toolStripBtnDownload.Visible = false;

            toolStripBtnTotalView.Visible = false;
            toolStripBtnCompare.Visible = false;


            //### Verbinding trennen ###
            try
            {
                // The disconnect is wrapped in a try so that an exception here cannot keep the
                // start page from opening. It is only logged.
                DisconnectLnServer();
            }
            catch (Exception)
            {
                log.Info("DisconnecLnServer thorows an exception");
            }

            //### Leeren Treeview einfügen ###
            CreateAnEmptyTreeView();
            // Open forms are closed after the empty tree is put in place, so the only MDI child
            // left afterwards is the start page created below.
            CloseAllOpenForms();

            // The start page gets its system list from the Tag of each item in
            // toolStripDropDownBtnSystem. This follows the drop-down's current contents instead of
            // querying the database again.
            frmStartsiteSolarAccess startsiteSolarAccess = new frmStartsiteSolarAccess();
            startsiteSolarAccess.ListSystems = new List<DBPVSystem>();
            foreach (ToolStripItem toolStripDropDownItem in toolStripDropDownBtnSystem.DropDownItems)
            {
                // Each Tag is cast to DBPVSystem. An item with a null Tag adds a null entry, and a
                // Tag of another type throws InvalidCastException here, before the form is shown.
                startsiteSolarAccess.ListSystems.Add((DBPVSystem)toolStripDropDownItem.Tag);
            }
            // Setting MdiParent before Show opens the start page inside this main form and not as
            // a separate top-level window.
            startsiteSolarAccess.MdiParent = this;
            startsiteSolarAccess.Show();
        }
        #endregion

        #region Button toolStripBtnAdministration

        //Verwaltung
        private void toolStripBtnAdministration_Click(object sender, EventArgs e)
        {

            // SA 1.1.0, Administration
            #region "Administration" Button

            // Switch auf die LCID; Entscheidet welches Bild geladen wird
            if (cInfo.LCID == 1031)
            {    // Deutsch
                // This picks the "on" picture for Administration in the current language. The
                // other three buttons are turned off right after by CheckLoadedImages with this
                // button, which takes its Administration branch.
                toolStripBtnAdministration.Image = Properties.Resources.administration_de_on;
            }
            else if (cInfo.LCID == 1033)
            {  // Englisch
                toolStripBtnAdministration.Image = Properties.Resources.administration_en_on;
            }
            else if (cInfo.LCID == 1040)
            {  // Italienisch
                toolStripBtnAdministration.Image = Properties.Resources.administration_it_on;
            }
            else if (cInfo.LCID == 1036)
            {   // Französisch
                toolStripBtnAdministration.Image = Properties.Resources.administration_fr_on;
            }
            else if (cInfo.LCID == 1042)
            {   // Koreanisch
                toolStripBtnAdministration.Image = Properties.Resources.administration_ko_on;
            }
            else if (cInfo.LCID == 3082)
            {  // Spanisch
                toolStripBtnAdministration.Image = Properties.Resources.administration_es_on;
            }
            else if (cInfo.LCID == 1029)
            {  // Tschechisch
                toolStripBtnAdministration.Image = Properties.Resources.administration_cs_on;
            }
            else
            {
                toolStripBtnAdministration.Image = Properties.Resources.administration_en_on;
            }
            #endregion

            // This passes the button object whose Name is toolStripBtnAdministration, which
            // selects the matching branch in CheckLoadedImages.
            CheckLoadedImages(toolStripBtnAdministration);


            statusBarPanel2.Text = "";

            // With BtnAdminClicked true, the Administration MouseEnter/MouseLeave handlers stop
            // changing its picture until another mode clears the flag.
            BtnAdminClicked = true;
            BtnParkClicked = false;
            BtnStartClicked = false;
            BtnSystemClicked = false;


            //### Verwaltungsmenü aktivieren ###
            toolStrip3.Visible = true;
            // Administration mode shows toolStrip3 with the start-site button and the systems
            // drop-down, and hides the connection and view buttons.
            toolStripBtnStartsite.Visible = true;
            toolStripDropDownBtnSystems.Visible = true;

            toolStripBtnConnect.Visible = false;
            toolStripBtnDisconnect.Visible = false;
            toolStripBtnDownload.Visible = false;

            toolStripBtnTotalView.Visible = false;
            toolStripBtnCompare.Visible = false;


            //### Verbinding trennen ###
            try
            {
                // As in the Start handler, the connection is dropped before the mode's form opens,
                // and a failure is only logged at Info level.
                DisconnectLnServer();

            }
            catch (Exception)
            {
                log.Info("DisconnecLnServer thorows an exception");
            }
            //### Leeren Treeview einfügen ###
            CreateAnEmptyTreeView();

            // This handler creates the overview as an MDI child of this form. Unlike
            // toolStripBtnStart_Click, it does not call CloseAllOpenForms before doing so.
            frmAdministartionOverview admin = new frmAdministartionOverview();
            //### Fenster positionieren ###
            admin.MdiParent = this;

            //### Fenster anzeigen ###
            admin.Show();
        }
        #endregion

        /// <summary>
        /// Start-->Button toolStripBtnAdministration Mouse__Leave, wird aufgerufen wenn die Maus den übergeworfenen Bereich verlässt
        /// </summary>
        private void toolStripBtnAdministration_MouseLeave(object sender, EventArgs e)
        {
            // Restores the plain "off" picture only while Administration is not the active mode.
            // When it is active, the "on" picture set by the click handler stays.
            if (!BtnAdminClicked)
            {
                if (cInfo.LCID == 1031)
                {    // Deutsch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_de_off;
                }
                else if (cInfo.LCID == 1033)
                {  // Englisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_en_off;
                }
                else if (cInfo.LCID == 1040)
                {  // Italienisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_it_off;
                }
                else if (cInfo.LCID == 1036)
                {   // Französisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_fr_off;
                }
                else if (cInfo.LCID == 1042)
                {   // Koreanisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_ko_off;
                }
                else if (cInfo.LCID == 3082)
                {  // Spanisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_es_off;
                }
                else if (cInfo.LCID == 1029)
                {  // Tschechisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_cs_off;
                }
                else
                {
                    toolStripBtnAdministration.Image = Properties.Resources.administration_en_off;
                }
            }

        }

        /// <summary>
        /// Start-->Button toolStripBtnAdministration Mouse__Enter, wird aufgerufen wenn die Maus auf dem übergeworfenen Bereich steht
        /// </summary>
        private void toolStripBtnAdministration_MouseEnter(object sender, EventArgs e)
        {
            // Shows the hover variant only while Administration is not the active mode. For
            // example, with LCID 1036 and BtnAdminClicked false, the picture becomes
            // administration_fr_off_hover.
            if (!BtnAdminClicked)
            {
                if (cInfo.LCID == 1031)
                {    // Deutsch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_de_off_hover;
                }
                else if (cInfo.LCID == 1033)
                {  // Englisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_en_off_hover;
                }
                else if (cInfo.LCID == 1040)
                {  // Italienisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_it_off_hover;
                }
                else if (cInfo.LCID == 1036)
                {   // Französisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_fr_off_hover;
                }
                else if (cInfo.LCID == 1042)
                {   // Koreanisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_ko_off_hover;
                }
                else if (cInfo.LCID == 3082)
                {  // Spanisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_es_off_hover;
                }
                else if (cInfo.LCID == 1029)
                {  // Tschechisch
                    toolStripBtnAdministration.Image = Properties.Resources.administration_cs_off_hover;
                }
                else
                {
                    toolStripBtnAdministration.Image = Properties.Resources.administration_en_off_hover;
                }
            }
        }


        /// <summary>
        /// Gives the Start button the same hover behaviour as Administration, choosing the
        /// "off_hover" picture for the current LCID.
        /// </summary>
        private void toolStripBtnStart_MouseEnter(object sender, EventArgs e)
        {
            // While Start is the active mode (BtnStartClicked true), the picture is left
            // unchanged, so hovering does not replace the "on" picture.
            if (!BtnStartClicked)
            {
                if (cInfo.LCID == 1031)
                {    // Deutsch
                    toolStripBtnStart.Image = Properties.Resources.start_de_off_hover;
                }
                else if (cInfo.LCID == 1033)
                {  // Englisch
                    toolStripBtnStart.Image = Properties.Resources.start_en_off_hover;
                }
                else if (cInfo.LCID == 1040)
                {  // Italienisch
                    toolStripBtnStart.Image = Properties.Resources.start_it_off_hover;
                }
                else if (cInfo.LCID == 1036)
                {   // Französisch
                    toolStripBtnStart.Image = Properties.Resources.start_fr_off_hover;
                }
                else if (cInfo.LCID == 1042)
                {   // Koreanisch
                    toolStripBtnStart.Image = Properties.Resources.start_ko_off_hover;
                }
                else if (cInfo.LCID == 3082)
                {  // Spanisch
                    toolStripBtnStart.Image = Properties.Resources.start_es_off_hover;
                }
                else if (cInfo.LCID == 1029)
                {  // Tschechisch
                    toolStripBtnStart.Image = Properties.Resources.start_cs_off_hover;
                }
                else
                {
                    toolStripBtnStart.Image = Properties.Resources.start_en_off_hover;
                }
            }
        }
        #endregion
    }
}
