namespace Torvavel.Solar.DatCom.SolarAccess.Forms {
	partial class frmImportSolarAccessDatas {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportSolarAccessDatas));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.btnImport = new System.Windows.Forms.Button();
			this.progressBarImport = new System.Windows.Forms.ProgressBar();
			this.dataGridViewAllSystems = new System.Windows.Forms.DataGridView();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblImportSystem = new System.Windows.Forms.Label();
			this.openFileDialogImportSolarAccess = new System.Windows.Forms.OpenFileDialog();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.txtBoxBrowse = new System.Windows.Forms.TextBox();
			this.lblPercantage = new System.Windows.Forms.Label();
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
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// progressBarImport
			// 
			resources.ApplyResources(this.progressBarImport, "progressBarImport");
			this.progressBarImport.Name = "progressBarImport";
			// 
			// dataGridViewAllSystems
			// 
			this.dataGridViewAllSystems.AllowDrop = true;
			this.dataGridViewAllSystems.AllowUserToAddRows = false;
			this.dataGridViewAllSystems.AllowUserToDeleteRows = false;
			this.dataGridViewAllSystems.AllowUserToResizeColumns = false;
			this.dataGridViewAllSystems.AllowUserToResizeRows = false;
			this.dataGridViewAllSystems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dataGridViewAllSystems.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dataGridViewAllSystems.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(192, 208, 224);
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			this.dataGridViewAllSystems.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(224, 224, 240);
			this.dataGridViewAllSystems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridViewAllSystems.ShowEditingIcon = false;
			this.dataGridViewAllSystems.StandardTab = true;
			this.dataGridViewAllSystems.DragOver += new System.Windows.Forms.DragEventHandler(this.dataGridViewAllSystems_DragOver);
			this.dataGridViewAllSystems.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewAllSystems_CurrentCellDirtyStateChanged);
			this.dataGridViewAllSystems.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewAllSystems_DataError);
			this.dataGridViewAllSystems.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewAllSystems_DragDrop);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblImportSystem
			// 
			resources.ApplyResources(this.lblImportSystem, "lblImportSystem");
			this.lblImportSystem.Name = "lblImportSystem";
			// 
			// openFileDialogImportSolarAccess
			// 
			this.openFileDialogImportSolarAccess.FileName = "openFileDialog1";
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// txtBoxBrowse
			// 
			resources.ApplyResources(this.txtBoxBrowse, "txtBoxBrowse");
			this.txtBoxBrowse.Name = "txtBoxBrowse";
			this.txtBoxBrowse.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBoxBrowse_KeyDown);
			// 
			// lblPercantage
			// 
			resources.ApplyResources(this.lblPercantage, "lblPercantage");
			this.lblPercantage.Name = "lblPercantage";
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
			// frmImportSolarAccessDatas
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblPercantage);
			this.Controls.Add(this.txtBoxBrowse);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.lblImportSystem);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.dataGridViewAllSystems);
			this.Controls.Add(this.progressBarImport);
			this.Controls.Add(this.btnImport);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImportSolarAccessDatas";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmImportSolarAccessDatas_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewAllSystems)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.ProgressBar progressBarImport;
		private System.Windows.Forms.DataGridView dataGridViewAllSystems;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblImportSystem;
		private System.Windows.Forms.OpenFileDialog openFileDialogImportSolarAccess;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.TextBox txtBoxBrowse;
		private System.Windows.Forms.Label lblPercantage;
		private System.Windows.Forms.DataGridViewCheckBoxColumn import;
		private System.Windows.Forms.DataGridViewTextBoxColumn SystemName;
		private System.Windows.Forms.DataGridViewTextBoxColumn Status;
	}
}
