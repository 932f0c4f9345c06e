using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    partial class frmSystemMonitoring
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSystemMonitoring));
            linkLblAutoDownload = new System.Windows.Forms.LinkLabel();
            grpAutoDownload = new System.Windows.Forms.GroupBox();
            txtBoxPassword = new System.Windows.Forms.TextBox();
            lblPassword = new System.Windows.Forms.Label();
            grpBoxHourly = new System.Windows.Forms.GroupBox();
            btnHourly = new System.Windows.Forms.Button();
            checkBox23 = new System.Windows.Forms.CheckBox();
            checkBox22 = new System.Windows.Forms.CheckBox();
            checkBox21 = new System.Windows.Forms.CheckBox();
            checkBox20 = new System.Windows.Forms.CheckBox();
            checkBox19 = new System.Windows.Forms.CheckBox();
            checkBox18 = new System.Windows.Forms.CheckBox();
            checkBox17 = new System.Windows.Forms.CheckBox();
            checkBox16 = new System.Windows.Forms.CheckBox();
            checkBox15 = new System.Windows.Forms.CheckBox();
            checkBox14 = new System.Windows.Forms.CheckBox();
            checkBox13 = new System.Windows.Forms.CheckBox();
            checkBox12 = new System.Windows.Forms.CheckBox();
            checkBox11 = new System.Windows.Forms.CheckBox();
            checkBox10 = new System.Windows.Forms.CheckBox();
            checkBox09 = new System.Windows.Forms.CheckBox();
            checkBox08 = new System.Windows.Forms.CheckBox();
            checkBox07 = new System.Windows.Forms.CheckBox();
            checkBox06 = new System.Windows.Forms.CheckBox();
            checkBox05 = new System.Windows.Forms.CheckBox();
            checkBox04 = new System.Windows.Forms.CheckBox();
            checkBox03 = new System.Windows.Forms.CheckBox();
            checkBox02 = new System.Windows.Forms.CheckBox();
            checkBox01 = new System.Windows.Forms.CheckBox();
            checkBox00 = new System.Windows.Forms.CheckBox();
            radioButtonHourly = new System.Windows.Forms.RadioButton();
            grpBoxDaily = new System.Windows.Forms.GroupBox();
            btnDaily = new System.Windows.Forms.Button();
            checkBoxSunday = new System.Windows.Forms.CheckBox();
            checkBoxSaturday = new System.Windows.Forms.CheckBox();
            checkBoxFriday = new System.Windows.Forms.CheckBox();
            checkBoxThursday = new System.Windows.Forms.CheckBox();
            checkBoxWednesday = new System.Windows.Forms.CheckBox();
            checkBoxTuesday = new System.Windows.Forms.CheckBox();
            checkBoxMonday = new System.Windows.Forms.CheckBox();
            label5 = new System.Windows.Forms.Label();
            dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            label4 = new System.Windows.Forms.Label();
            radioBtnDaily = new System.Windows.Forms.RadioButton();
            grpBoxWeekly = new System.Windows.Forms.GroupBox();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            cboBoxWeekday = new System.Windows.Forms.ComboBox();
            radioBtnWeekly = new System.Windows.Forms.RadioButton();
            dateTimePickerAutoDownload = new System.Windows.Forms.DateTimePicker();
            chkAutoDownload = new System.Windows.Forms.CheckBox();
            grpEmail = new System.Windows.Forms.GroupBox();
            grpBoxEnergyReport = new System.Windows.Forms.GroupBox();
            cboEnergyReport = new System.Windows.Forms.ComboBox();
            chkEnergyReport = new System.Windows.Forms.CheckBox();
            btnTestSolarweb = new System.Windows.Forms.Button();
            txtBoxSolarweb = new System.Windows.Forms.TextBox();
            lblSolarweb = new System.Windows.Forms.Label();
            btnTestMail = new System.Windows.Forms.Button();
            txtBoxRecipient = new System.Windows.Forms.TextBox();
            lblRecipient = new System.Windows.Forms.Label();
            chkSolarweb = new System.Windows.Forms.CheckBox();
            chkServiceMail = new System.Windows.Forms.CheckBox();
            linkLblEmail = new System.Windows.Forms.LinkLabel();
            grpBoxGeneral = new System.Windows.Forms.GroupBox();
            grpBoxEnergyBalance = new System.Windows.Forms.GroupBox();
            txtBoxEnergyOffset = new System.Windows.Forms.TextBox();
            txtBoxCorrectionFactor = new System.Windows.Forms.TextBox();
            lblCorrectionFactor = new System.Windows.Forms.Label();
            lblEnergyOffset = new System.Windows.Forms.Label();
            cboBoxEnergyOffset = new System.Windows.Forms.ComboBox();
            grpBoxYieldCompare = new System.Windows.Forms.GroupBox();
            chkBoxYieldCompare = new System.Windows.Forms.CheckBox();
            lblkwHKwp = new System.Windows.Forms.Label();
            linkLblIG = new System.Windows.Forms.LinkLabel();
            txtBoxThreshold = new System.Windows.Forms.TextBox();
            lblPercent = new System.Windows.Forms.Label();
            lblThreshold = new System.Windows.Forms.Label();
            lblMaxYieldDeviance = new System.Windows.Forms.Label();
            cboBoxYieldDeviance = new System.Windows.Forms.ComboBox();
            cboCurrency = new System.Windows.Forms.ComboBox();
            txtBoxYield = new System.Windows.Forms.TextBox();
            lblYield = new System.Windows.Forms.Label();
            linkLblGeneral = new System.Windows.Forms.LinkLabel();
            btnSave = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            grpAutoDownload.SuspendLayout();
            grpBoxHourly.SuspendLayout();
            grpBoxDaily.SuspendLayout();
            grpBoxWeekly.SuspendLayout();
            grpEmail.SuspendLayout();
            grpBoxEnergyReport.SuspendLayout();
            grpBoxGeneral.SuspendLayout();
            grpBoxEnergyBalance.SuspendLayout();
            grpBoxYieldCompare.SuspendLayout();
            SuspendLayout();
            // 
            // linkLblAutoDownload
            // 
            resources.ApplyResources(linkLblAutoDownload, "linkLblAutoDownload");
            linkLblAutoDownload.LinkColor = System.Drawing.Color.FromArgb(64, 128, 192);
            linkLblAutoDownload.Name = "linkLblAutoDownload";
            linkLblAutoDownload.TabStop = true;
            linkLblAutoDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLblAutoDownload_LinkClicked);
            // 
            // grpAutoDownload
            // 
            grpAutoDownload.Controls.Add(txtBoxPassword);
            grpAutoDownload.Controls.Add(lblPassword);
            grpAutoDownload.Controls.Add(grpBoxHourly);
            grpAutoDownload.Controls.Add(grpBoxDaily);
            grpAutoDownload.Controls.Add(grpBoxWeekly);
            grpAutoDownload.Controls.Add(chkAutoDownload);
            resources.ApplyResources(grpAutoDownload, "grpAutoDownload");
            grpAutoDownload.Name = "grpAutoDownload";
            grpAutoDownload.TabStop = false;
            // 
            // txtBoxPassword
            // 
            resources.ApplyResources(txtBoxPassword, "txtBoxPassword");
            txtBoxPassword.Name = "txtBoxPassword";
            txtBoxPassword.TextChanged += new System.EventHandler(txtBoxPassword_TextChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(lblPassword, "lblPassword");
            lblPassword.Name = "lblPassword";
            // 
            // grpBoxHourly
            // 
            grpBoxHourly.Controls.Add(btnHourly);
            grpBoxHourly.Controls.Add(checkBox23);
            grpBoxHourly.Controls.Add(checkBox22);
            grpBoxHourly.Controls.Add(checkBox21);
            grpBoxHourly.Controls.Add(checkBox20);
            grpBoxHourly.Controls.Add(checkBox19);
            grpBoxHourly.Controls.Add(checkBox18);
            grpBoxHourly.Controls.Add(checkBox17);
            grpBoxHourly.Controls.Add(checkBox16);
            grpBoxHourly.Controls.Add(checkBox15);
            grpBoxHourly.Controls.Add(checkBox14);
            grpBoxHourly.Controls.Add(checkBox13);
            grpBoxHourly.Controls.Add(checkBox12);
            grpBoxHourly.Controls.Add(checkBox11);
            grpBoxHourly.Controls.Add(checkBox10);
            grpBoxHourly.Controls.Add(checkBox09);
            grpBoxHourly.Controls.Add(checkBox08);
            grpBoxHourly.Controls.Add(checkBox07);
            grpBoxHourly.Controls.Add(checkBox06);
            grpBoxHourly.Controls.Add(checkBox05);
            grpBoxHourly.Controls.Add(checkBox04);
            grpBoxHourly.Controls.Add(checkBox03);
            grpBoxHourly.Controls.Add(checkBox02);
            grpBoxHourly.Controls.Add(checkBox01);
            grpBoxHourly.Controls.Add(checkBox00);
            grpBoxHourly.Controls.Add(radioButtonHourly);
            resources.ApplyResources(grpBoxHourly, "grpBoxHourly");
            grpBoxHourly.Name = "grpBoxHourly";
            grpBoxHourly.TabStop = false;
            // 
            // btnHourly
            // 
            btnHourly.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(btnHourly, "btnHourly");
            btnHourly.Name = "btnHourly";
            btnHourly.UseVisualStyleBackColor = false;
            btnHourly.Click += new System.EventHandler(btnHourly_Click);
            // 
            // checkBox23
            // 
            resources.ApplyResources(checkBox23, "checkBox23");
            checkBox23.Name = "checkBox23";
            checkBox23.UseVisualStyleBackColor = true;
            // 
            // checkBox22
            // 
            resources.ApplyResources(checkBox22, "checkBox22");
            checkBox22.Name = "checkBox22";
            checkBox22.UseVisualStyleBackColor = true;
            // 
            // checkBox21
            // 
            resources.ApplyResources(checkBox21, "checkBox21");
            checkBox21.Name = "checkBox21";
            checkBox21.UseVisualStyleBackColor = true;
            // 
            // checkBox20
            // 
            resources.ApplyResources(checkBox20, "checkBox20");
            checkBox20.Name = "checkBox20";
            checkBox20.UseVisualStyleBackColor = true;
            // 
            // checkBox19
            // 
            resources.ApplyResources(checkBox19, "checkBox19");
            checkBox19.Name = "checkBox19";
            checkBox19.UseVisualStyleBackColor = true;
            // 
            // checkBox18
            // 
            resources.ApplyResources(checkBox18, "checkBox18");
            checkBox18.Name = "checkBox18";
            checkBox18.UseVisualStyleBackColor = true;
            // 
            // checkBox17
            // 
            resources.ApplyResources(checkBox17, "checkBox17");
            checkBox17.Name = "checkBox17";
            checkBox17.UseVisualStyleBackColor = true;
            // 
            // checkBox16
            // 
            resources.ApplyResources(checkBox16, "checkBox16");
            checkBox16.Name = "checkBox16";
            checkBox16.UseVisualStyleBackColor = true;
            // 
            // checkBox15
            // 
            resources.ApplyResources(checkBox15, "checkBox15");
            checkBox15.Name = "checkBox15";
            checkBox15.UseVisualStyleBackColor = true;
            // 
            // checkBox14
            // 
            resources.ApplyResources(checkBox14, "checkBox14");
            checkBox14.Name = "checkBox14";
            checkBox14.UseVisualStyleBackColor = true;
            // 
            // checkBox13
            // 
            resources.ApplyResources(checkBox13, "checkBox13");
            checkBox13.Name = "checkBox13";
            checkBox13.UseVisualStyleBackColor = true;
            // 
            // checkBox12
            // 
            resources.ApplyResources(checkBox12, "checkBox12");
            checkBox12.Name = "checkBox12";
            checkBox12.UseVisualStyleBackColor = true;
            // 
            // checkBox11
            // 
            resources.ApplyResources(checkBox11, "checkBox11");
            checkBox11.Name = "checkBox11";
            checkBox11.UseVisualStyleBackColor = true;
            // 
            // checkBox10
            // 
            resources.ApplyResources(checkBox10, "checkBox10");
            checkBox10.Name = "checkBox10";
            checkBox10.UseVisualStyleBackColor = true;
            // 
            // checkBox09
            // 
            resources.ApplyResources(checkBox09, "checkBox09");
            checkBox09.Name = "checkBox09";
            checkBox09.UseVisualStyleBackColor = true;
            // 
            // checkBox08
            // 
            resources.ApplyResources(checkBox08, "checkBox08");
            checkBox08.Name = "checkBox08";
            checkBox08.UseVisualStyleBackColor = true;
            // 
            // checkBox07
            // 
            resources.ApplyResources(checkBox07, "checkBox07");
            checkBox07.Name = "checkBox07";
            checkBox07.UseVisualStyleBackColor = true;
            // 
            // checkBox06
            // 
            resources.ApplyResources(checkBox06, "checkBox06");
            checkBox06.Name = "checkBox06";
            checkBox06.UseVisualStyleBackColor = true;
            // 
            // checkBox05
            // 
            resources.ApplyResources(checkBox05, "checkBox05");
            checkBox05.Name = "checkBox05";
            checkBox05.UseVisualStyleBackColor = true;
            // 
            // checkBox04
            // 
            resources.ApplyResources(checkBox04, "checkBox04");
            checkBox04.Name = "checkBox04";
            checkBox04.UseVisualStyleBackColor = true;
            // 
            // checkBox03
            // 
            resources.ApplyResources(checkBox03, "checkBox03");
            checkBox03.Name = "checkBox03";
            checkBox03.UseVisualStyleBackColor = true;
            // 
            // checkBox02
            // 
            resources.ApplyResources(checkBox02, "checkBox02");
            checkBox02.Name = "checkBox02";
            checkBox02.UseVisualStyleBackColor = true;
            // 
            // checkBox01
            // 
            resources.ApplyResources(checkBox01, "checkBox01");
            checkBox01.Name = "checkBox01";
            checkBox01.UseVisualStyleBackColor = true;
            // 
            // checkBox00
            // 
            resources.ApplyResources(checkBox00, "checkBox00");
            checkBox00.Name = "checkBox00";
            checkBox00.UseVisualStyleBackColor = true;
            // 
            // radioButtonHourly
            // 
            resources.ApplyResources(radioButtonHourly, "radioButtonHourly");
            radioButtonHourly.Name = "radioButtonHourly";
            radioButtonHourly.TabStop = true;
            radioButtonHourly.UseVisualStyleBackColor = true;
            radioButtonHourly.CheckedChanged += new System.EventHandler(radioButtonHourly_CheckedChanged);
            // 
            // grpBoxDaily
            // 
            grpBoxDaily.Controls.Add(btnDaily);
            grpBoxDaily.Controls.Add(checkBoxSunday);
            grpBoxDaily.Controls.Add(checkBoxSaturday);
            grpBoxDaily.Controls.Add(checkBoxFriday);
            grpBoxDaily.Controls.Add(checkBoxThursday);
            grpBoxDaily.Controls.Add(checkBoxWednesday);
            grpBoxDaily.Controls.Add(checkBoxTuesday);
            grpBoxDaily.Controls.Add(checkBoxMonday);
            grpBoxDaily.Controls.Add(label5);
            grpBoxDaily.Controls.Add(dateTimePicker1);
            grpBoxDaily.Controls.Add(label4);
            grpBoxDaily.Controls.Add(radioBtnDaily);
            resources.ApplyResources(grpBoxDaily, "grpBoxDaily");
            grpBoxDaily.Name = "grpBoxDaily";
            grpBoxDaily.TabStop = false;
            // 
            // btnDaily
            // 
            btnDaily.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(btnDaily, "btnDaily");
            btnDaily.Name = "btnDaily";
            btnDaily.UseVisualStyleBackColor = false;
            btnDaily.Click += new System.EventHandler(btnDaily_Click);
            // 
            // checkBoxSunday
            // 
            resources.ApplyResources(checkBoxSunday, "checkBoxSunday");
            checkBoxSunday.Name = "checkBoxSunday";
            checkBoxSunday.UseVisualStyleBackColor = true;
            // 
            // checkBoxSaturday
            // 
            resources.ApplyResources(checkBoxSaturday, "checkBoxSaturday");
            checkBoxSaturday.Name = "checkBoxSaturday";
            checkBoxSaturday.UseVisualStyleBackColor = true;
            // 
            // checkBoxFriday
            // 
            resources.ApplyResources(checkBoxFriday, "checkBoxFriday");
            checkBoxFriday.Name = "checkBoxFriday";
            checkBoxFriday.UseVisualStyleBackColor = true;
            // 
            // checkBoxThursday
            // 
            resources.ApplyResources(checkBoxThursday, "checkBoxThursday");
            checkBoxThursday.Name = "checkBoxThursday";
            checkBoxThursday.UseVisualStyleBackColor = true;
            // 
            // checkBoxWednesday
            // 
            resources.ApplyResources(checkBoxWednesday, "checkBoxWednesday");
            checkBoxWednesday.Name = "checkBoxWednesday";
            checkBoxWednesday.UseVisualStyleBackColor = true;
            // 
            // checkBoxTuesday
            // 
            resources.ApplyResources(checkBoxTuesday, "checkBoxTuesday");
            checkBoxTuesday.Name = "checkBoxTuesday";
            checkBoxTuesday.UseVisualStyleBackColor = true;
            // 
            // checkBoxMonday
            // 
            resources.ApplyResources(checkBoxMonday, "checkBoxMonday");
            checkBoxMonday.Name = "checkBoxMonday";
            checkBoxMonday.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // dateTimePicker1
            // 
            resources.ApplyResources(dateTimePicker1, "dateTimePicker1");
            dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            dateTimePicker1.Name = "dateTimePicker1";
            dateTimePicker1.ShowUpDown = true;
            dateTimePicker1.ValueChanged += new System.EventHandler(dateTimePicker1_ValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // radioBtnDaily
            // 
            resources.ApplyResources(radioBtnDaily, "radioBtnDaily");
            radioBtnDaily.Name = "radioBtnDaily";
            radioBtnDaily.UseVisualStyleBackColor = true;
            radioBtnDaily.CheckedChanged += new System.EventHandler(radioBtnDaily_CheckedChanged);
            // 
            // grpBoxWeekly
            // 
            grpBoxWeekly.Controls.Add(label3);
            grpBoxWeekly.Controls.Add(label2);
            grpBoxWeekly.Controls.Add(label1);
            grpBoxWeekly.Controls.Add(cboBoxWeekday);
            grpBoxWeekly.Controls.Add(radioBtnWeekly);
            grpBoxWeekly.Controls.Add(dateTimePickerAutoDownload);
            resources.ApplyResources(grpBoxWeekly, "grpBoxWeekly");
            grpBoxWeekly.Name = "grpBoxWeekly";
            grpBoxWeekly.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // cboBoxWeekday
            // 
            cboBoxWeekday.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            cboBoxWeekday.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            cboBoxWeekday.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(cboBoxWeekday, "cboBoxWeekday");
            cboBoxWeekday.FormattingEnabled = true;
            cboBoxWeekday.Items.AddRange(new object[] { resources.GetString("cboBoxWeekday.Items"), resources.GetString("cboBoxWeekday.Items1"), resources.GetString("cboBoxWeekday.Items2"), resources.GetString("cboBoxWeekday.Items3"), resources.GetString("cboBoxWeekday.Items4"), resources.GetString("cboBoxWeekday.Items5"), resources.GetString("cboBoxWeekday.Items6") });
            cboBoxWeekday.Name = "cboBoxWeekday";
            cboBoxWeekday.SelectedIndexChanged += new System.EventHandler(cboBoxWeekday_SelectedIndexChanged);
            // 
            // radioBtnWeekly
            // 
            resources.ApplyResources(radioBtnWeekly, "radioBtnWeekly");
            radioBtnWeekly.Name = "radioBtnWeekly";
            radioBtnWeekly.TabStop = true;
            radioBtnWeekly.UseVisualStyleBackColor = true;
            radioBtnWeekly.CheckedChanged += new System.EventHandler(radioBtnWeekly_CheckedChanged);
            // 
            // dateTimePickerAutoDownload
            // 
            resources.ApplyResources(dateTimePickerAutoDownload, "dateTimePickerAutoDownload");
            dateTimePickerAutoDownload.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            dateTimePickerAutoDownload.Name = "dateTimePickerAutoDownload";
            dateTimePickerAutoDownload.ShowUpDown = true;
            dateTimePickerAutoDownload.ValueChanged += new System.EventHandler(dateTimePickerAutoDownload_ValueChanged);
            // 
            // chkAutoDownload
            // 
            resources.ApplyResources(chkAutoDownload, "chkAutoDownload");
            chkAutoDownload.Name = "chkAutoDownload";
            chkAutoDownload.UseVisualStyleBackColor = true;
            chkAutoDownload.CheckedChanged += new System.EventHandler(chkAutoDownload_CheckedChanged);
            // 
            // grpEmail
            // 
            grpEmail.Controls.Add(grpBoxEnergyReport);
            grpEmail.Controls.Add(btnTestSolarweb);
            grpEmail.Controls.Add(txtBoxSolarweb);
            grpEmail.Controls.Add(lblSolarweb);
            grpEmail.Controls.Add(btnTestMail);
            grpEmail.Controls.Add(txtBoxRecipient);
            grpEmail.Controls.Add(lblRecipient);
            grpEmail.Controls.Add(chkSolarweb);
            grpEmail.Controls.Add(chkServiceMail);
            resources.ApplyResources(grpEmail, "grpEmail");
            grpEmail.Name = "grpEmail";
            grpEmail.TabStop = false;
            // 
            // grpBoxEnergyReport
            // 
            grpBoxEnergyReport.Controls.Add(cboEnergyReport);
            grpBoxEnergyReport.Controls.Add(chkEnergyReport);
            resources.ApplyResources(grpBoxEnergyReport, "grpBoxEnergyReport");
            grpBoxEnergyReport.Name = "grpBoxEnergyReport";
            grpBoxEnergyReport.TabStop = false;
            // 
            // cboEnergyReport
            // 
            cboEnergyReport.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            cboEnergyReport.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            cboEnergyReport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboEnergyReport.FormattingEnabled = true;
            resources.ApplyResources(cboEnergyReport, "cboEnergyReport");
            cboEnergyReport.Name = "cboEnergyReport";
            cboEnergyReport.SelectedIndexChanged += new System.EventHandler(cboEnergyReport_SelectedIndexChanged);
            // 
            // chkEnergyReport
            // 
            resources.ApplyResources(chkEnergyReport, "chkEnergyReport");
            chkEnergyReport.Name = "chkEnergyReport";
            chkEnergyReport.UseVisualStyleBackColor = true;
            chkEnergyReport.CheckedChanged += new System.EventHandler(chkEnergyReport_CheckedChanged);
            // 
            // btnTestSolarweb
            // 
            btnTestSolarweb.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(btnTestSolarweb, "btnTestSolarweb");
            btnTestSolarweb.Name = "btnTestSolarweb";
            btnTestSolarweb.UseVisualStyleBackColor = false;
            btnTestSolarweb.Click += new System.EventHandler(btnTestSolarweb_Click);
            // 
            // txtBoxSolarweb
            // 
            txtBoxSolarweb.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(txtBoxSolarweb, "txtBoxSolarweb");
            txtBoxSolarweb.Name = "txtBoxSolarweb";
            txtBoxSolarweb.Leave += new System.EventHandler(txtBoxSolarweb_Leave);
            txtBoxSolarweb.TextChanged += new System.EventHandler(txtBoxSolarweb_TextChanged);
            // 
            // lblSolarweb
            // 
            resources.ApplyResources(lblSolarweb, "lblSolarweb");
            lblSolarweb.Name = "lblSolarweb";
            // 
            // btnTestMail
            // 
            btnTestMail.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(btnTestMail, "btnTestMail");
            btnTestMail.Name = "btnTestMail";
            btnTestMail.UseVisualStyleBackColor = false;
            btnTestMail.Click += new System.EventHandler(btnTestMail_Click);
            // 
            // txtBoxRecipient
            // 
            txtBoxRecipient.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(txtBoxRecipient, "txtBoxRecipient");
            txtBoxRecipient.Name = "txtBoxRecipient";
            txtBoxRecipient.TextChanged += new System.EventHandler(txtBoxRecipient_TextChanged);
            // 
            // lblRecipient
            // 
            resources.ApplyResources(lblRecipient, "lblRecipient");
            lblRecipient.Name = "lblRecipient";
            // 
            // chkSolarweb
            // 
            resources.ApplyResources(chkSolarweb, "chkSolarweb");
            chkSolarweb.Name = "chkSolarweb";
            chkSolarweb.UseVisualStyleBackColor = true;
            chkSolarweb.CheckedChanged += new System.EventHandler(chkSolarweb_CheckedChanged);
            // 
            // chkServiceMail
            // 
            resources.ApplyResources(chkServiceMail, "chkServiceMail");
            chkServiceMail.Name = "chkServiceMail";
            chkServiceMail.UseVisualStyleBackColor = true;
            chkServiceMail.CheckedChanged += new System.EventHandler(chkServiceMail_CheckedChanged);
            // 
            // linkLblEmail
            // 
            resources.ApplyResources(linkLblEmail, "linkLblEmail");
            linkLblEmail.LinkColor = System.Drawing.Color.FromArgb(64, 128, 192);
            linkLblEmail.Name = "linkLblEmail";
            linkLblEmail.TabStop = true;
            linkLblEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLblEmail_LinkClicked);
            // 
            // grpBoxGeneral
            // 
			grpBoxGeneral.Controls.Add(grpBoxEnergyBalance);
			grpBoxGeneral.Controls.Add(grpBoxYieldCompare);
            grpBoxGeneral.Controls.Add(cboCurrency);
            grpBoxGeneral.Controls.Add(txtBoxYield);
            grpBoxGeneral.Controls.Add(lblYield);
            resources.ApplyResources(grpBoxGeneral, "grpBoxGeneral");
			grpBoxGeneral.Name = "grpBoxGeneral";
            grpBoxGeneral.TabStop = false;
			// 
			// grpBoxEnergyBalance
			// 
			grpBoxEnergyBalance.Controls.Add(txtBoxEnergyOffset);
			grpBoxEnergyBalance.Controls.Add(txtBoxCorrectionFactor);
			grpBoxEnergyBalance.Controls.Add(lblCorrectionFactor);
			grpBoxEnergyBalance.Controls.Add(lblEnergyOffset);
			grpBoxEnergyBalance.Controls.Add(cboBoxEnergyOffset);
			resources.ApplyResources(grpBoxEnergyBalance, "grpBoxEnergyBalance");
			grpBoxEnergyBalance.Name = "grpBoxEnergyBalance";
            grpBoxEnergyBalance.TabStop = false;
            // 
			// txtBoxEnergyOffset
			// 
			resources.ApplyResources(txtBoxEnergyOffset, "txtBoxEnergyOffset");
			txtBoxEnergyOffset.Name = "txtBoxEnergyOffset";
            txtBoxEnergyOffset.Leave += new System.EventHandler(txtBoxEnergyOffset_Leave);
			txtBoxEnergyOffset.KeyPress += new KeyPressEventHandler(txtBoxEnergyOffset_KeyPress);
			txtBoxEnergyOffset.TextChanged += new System.EventHandler(txtBoxEnergyOffset_TextChanged);
			// 
			// txtBoxCorrectionFactor
			// 
			resources.ApplyResources(txtBoxCorrectionFactor, "txtBoxCorrectionFactor");
			txtBoxCorrectionFactor.Name = "txtBoxCorrectionFactor";
            txtBoxCorrectionFactor.Leave += new System.EventHandler(txtBoxCorrectionFactor_Leave);
			txtBoxCorrectionFactor.KeyPress += new KeyPressEventHandler(txtBoxCorrectionFactor_KeyPress);
			txtBoxCorrectionFactor.TextChanged += new System.EventHandler(txtBoxCorrectionFactor_TextChanged);
			// 
			// lblCorrectionFactor
			// 
			resources.ApplyResources(lblCorrectionFactor, "lblCorrectionFactor");
			lblCorrectionFactor.Name = "lblCorrectionFactor";
            // 
			// lblEnergyOffset
			// 
			resources.ApplyResources(lblEnergyOffset, "lblEnergyOffset");
			lblEnergyOffset.Name = "lblEnergyOffset";
            // 
			// cboBoxEnergyOffset
			// 
			cboBoxEnergyOffset.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			cboBoxEnergyOffset.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			cboBoxEnergyOffset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboBoxEnergyOffset.FormattingEnabled = true;
			cboBoxEnergyOffset.Items.AddRange(new object[] {
            resources.GetString("cboBoxEnergyOffset.Items"),
            resources.GetString("cboBoxEnergyOffset.Items1")});
			resources.ApplyResources(cboBoxEnergyOffset, "cboBoxEnergyOffset");
			cboBoxEnergyOffset.Name = "cboBoxEnergyOffset";
			cboBoxEnergyOffset.SelectedIndexChanged += new System.EventHandler(cboBoxEnergyOffset_SelectedIndexChanged);
			// 
			// grpBoxYieldCompare
			// 
			grpBoxYieldCompare.Controls.Add(chkBoxYieldCompare);
			grpBoxYieldCompare.Controls.Add(lblkwHKwp);
			grpBoxYieldCompare.Controls.Add(linkLblIG);
			grpBoxYieldCompare.Controls.Add(txtBoxThreshold);
			grpBoxYieldCompare.Controls.Add(lblPercent);
			grpBoxYieldCompare.Controls.Add(lblThreshold);
			grpBoxYieldCompare.Controls.Add(lblMaxYieldDeviance);
			grpBoxYieldCompare.Controls.Add(cboBoxYieldDeviance);
			resources.ApplyResources(grpBoxYieldCompare, "grpBoxYieldCompare");
			grpBoxYieldCompare.Name = "grpBoxYieldCompare";
            grpBoxYieldCompare.TabStop = false;
            // 
			// chkBoxYieldCompare
			// 
			resources.ApplyResources(chkBoxYieldCompare, "chkBoxYieldCompare");
			chkBoxYieldCompare.Name = "chkBoxYieldCompare";
			chkBoxYieldCompare.UseVisualStyleBackColor = true;
            chkBoxYieldCompare.CheckedChanged += new System.EventHandler(chkBoxYieldCompare_CheckedChanged);
            // 
			// lblkwHKwp
			// 
			resources.ApplyResources(lblkwHKwp, "lblkwHKwp");
			lblkwHKwp.Name = "lblkwHKwp";
            // 
			// linkLblIG
			// 
			resources.ApplyResources(linkLblIG, "linkLblIG");
			linkLblIG.LinkColor = System.Drawing.Color.FromArgb(64, 128, 192);
			linkLblIG.Name = "linkLblIG";
			linkLblIG.TabStop = true;
            linkLblIG.Click += new System.EventHandler(linkLblIG_Click);
            // 
			// txtBoxThreshold
			// 
			resources.ApplyResources(txtBoxThreshold, "txtBoxThreshold");
			txtBoxThreshold.Name = "txtBoxThreshold";
			txtBoxThreshold.Leave += new System.EventHandler(txtBoxThreshold_Leave);
			txtBoxThreshold.KeyPress += new KeyPressEventHandler(txtBoxThreshold_KeyPress);
			txtBoxThreshold.TextChanged += new System.EventHandler(txtBoxThreshold_TextChanged);
			// 
			// lblPercent
			// 
			resources.ApplyResources(lblPercent, "lblPercent");
			lblPercent.Name = "lblPercent";
            // 
			// lblThreshold
			// 
			resources.ApplyResources(lblThreshold, "lblThreshold");
			lblThreshold.Name = "lblThreshold";
            // 
			// lblMaxYieldDeviance
			// 
			resources.ApplyResources(lblMaxYieldDeviance, "lblMaxYieldDeviance");
			lblMaxYieldDeviance.Name = "lblMaxYieldDeviance";
            // 
			// cboBoxYieldDeviance
			// 
			cboBoxYieldDeviance.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			cboBoxYieldDeviance.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			cboBoxYieldDeviance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(cboBoxYieldDeviance, "cboBoxYieldDeviance");
			cboBoxYieldDeviance.FormattingEnabled = true;
			cboBoxYieldDeviance.Name = "cboBoxYieldDeviance";
			cboBoxYieldDeviance.SelectedIndexChanged += new System.EventHandler(cboBoxYieldDeviance_SelectedIndexChanged);
			// 
			// cboCurrency
			// 
			cboCurrency.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			cboCurrency.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			cboCurrency.BackColor = System.Drawing.Color.White;
			cboCurrency.FormattingEnabled = true;
			resources.ApplyResources(cboCurrency, "cboCurrency");
			cboCurrency.Name = "cboCurrency";
			cboCurrency.Leave += new System.EventHandler(cboCurrency_Leave);
			cboCurrency.SelectedIndexChanged += new System.EventHandler(cboCurrency_SelectedIndexChanged);
			cboCurrency.TextChanged += new System.EventHandler(cboCurrency_TextChanged);
			// 
			// txtBoxYield
			// 
			txtBoxYield.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(txtBoxYield, "txtBoxYield");
			txtBoxYield.Name = "txtBoxYield";
			txtBoxYield.Leave += new System.EventHandler(txtBoxYield_Leave);
			txtBoxYield.KeyPress += new KeyPressEventHandler(txtBoxYield_KeyPress);
			txtBoxYield.TextChanged += new System.EventHandler(txtBoxYield_TextChanged);
			// 
			// lblYield
			// 
			resources.ApplyResources(lblYield, "lblYield");
			lblYield.Name = "lblYield";
            // 
            // linkLblGeneral
            // 
            resources.ApplyResources(linkLblGeneral, "linkLblGeneral");
            linkLblGeneral.LinkColor = System.Drawing.Color.FromArgb(64, 128, 192);
            linkLblGeneral.Name = "linkLblGeneral";
            linkLblGeneral.TabStop = true;
            linkLblGeneral.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLblGeneral_LinkClicked);
            // 
            // btnSave
            // 
            btnSave.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(btnSave, "btnSave");
            btnSave.Name = "btnSave";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += new System.EventHandler(btnSave_Click);
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // frmSystemMonitoring
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(linkLblGeneral);
            Controls.Add(grpBoxGeneral);
            Controls.Add(linkLblEmail);
            Controls.Add(grpEmail);
            Controls.Add(grpAutoDownload);
            Controls.Add(linkLblAutoDownload);
            Name = "frmSystemMonitoring";
            ShowIcon = false;
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            Load += new System.EventHandler(frmSystemMonitoring_Load);
            grpAutoDownload.ResumeLayout(false);
            grpAutoDownload.PerformLayout();
            grpBoxHourly.ResumeLayout(false);
            grpBoxHourly.PerformLayout();
            grpBoxDaily.ResumeLayout(false);
            grpBoxDaily.PerformLayout();
            grpBoxWeekly.ResumeLayout(false);
            grpBoxWeekly.PerformLayout();
            grpEmail.ResumeLayout(false);
            grpEmail.PerformLayout();
            grpBoxEnergyReport.ResumeLayout(false);
            grpBoxEnergyReport.PerformLayout();
            grpBoxGeneral.ResumeLayout(false);
            grpBoxGeneral.PerformLayout();
            grpBoxEnergyBalance.ResumeLayout(false);
            grpBoxEnergyBalance.PerformLayout();
            grpBoxYieldCompare.ResumeLayout(false);
            grpBoxYieldCompare.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        private LinkLabel linkLblAutoDownload;
        private GroupBox grpAutoDownload;
        private CheckBox chkAutoDownload;
        private DateTimePicker dateTimePickerAutoDownload;
        private GroupBox grpEmail;
        private CheckBox chkEnergyReport;
        private CheckBox chkSolarweb;
        private CheckBox chkServiceMail;
        private LinkLabel linkLblEmail;
        private Label lblRecipient;
        private TextBox txtBoxRecipient;
        private GroupBox grpBoxGeneral;
        private LinkLabel linkLblGeneral;
		private System.Windows.Forms.Label lblYield;
		private System.Windows.Forms.ComboBox cboCurrency;
		private System.Windows.Forms.TextBox txtBoxYield;
		private System.Windows.Forms.Label lblMaxYieldDeviance;
        private System.Windows.Forms.LinkLabel linkLblIG;
		private System.Windows.Forms.CheckBox chkBoxYieldCompare;
		private System.Windows.Forms.TextBox txtBoxThreshold;
		private System.Windows.Forms.Label lblThreshold;
		private System.Windows.Forms.ComboBox cboBoxYieldDeviance;
		private System.Windows.Forms.Label lblkwHKwp;
		private System.Windows.Forms.Label lblPercent;
		private System.Windows.Forms.GroupBox grpBoxYieldCompare;
        private System.Windows.Forms.GroupBox grpBoxEnergyBalance;
        private System.Windows.Forms.TextBox txtBoxCorrectionFactor;
        private System.Windows.Forms.Label lblCorrectionFactor;
        private System.Windows.Forms.Label lblEnergyOffset;
        private System.Windows.Forms.ComboBox cboBoxEnergyOffset;
        private System.Windows.Forms.TextBox txtBoxEnergyOffset;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox grpBoxWeekly;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboBoxWeekday;
		private System.Windows.Forms.RadioButton radioBtnWeekly;
        private System.Windows.Forms.GroupBox grpBoxDaily;
        private CheckBox checkBoxTuesday;
        private CheckBox checkBoxMonday;
        private Label label5;
        private DateTimePicker dateTimePicker1;
        private Label label4;
        private RadioButton radioBtnDaily;
        private Label label3;
        private CheckBox checkBoxSunday;
        private CheckBox checkBoxSaturday;
        private CheckBox checkBoxFriday;
        private CheckBox checkBoxThursday;
        private CheckBox checkBoxWednesday;
        private GroupBox grpBoxHourly;
        private RadioButton radioButtonHourly;
        private CheckBox checkBox01;
        private CheckBox checkBox00;
        private CheckBox checkBox03;
        private CheckBox checkBox02;
        private CheckBox checkBox23;
        private CheckBox checkBox22;
        private CheckBox checkBox21;
        private CheckBox checkBox20;
        private CheckBox checkBox19;
        private CheckBox checkBox18;
        private CheckBox checkBox17;
        private CheckBox checkBox16;
        private CheckBox checkBox15;
        private CheckBox checkBox14;
        private CheckBox checkBox13;
        private CheckBox checkBox12;
        private CheckBox checkBox11;
        private CheckBox checkBox10;
        private CheckBox checkBox09;
        private CheckBox checkBox08;
        private CheckBox checkBox07;
        private CheckBox checkBox06;
        private CheckBox checkBox05;
        private CheckBox checkBox04;
        private TextBox txtBoxPassword;
		private System.Windows.Forms.Label lblPassword;
        private Button btnTestSolarweb;
        private TextBox txtBoxSolarweb;
        private Label lblSolarweb;
		private System.Windows.Forms.Button btnTestMail;
        private GroupBox grpBoxEnergyReport;
        private ComboBox cboEnergyReport;
        private Button btnDaily;
        private Button btnHourly;
    }
}
