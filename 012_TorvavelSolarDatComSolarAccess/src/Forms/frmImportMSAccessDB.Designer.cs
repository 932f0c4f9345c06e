namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
	partial class frmImportMSAccessDB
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportMSAccessDB));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.btnImport = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lblDevice = new System.Windows.Forms.Label();
			this.lblChannel = new System.Windows.Forms.Label();
			this.lblYear = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.dataGridViewAllSystems = new System.Windows.Forms.DataGridView();
			this.import = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.SystemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewAllSystems)).BeginInit();
			this.SuspendLayout();
			// 
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.button2_Click);
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			// 
			// lblDevice
			// 
			resources.ApplyResources(this.lblDevice, "lblDevice");
			this.lblDevice.Name = "lblDevice";
			// 
			// lblChannel
			// 
			resources.ApplyResources(this.lblChannel, "lblChannel");
			this.lblChannel.Name = "lblChannel";
			// 
			// lblYear
			// 
			resources.ApplyResources(this.lblYear, "lblYear");
			this.lblYear.Name = "lblYear";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// dataGridViewAllSystems
			// 
			this.dataGridViewAllSystems.AllowUserToAddRows = false;
			this.dataGridViewAllSystems.AllowUserToDeleteRows = false;
			this.dataGridViewAllSystems.AllowUserToResizeColumns = false;
			this.dataGridViewAllSystems.AllowUserToResizeRows = false;
			this.dataGridViewAllSystems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dataGridViewAllSystems.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dataGridViewAllSystems.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(208)))), ((int)(((byte)(224)))));
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewAllSystems.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewAllSystems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewAllSystems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.import,
            this.SystemName,
            this.Status});
			resources.ApplyResources(this.dataGridViewAllSystems, "dataGridViewAllSystems");
			this.dataGridViewAllSystems.MultiSelect = false;
			this.dataGridViewAllSystems.Name = "dataGridViewAllSystems";
			this.dataGridViewAllSystems.RowHeadersVisible = false;
			this.dataGridViewAllSystems.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(240)))));
			this.dataGridViewAllSystems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridViewAllSystems.ShowEditingIcon = false;
			this.dataGridViewAllSystems.StandardTab = true;
			this.dataGridViewAllSystems.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewAllSystems_CurrentCellDirtyStateChanged);
			// 
			// import
			// 
			this.import.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.import, "import");
			this.import.Name = "import";
			// 
			// SystemName
			// 
			this.SystemName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.SystemName, "SystemName");
			this.SystemName.Name = "SystemName";
			this.SystemName.ReadOnly = true;
			this.SystemName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// Status
			// 
			this.Status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.Status, "Status");
			this.Status.Name = "Status";
			this.Status.ReadOnly = true;
			// 
			// frmImportMSAccessDB
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.dataGridViewAllSystems);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblYear);
			this.Controls.Add(this.lblChannel);
			this.Controls.Add(this.lblDevice);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.btnImport);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImportMSAccessDB";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmImportMSAccessDB_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewAllSystems)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lblDevice;
		private System.Windows.Forms.Label lblChannel;
		private System.Windows.Forms.Label lblYear;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.DataGridView dataGridViewAllSystems;
		private System.Windows.Forms.DataGridViewCheckBoxColumn import;
		private System.Windows.Forms.DataGridViewTextBoxColumn SystemName;
		private System.Windows.Forms.DataGridViewTextBoxColumn Status;
	}
}
