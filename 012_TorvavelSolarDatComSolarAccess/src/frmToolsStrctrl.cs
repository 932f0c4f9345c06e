/*
 * Edits configuration values of one selected device through the node plugin: line values, maximum
 * deviation, limit and an ultrasonic flag. Callers set Strctrl, Node and Receiver before the form
 * loads. Load fills the device selector and reads all four groups. Each load helper detaches its
 * control's change handler while setting the value, so loaded values are not counted as edits.
 * User edits add a tag to changedControls and enable OK, which writes only the tagged groups and
 * then clears the tags. The static myInstance tracks the open form, and Cancel replaces it with a
 * freshly loaded one.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Torvavel.LocalNetV3.Shared;

using Torvavel.Solar.DatCom.Plugin.Classes;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Forms;

using Torvavel.Solar.DatCom.Plugin;

namespace Torvavel.Solar.DatCom.SolarAccess
{
	public class frmToolsStrctrl : System.Windows.Forms.Form
	{
		/// <summary>
		/// Captured from the current culture in Load and used to parse txtLimit. It stays null
		/// until Load runs.
		/// </summary>
		System.Globalization.NumberFormatInfo ni;
		private System.ComponentModel.Container components;
		ILnNet net;
		byte receiver;
		LnNodeInfo[] nodes;
		/// <summary>
		/// Holds StrctrlSubNT items for the selector combo. It must be set before Load, because the
		/// foreach over a null list throws.
		/// </summary>
		ArrayList strctrl;
		private System.Windows.Forms.ComboBox cboStrctrl;
		private System.Windows.Forms.GroupBox grpStrctrl;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		ISolarAccessPlugin node;
		/// <summary>
		/// Created in UpdateUI rather than by the designer. Box i shows element i of the line
		/// arrays read from and written to the node.
		/// </summary>
		private System.Windows.Forms.ComboBox[] cboLine = new System.Windows.Forms.ComboBox[5];
		private System.Windows.Forms.GroupBox grpLimit;
		private System.Windows.Forms.TextBox txtLimit;
		private System.Windows.Forms.ComboBox cboDeviation;
		/// <summary>
		/// Holds at most one each of the tags "Line", "Limit", "Deviation" and "Ultrasonic", so OK
		/// writes each group once.
		/// </summary>
		ArrayList changedControls = new ArrayList();
		private simpleline.assemblies.simpleLine simpleLine1;
		private System.Windows.Forms.CheckBox chkUltrasonic;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
        private Button btnCancel;
        private Button btnOK;
        private Label label13;
        private Label label14;
        private Button btnCtrlReset;
        private Button btnMinMaxReset;
        /// <summary>
        /// Set by the constructor, cleared in OnClosing and replaced by Cancel with a new form.
        /// </summary>
        public static frmToolsStrctrl myInstance;
        /// <summary>
        /// Set while Ctrl and Shift are held down. It is cleared by any key release and after a
        /// right click uses it.
        /// </summary>
        private bool shiftControl;

		public frmToolsStrctrl()
		{
			myInstance = this;
			InitializeComponent();
			
			// UpdateUI must follow InitializeComponent, because it fills cboDeviation and adds
			// controls to grpStrctrl.
			UpdateUI();
		}

		#region Public Properties
		public ArrayList Strctrl
		{
			get { return strctrl; }
			set { strctrl = value; }
		}
		public ISolarAccessPlugin Node
		{
			get { return node; }
			set { node = value; }
		}
		public ILnNet Net
		{
			get { return net; }
			set { net = value; }
		}
		public byte Receiver
		{
			get { return receiver; }
			set { receiver = value; }
		}
		public LnNodeInfo[] Nodes
		{
			get { return nodes; }
			set { nodes = value; }
		}
		#endregion

		#region "Dispose"
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Clears the static reference so other code no longer sees a closed form.
			myInstance = null;
			base.OnClosing (e);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsStrctrl));
			this.cboStrctrl = new System.Windows.Forms.ComboBox();
			this.grpStrctrl = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.grpLimit = new System.Windows.Forms.GroupBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.txtLimit = new System.Windows.Forms.TextBox();
			this.cboDeviation = new System.Windows.Forms.ComboBox();
			this.simpleLine1 = new simpleline.assemblies.simpleLine();
			this.chkUltrasonic = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCtrlReset = new System.Windows.Forms.Button();
			this.btnMinMaxReset = new System.Windows.Forms.Button();
			this.grpStrctrl.SuspendLayout();
			this.grpLimit.SuspendLayout();
			this.SuspendLayout();
			// 
			// cboStrctrl
			// 
			this.cboStrctrl.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cboStrctrl.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cboStrctrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cboStrctrl, "cboStrctrl");
			this.cboStrctrl.Name = "cboStrctrl";
			this.cboStrctrl.SelectedIndexChanged += new System.EventHandler(this.cboStrctrl_SelectedIndexChanged);
			// 
			// grpStrctrl
			// 
			this.grpStrctrl.Controls.Add(this.label10);
			this.grpStrctrl.Controls.Add(this.label9);
			this.grpStrctrl.Controls.Add(this.label8);
			this.grpStrctrl.Controls.Add(this.label7);
			this.grpStrctrl.Controls.Add(this.label6);
			this.grpStrctrl.Controls.Add(this.label5);
			this.grpStrctrl.Controls.Add(this.label4);
			this.grpStrctrl.Controls.Add(this.label3);
			this.grpStrctrl.Controls.Add(this.label2);
			this.grpStrctrl.Controls.Add(this.label1);
			resources.ApplyResources(this.grpStrctrl, "grpStrctrl");
			this.grpStrctrl.Name = "grpStrctrl";
			this.grpStrctrl.TabStop = false;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// grpLimit
			// 
			this.grpLimit.Controls.Add(this.label14);
			this.grpLimit.Controls.Add(this.label13);
			this.grpLimit.Controls.Add(this.label12);
			this.grpLimit.Controls.Add(this.label11);
			this.grpLimit.Controls.Add(this.txtLimit);
			this.grpLimit.Controls.Add(this.cboDeviation);
			resources.ApplyResources(this.grpLimit, "grpLimit");
			this.grpLimit.Name = "grpLimit";
			this.grpLimit.TabStop = false;
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// txtLimit
			// 
			resources.ApplyResources(this.txtLimit, "txtLimit");
			this.txtLimit.Name = "txtLimit";
			this.txtLimit.Leave += new System.EventHandler(this.txtLimit_Leave);
			this.txtLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLimit_KeyPress);
			this.txtLimit.TextChanged += new System.EventHandler(this.txtLimit_TextChanged);
			// 
			// cboDeviation
			// 
			this.cboDeviation.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cboDeviation.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cboDeviation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cboDeviation, "cboDeviation");
			this.cboDeviation.Name = "cboDeviation";
			this.cboDeviation.SelectedIndexChanged += new System.EventHandler(this.cboDeviation_SelectedIndexChanged);
			// 
			// simpleLine1
			// 
			this.simpleLine1.FillColor = System.Drawing.Color.Transparent;
			this.simpleLine1.FitToParent = false;
			this.simpleLine1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.simpleLine1.Gradient = System.Drawing.Color.Transparent;
			this.simpleLine1.GradientAngle = simpleline.assemblies.GradientDirection.HorizontalUp;
			this.simpleLine1.LineColor = System.Drawing.SystemColors.GrayText;
			this.simpleLine1.LineWidth = 1;
			resources.ApplyResources(this.simpleLine1, "simpleLine1");
			this.simpleLine1.Name = "simpleLine1";
			this.simpleLine1.Style = simpleline.assemblies.LineStyle.Dotted;
			this.simpleLine1.UseGradient = false;
			// 
			// chkUltrasonic
			// 
			this.chkUltrasonic.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.chkUltrasonic, "chkUltrasonic");
			this.chkUltrasonic.Name = "chkUltrasonic";
			this.chkUltrasonic.UseVisualStyleBackColor = false;
			this.chkUltrasonic.CheckedChanged += new System.EventHandler(this.chkUltrasonic_CheckedChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCtrlReset
			// 
			this.btnCtrlReset.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btnCtrlReset, "btnCtrlReset");
			this.btnCtrlReset.Name = "btnCtrlReset";
			this.btnCtrlReset.UseVisualStyleBackColor = false;
			this.btnCtrlReset.Click += new System.EventHandler(this.btnCtrlReset_Click);
			// 
			// btnMinMaxReset
			// 
			this.btnMinMaxReset.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btnMinMaxReset, "btnMinMaxReset");
			this.btnMinMaxReset.Name = "btnMinMaxReset";
			this.btnMinMaxReset.UseVisualStyleBackColor = false;
			this.btnMinMaxReset.Click += new System.EventHandler(this.btnMinMaxReset_Click);
			// 
			// frmToolsStrctrl
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.ControlBox = false;
			this.Controls.Add(this.btnMinMaxReset);
			this.Controls.Add(this.btnCtrlReset);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.chkUltrasonic);
			this.Controls.Add(this.simpleLine1);
			this.Controls.Add(this.grpLimit);
			this.Controls.Add(this.grpStrctrl);
			this.Controls.Add(this.cboStrctrl);
			this.KeyPreview = true;
			this.Name = "frmToolsStrctrl";
			this.ShowIcon = false;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmToolsStrctrl_KeyUp);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmToolsStrctrl_KeyDown);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmToolsStrctrl_MouseDown);
			this.Load += new System.EventHandler(this.frmToolsStrctrl_Load);
			this.grpStrctrl.ResumeLayout(false);
			this.grpLimit.ResumeLayout(false);
			this.grpLimit.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region Private Methods
		private void UpdateUI()
		{
			// Builds five combos stacked 25 pixels apart, at y = 15, 40, 65, 90 and 115. Their
			// items are 0 to 99, so SelectedIndex equals the line value.
			for (int i=0; i<cboLine.Length; i++)
			{
				cboLine[i] = new ComboBox();
				cboLine[i].Location = new System.Drawing.Point(160, 15 + (i*25));
				cboLine[i].Size = new System.Drawing.Size(50, 20);
				for (int j=0; j<100; j++)
					cboLine[i].Items.Add(j);

				cboLine[i].AutoCompleteMode = AutoCompleteMode.Append;
				cboLine[i].AutoCompleteSource = AutoCompleteSource.ListItems;
				cboLine[i].DropDownStyle = ComboBoxStyle.DropDownList;
				cboLine[i].SelectedIndexChanged += new System.EventHandler(this.cboLine_SelectedIndexChanged);
			}
			// Items 1 to 100 make index = value - 1, which the deviation load relies on.
			for (int i=1; i<101; i++)
			{
				cboDeviation.Items.Add(i);
			}
			grpStrctrl.Controls.AddRange(cboLine);
		}
		private void loadLinesGetconfig()
		{
			try
			{
				// Each result[i] is used directly as an index. A value outside 0 to 99, or more
				// than five elements, throws.
				int[] result = node.StrctrlLinesGetconfig(Receiver);
				for (int i=0; i<result.Length; i++)
				{
					// Removing a new delegate works because delegate equality compares target and
					// method. Setting the index while detached keeps "Line" out of
					// changedControls.
					cboLine[i].SelectedIndexChanged -= new System.EventHandler(this.cboLine_SelectedIndexChanged);
					cboLine[i].SelectedIndex = result[i];
					cboLine[i].SelectedIndexChanged += new System.EventHandler(this.cboLine_SelectedIndexChanged);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		private void loadMaxDeviationGetconfig()
		{
			try
			{
				cboDeviation.SelectedIndexChanged -= new System.EventHandler(this.cboDeviation_SelectedIndexChanged);
				// A device value of 5 selects index 4, which shows 5. A value of 0 gives index -1,
				// which clears the selection.
				cboDeviation.SelectedIndex = node.StrctrlMaxDeviationGetconfig(Receiver) - 1;
				cboDeviation.SelectedIndexChanged += new System.EventHandler(this.cboDeviation_SelectedIndexChanged);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		private void loadLimitGetconfig()
		{
			try
			{
				txtLimit.TextChanged -= new System.EventHandler(this.txtLimit_TextChanged);
				// Shows the read value as its plain ToString text.
				txtLimit.Text = node.StrctrlLimitGetconfig(Receiver).ToString();
				txtLimit.TextChanged += new System.EventHandler(this.txtLimit_TextChanged);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		void loadUltrasonicGetconfig()
		{
			try
			{
				chkUltrasonic.CheckedChanged -= new System.EventHandler(this.chkUltrasonic_CheckedChanged);
				// Setting Checked while detached does not tag "Ultrasonic".
				chkUltrasonic.Checked = node.StrctrlUltrasonicGetconfig(Receiver);
				chkUltrasonic.CheckedChanged += new System.EventHandler(this.chkUltrasonic_CheckedChanged);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion
		#region Events

		private void frmToolsStrctrl_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.ni = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat;
				// OK stays disabled until a change handler adds a tag.
				btnOK.Enabled = false;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				// Detached so that selecting the item matching Receiver does not trigger a second
				// full reload.
				cboStrctrl.SelectedIndexChanged -= new System.EventHandler(this.cboStrctrl_SelectedIndexChanged);
                foreach (StrctrlSubNT sub in strctrl)
                {
                    // Each label joins the resource text and the item's SubNT number.
                    sub.Description = string.Format("{0} {1}", ResourceText.GetString("frmMain.Strctrl"), sub.SubNT.ToString());
                    cboStrctrl.Items.Add(sub);
                    if (sub.SubNT == this.Receiver)
                    {
                        cboStrctrl.SelectedItem = sub;
                    }
                }
                cboStrctrl.DisplayMember = "Description";
                cboStrctrl.ValueMember = "StrctrlSubNT.SubNT";
				cboStrctrl.SelectedIndexChanged += new System.EventHandler(this.cboStrctrl_SelectedIndexChanged);
				// Each read has its own try, so one failing group does not stop the rest. A lines
				// failure is ignored silently; the others are written to the console.
				try
				{
						loadLinesGetconfig();
				}
				catch (Exception) {}
				try
				{
					loadMaxDeviationGetconfig();
				}
				catch(Exception ex11)
				{
					System.Console.Write(ex11);
				}
				try
				{
					loadLimitGetconfig();
				}
				catch(Exception ex10)
				{
					System.Console.Write(ex10);
				}
				try
				{
					loadUltrasonicGetconfig();
				}
				catch(Exception ex9)
				{
					System.Console.Write(ex9);
				}
			}
			finally
			{
				// Restores the cursor even if filling the selector throws.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void chkUltrasonic_CheckedChanged(object sender, System.EventArgs e)
		{
			bool newItem = true;
			// Adds the tag only if it is not already present, and the first change enables OK.
			foreach (string item in changedControls)
			{
				if (item.Equals("Ultrasonic"))
					newItem = false;
			}
			if (newItem)
			{
				changedControls.Add("Ultrasonic");
				btnOK.Enabled = true;
			}
		}

		private void txtLimit_TextChanged(object sender, System.EventArgs e)
		{
			bool newItem = true;
			foreach (string item in changedControls)
			{
				if (item.Equals("Limit"))
					newItem = false;
			}
			if (newItem)
			{
				changedControls.Add("Limit");
				btnOK.Enabled = true;
			}
		}

		private void cboDeviation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool newItem = true;
			foreach (string item in changedControls)
			{
				if (item.Equals("Deviation"))
					newItem = false;
			}
			if (newItem)
			{
				changedControls.Add("Deviation");
				btnOK.Enabled = true;
			}
		}

		private void cboLine_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool newItem = true;
			foreach (string item in changedControls)
			{
				if (item.Equals("Line"))
					newItem = false;
			}
			if (newItem)
			{
				changedControls.Add("Line");
				btnOK.Enabled = true;
			}
		}
		private void cboStrctrl_SelectedIndexChanged(object sender,System.EventArgs e)
		{
            // Switches the target device and rereads all four groups. Existing tags remain, so OK
            // would send the current control values to the newly selected device.
            StrctrlSubNT sub = (StrctrlSubNT)cboStrctrl.SelectedItem;
			Receiver = Convert.ToByte(sub.SubNT);
			try
			{
				loadLimitGetconfig();
			}
			catch(Exception ex0)
			{
				System.Console.Write(ex0);
			}
			try
			{
				loadLinesGetconfig();
			}
			catch(Exception ex1)
			{
				System.Console.Write(ex1);
			}
			try
			{
				loadMaxDeviationGetconfig();
			}
			catch(Exception ex2)
			{
				System.Console.Write(ex2);
			}
			try
			{
				loadUltrasonicGetconfig();
			}
			catch(Exception ex3)
			{
				System.Console.Write(ex3);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Disabled first so that a second click cannot start another write while this one
			// runs.
			btnOK.Enabled = false;
			if (frmMain.myInstance.IsConnected(false))
			{
				try
				{
					// An exception leaves the loop with changedControls intact. A retry then
					// resends every tagged group, including any already written.
					foreach (string item in changedControls)
					{
						if (item.Equals("Line"))
						{
							byte[] bytes = new byte[cboLine.Length];
							for (int i=0; i<cboLine.Length; i++)
							{
								// An unselected box has empty Text, and Convert.ToByte throws a
								// FormatException, which shows the error message.
								bytes[i] = Convert.ToByte(cboLine[i].Text);
							}
							node.StrctrlLinesSetconfig(Receiver, bytes);
						}
						if (item.Equals("Limit"))
						{
							// Parsed with the captured culture and scaled to hundredths, so
							// "12.34" becomes 1234. Empty text throws a FormatException.
							double limit = Convert.ToDouble(txtLimit.Text, ni);
							limit = Math.Round((limit * 100), 0);
							// ToUInt16 throws for negative values or values above 65535. The short
							// cast keeps the bits, so 400.00 becomes 40000, which is sent as
							// -25536.
							node.StrctrlLimitSetconfig(Receiver, (short)Convert.ToUInt16(limit));
						}
						if (item.Equals("Deviation"))
						{
							node.StrctrlMaxDeviationSetconfig(Receiver, Convert.ToInt16(cboDeviation.Text));
						}
						if (item.Equals("Ultrasonic"))
						{
							node.StrctrlUltrasonicSetconfig(Receiver, chkUltrasonic.Checked);
						}
					}
					// Cleared only after every write succeeds.
					changedControls.Clear();
					System.Windows.Forms.MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception)
				{
					btnOK.Enabled = true;
					System.Windows.Forms.MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);				
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"),
					ResourceText.GetString("Torvavel.SolarAccess"),
					System.Windows.Forms.MessageBoxButtons.OK,
					MessageBoxIcon.Information);
				btnOK.Enabled = true;
			}
		}
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Close runs OnClosing, which nulls myInstance before it is reassigned. The new form
			// rereads the device, which discards unsaved edits. Net and Nodes are not copied.
			this.Close();
			myInstance = new frmToolsStrctrl();
			myInstance.MdiParent = frmMain.myInstance;
			myInstance.Node = Node;
			myInstance.Receiver = Receiver;
			myInstance.Strctrl = Strctrl;
			myInstance.Text = this.Text;
			myInstance.Show();
		}

		private void txtLimit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Drops keys for which GeneralMethod.IsDecimal returns false.
			if (!GeneralMethod.IsDecimal(e.KeyChar))
				e.Handled = true;
		}

		private void txtLimit_Leave(object sender, System.EventArgs e)
		{
			// Non-empty text that fails culture-aware parsing is cleared and focus is kept here.
			// Clearing the text also tags "Limit".
			if (!String.IsNullOrEmpty(txtLimit.Text) && (!GeneralMethod.IsStringDecimal(txtLimit.Text, ni)))
			{
				txtLimit.Text = "";
				txtLimit.Focus();
			}
		}

		private void frmToolsStrctrl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Holding Ctrl+Shift and right-clicking the form toggles btnCtrlReset. KeyPreview lets
			// the form see the keys even when a child control has focus.
			if ((e.Button == MouseButtons.Right) && (shiftControl))
			{
				shiftControl = false;
				btnCtrlReset.Visible = !btnCtrlReset.Visible;
			}

		}

		private void frmToolsStrctrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Control && e.Shift)
				shiftControl = true;
		}

		private void btnCtrlReset_Click(object sender, EventArgs e)
		{
			if (frmMain.myInstance.IsConnected(false))
			{
				try
				{
					// Sends a single command byte. Success is reported only when the call does not
					// throw.
					node.StrctrlCmd(Receiver, 0xff);
					System.Windows.Forms.MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch(Exception)
				{
					System.Windows.Forms.MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);										
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"),
					ResourceText.GetString("Torvavel.SolarAccess"),
					System.Windows.Forms.MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
		}

		private void btnMinMaxReset_Click(object sender, EventArgs e)
		{
			if (frmMain.myInstance.IsConnected(false))
			{
				try
				{
					// Same flow as the other reset button, with a different command byte.
					node.StrctrlCmd(Receiver, 0x12);
					System.Windows.Forms.MessageBox.Show(ResourceText.GetString("ChangesAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch(Exception)
				{
					System.Windows.Forms.MessageBox.Show(ResourceText.GetString("ChangesNotAssumed"), ResourceText.GetString("Torvavel.SolarAccess"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);										
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(ResourceText.GetString("NoConnectionToDalo"),
					ResourceText.GetString("Torvavel.SolarAccess"),
					System.Windows.Forms.MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
		}

		private void frmToolsStrctrl_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Any key release ends the gesture, so Ctrl+Shift must still be held when the right
			// click happens.
			shiftControl = false;
		}

		#endregion
	}
}
