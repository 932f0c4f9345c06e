/*
 * Loads the systems from a chosen zip archive into a checkbox grid, lets the user pick which to
 * import, and runs that import through an ImportSystem object. A zip chosen by browse, typed path
 * or drag-and-drop is unpacked by frmUnzipFiles, whose Imp then supplies the folder list that
 * FillDataGridView turns into rows. Ticking a row inspects that system's files and, when the
 * database already holds a system with the same datalogger ID, asks whether to append to it.
 * btnImport_Click builds the import lists and starts the import, and the progress, per-system and
 * finished events update the grid from the UI thread. Closing deletes the extracted folders,
 * cancels a running import and restarts the main form's auto-download timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.ImpIgAccess;
using Torvavel.Solar.DatCom.ImportExport.Classes;
using System.IO;
using Torvavel.Solar.DatCom.Database;
using System.Reflection;
using log4net;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms {
	public partial class frmImportSolarAccessDatas : Form {
		/// <summary>
		/// Logger named after the declaring type, so entries from this form can be filtered by
		/// class.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Set from frmUnzipFiles.Imp after a successful extraction, read by the grid and import
		/// code, and set to null again in OnClosing.
		/// </summary>
		private ImportSystem imp = null;

		/// <summary>
		/// Property for imp
		/// </summary>
		public ImportSystem Imp {
			set { imp = value; }
			get { return imp; }
		}

		/// <summary>
		/// Rows chosen for import, in grid order; import_Finished reads e.systemIDs by the same
		/// positions.
		/// </summary>
		private List<ExtendedAppendSystem> listOfSystems = null;
		/// <summary>
		/// Rows left unticked; kept only so OnClosing can delete their extracted folders too.
		/// </summary>
		private List<ExtendedAppendSystem> listOfSystemsNotForImport = null;
		/// <summary>
		/// Shared scratch flag: set by the append dialog in CellValueChanged and reset for each
		/// ticked row in btnImport_Click.
		/// </summary>
		private bool append = false;
		/// <summary>
		/// Set only by btnCancel_Click when the user confirms stopping; it tells import_Finished
		/// and OnClosing that the cancel was asked for.
		/// </summary>
		private bool UserClickedCancel = false;

		/// <summary>
		/// Constructor for form
		/// </summary>
		public frmImportSolarAccessDatas() {
			InitializeComponent();
		}

		/// <summary>
		/// fill the DataGridView dataGridViewAllSystems
		/// </summary>
		private void FillDataGridView() {
			// Even rows get a white style and odd rows keep the grid's row-template colour, which
			// gives alternating row colours.
			DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
			defaultStyle.BackColor = Color.White;
			int rowIndex = 0;

			// Unhooked while rows are filled so that setting "import" to false does not start the
			// unzip and datalogger lookup in CellValueChanged for every new row.
			dataGridViewAllSystems.CellValueChanged -= new DataGridViewCellEventHandler(dataGridViewAllSystems_CellValueChanged);

			foreach(string file in Imp.ZipFiles) {

				// The string passed lands in the first column and is overwritten with false two
				// lines down. Using rowIndex as the row's index relies on the grid being empty,
				// which every caller ensures by clearing rows first.
				dataGridViewAllSystems.Rows.Add(rowIndex.ToString());
				// The row Tag keeps the full folder path. For example "C:\tmp\Plant1" is stored
				// here, and the next lines show "Plant1" as the name.
				dataGridViewAllSystems.Rows[rowIndex].Tag = file;
				dataGridViewAllSystems.Rows[rowIndex].Cells["import"].Value = false;
				// The checkbox cell's Tag is set to false as well as its Value.
				dataGridViewAllSystems.Rows[rowIndex].Cells["import"].Tag = false;
				dataGridViewAllSystems.Rows[rowIndex].Cells["SystemName"].Value = file.Substring(file.LastIndexOf("\\") + 1);

				if(rowIndex % 2 == 0) {
					dataGridViewAllSystems.Rows[rowIndex].DefaultCellStyle = defaultStyle;
				}

				rowIndex++;
			}

			dataGridViewAllSystems.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewAllSystems_CellValueChanged);

			lblImportSystem.Text = "";

			btnImport.Enabled = true;
		}


		/// <summary>
		/// Load Event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmImportSolarAccessDatas_Load(object sender, EventArgs e) {
			// Loads the localized strings that every later ResourceText.GetString call depends on.
			ResourceText.InitializeResources();
		}

		/// <summary>
		/// Inplement all Systems to NHIbernate
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnImport_Click(object sender, EventArgs e) {
			// Drag-drop and browsing are shut off so no other zip can replace the grid while an
			// import is prepared or running. Each early return below and import_Finished hook them
			// back up.
			dataGridViewAllSystems.DragDrop -= new DragEventHandler(dataGridViewAllSystems_DragDrop);
			dataGridViewAllSystems.DragOver -= new DragEventHandler(dataGridViewAllSystems_DragOver);
			btnBrowse.Enabled = false;
			txtBoxBrowse.Enabled = false;

			// While the import runs, btnCancel_Click asks to stop the import instead of closing
			// the form.
			btnCancel.Text = ResourceText.GetString("Stop");

			btnImport.Enabled = false;

			int countChecks = 0;

			listOfSystems = new List<ExtendedAppendSystem>();
			listOfSystemsNotForImport = new List<ExtendedAppendSystem>();

			int rowindex = 0;

			foreach(DataGridViewRow row in dataGridViewAllSystems.Rows) {

				// Rows already marked read-only are counted as not selected even when ticked.
				if((bool)row.Cells["import"].Value && row.ReadOnly != true) {

					countChecks++;

					

					//check: if cells tag != null => append = true

					int ID;

					try {
						// The SystemName Tag holds an int only when the user chose to append in
						// CellValueChanged. Unboxing a missing Tag throws, and that falls through
						// to a new system with ID -1.
						ID = ((int)row.Cells["SystemName"].Tag);
						append = true;
					} catch(Exception ex) {
						ID = -1;
						append = false;
					}



					//get systemname
					listOfSystems.Add(new ExtendedAppendSystem(row.Cells["SystemName"].Value.ToString(), append, ID, (string)row.Tag, rowindex));
					
				}else {
					// Unticked rows are tracked only so their extracted files are removed on
					// closing; the ID is always -1.
					listOfSystemsNotForImport.Add(new ExtendedAppendSystem(row.Cells["SystemName"].Value.ToString(), append, -1, (string)row.Tag, rowindex));
					
				}

				rowindex++;
			}



			// With nothing ticked the UI is put back exactly as it was before the click.
			if(countChecks == 0) {
				MessageBox.Show(ResourceText.GetString("SelectASystem"),
ResourceText.GetString("Torvavel.SolarAccess"), 
MessageBoxButtons.OK, 
MessageBoxIcon.Asterisk);

				btnImport.Enabled = true;
				btnBrowse.Enabled = true;
				txtBoxBrowse.Enabled = true;

				dataGridViewAllSystems.DragDrop += new DragEventHandler(dataGridViewAllSystems_DragDrop);
				dataGridViewAllSystems.DragOver += new DragEventHandler(dataGridViewAllSystems_DragOver);

				btnCancel.Text = ResourceText.GetString("Cancel");

				listOfSystemsNotForImport.Clear();

				return;
			} else {
				DialogResult dResult = MessageBox.Show(string.Format(ResourceText.GetString("LongTimeRunningImport")),
					string.Format(ResourceText.GetString("LongTimeRunningImportCaption")),
					MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question);

				// Both No and Cancel abort, restoring the controls and emptying both lists so
				// OnClosing does not act on them.
				if(dResult != DialogResult.Yes) {
					btnImport.Enabled = true;
					btnBrowse.Enabled = true;
					txtBoxBrowse.Enabled = true;

					dataGridViewAllSystems.DragDrop += new DragEventHandler(dataGridViewAllSystems_DragDrop);
					dataGridViewAllSystems.DragOver += new DragEventHandler(dataGridViewAllSystems_DragOver);

					btnCancel.Text = ResourceText.GetString("Cancel");

					listOfSystems.Clear();
					listOfSystemsNotForImport.Clear();

					return;
				}

				foreach(DataGridViewRow row in dataGridViewAllSystems.Rows) {
					// Locks every row so ticks cannot change while the import reads its list.
					row.ReadOnly = true;
				}


				imp.startSolarAccessImport(listOfSystems);

				// All three handlers may be called from a worker thread; each re-posts itself to
				// the UI thread before it touches controls.
				imp.ImportProgressEvent += new ImportExport.Classes.ImportSystem.ImportProgressHandler(import_Progress);
				imp.ImportOneSystemFinishedEvent += new ImportExport.Classes.ImportSystem.ImportOfOneSystemFinishedHandler(import_OneSystemFinished);
				imp.ImportFinishedEvent += new Torvavel.Solar.DatCom.ImportExport.Classes.ImportSystem.ImportFinishedHandler(import_Finished);

				lblImportSystem.Text = ResourceText.GetString("ImportPrepares");
			}
		}

		/// <summary>
		/// deletes the files from the import directory
		/// </summary>
		/// <param name="path"></param>
		private void DeleteFiles(string path) {
			// Only the top-level files of the folder are removed; a missing folder is skipped.
			DirectoryInfo dInfo = new DirectoryInfo(path);

			if(!Directory.Exists(path)) {
				return;
			}

			FileInfo[] fileInfos = dInfo.GetFiles("*.*");

			try {
				foreach(FileInfo fileInfo in fileInfos) {
					if(File.Exists(fileInfo.FullName)) {
						File.Delete(fileInfo.FullName);
					}
				}
			} catch(Exception ex) {
				throw ex;
			}
		}

		/// <summary>
		/// Runs after DeleteFiles because Directory.Delete without the recursive flag removes only
		/// an empty directory.
		/// </summary>
		private void DeletDirectory(string path) {
			if(Directory.Exists(path)) {
				Directory.Delete(path);
			}
		}

		/// <summary>
		/// ImportFinished
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void import_Finished(object sender, Torvavel.Solar.DatCom.ImportExport.Classes.ImportSolarAccessFinishedEventArgs e) {

			// BeginInvoke queues this same handler on the UI thread without blocking the thread
			// that raised the event.
			if(this.InvokeRequired) {
				this.BeginInvoke(new ImportSystem.ImportFinishedHandler(import_Finished), new object[] { sender, e });
				return;
			}

			btnImport.Enabled = true;
			txtBoxBrowse.Enabled = true;

			progressBarImport.Value = 0;
			lblImportSystem.Text = "";
			btnBrowse.Enabled = true;

			dataGridViewAllSystems.DragDrop += new DragEventHandler(dataGridViewAllSystems_DragDrop);
			dataGridViewAllSystems.DragOver += new DragEventHandler(dataGridViewAllSystems_DragOver);
			btnCancel.Text = ResourceText.GetString("Cancel");

			// A failure the user did not cause shows an error; a user-confirmed stop just closes
			// the form.
			if(e.success == false) {
				if(UserClickedCancel == false) {
					MessageBox.Show(ResourceText.GetString("ImportFailed"),
ResourceText.GetString("Torvavel.SolarAccess"),
MessageBoxButtons.OK,
MessageBoxIcon.Error);
				}else {
					this.Close();
				}
			} else {
				int counter = 0;
				NHibernateDaoFactory daoFactory;
				DBPVSystem pvSys;

				foreach(ExtendedAppendSystem tupel in listOfSystems) {
					// Only newly created systems are added to the main form's tree; appended data
					// goes into a system already listed there. counter still advances for each
					// entry so it stays aligned with e.systemIDs.
					if(tupel.Append == false) {
						daoFactory = new NHibernateDaoFactory();
						pvSys = daoFactory.GetPVSystemDao().GetById(e.systemIDs[counter], false);

						// Skips insertion when a system of the same name is already in the main
						// form.
						if(frmMain.myInstance.IsSystemAlreadyIn(pvSys.Name) == false) {
							frmMain.myInstance.InsertDBPVSystem(pvSys);
							frmMain.myInstance.SortSystemAlphabetically();
						}
					}

					counter++;
				}

				// After the loop counter equals listOfSystems.Count, so this is the ID of the last
				// selected system. The list cannot be empty because the import starts only when at
				// least one row is ticked.
				ShowArchive(e.systemIDs[counter-1]);
			}
			this.Close();
		}

		/// <summary>
		/// Closing Method which runs befor the form is closed
		/// delete all extracted files from bin
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			// Each system's extracted folder is removed whether or not it was imported.
			if(listOfSystems != null) {
				foreach(ExtendedAppendSystem sys in listOfSystems) {
					//delete files

					DeleteFiles(sys.PathToTheBinFiles);
					DeletDirectory(sys.PathToTheBinFiles);
				}
			}

			if(listOfSystemsNotForImport != null) {
				foreach(ExtendedAppendSystem notImportedSys in listOfSystemsNotForImport) {
					DeleteFiles(notImportedSys.PathToTheBinFiles);
					DeletDirectory(notImportedSys.PathToTheBinFiles);
				}
			}
			frmMain.myInstance.EnableAndStartTimerAutoDownload();
			if(imp != null) {
				imp.ImportProgressEvent -= new ImportExport.Classes.ImportSystem.ImportProgressHandler(import_Progress);
				imp.ImportOneSystemFinishedEvent -= new ImportExport.Classes.ImportSystem.ImportOfOneSystemFinishedHandler(import_OneSystemFinished);
				imp.ImportFinishedEvent -= new Torvavel.Solar.DatCom.ImportExport.Classes.ImportSystem.ImportFinishedHandler(import_Finished);
				// When the user already cancelled, the import is not cancelled a second time; an
				// import still running when the form closes any other way is cancelled here.
				if(!UserClickedCancel && imp.ImportIsRunning()) {
					imp.cancelImport();
				}
				imp = null;
			}
			base.OnClosing(e);

		}

		/// <summary>
		/// closes all open childforms of frmMain
		/// </summary>
		private static void CloseAllOpenForms() {
			// MdiChildren returns an array, so closing children while looping does not disturb the
			// loop.
			Form[] childforms = frmMain.myInstance.MdiChildren;

			foreach(Form childform in childforms) {
				childform.Close();
			}
		}

		private void ShowArchive(int sysID) {
			// PvSystem is cleared before the system is reloaded from the database and then set
			// again around ModifyDBPVSystem.
			frmMain.myInstance.PvSystem = null;

			int id = sysID;
			DBPVSystem pvSys = null;

			NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
			pvSys = daoFactory.GetPVSystemDao().GetById(id, false);

			frmMain.myInstance.PvSystem = pvSys;

			frmMain.myInstance.ModifyDBPVSystem(pvSys);
			frmMain.myInstance.PvSystem = pvSys;
			frmMain.myInstance.ReloadTree();
			frmMain.myInstance.OpenArchive();
			frmMain.myInstance.SwitchOverToSystem();

			List<DBChannelDescription> lstChannelDescrs = new List<DBChannelDescription>();
			// Collects the "sum" description of channel 0 from each inverter device that has one.
			// If any are found, a combined archive view opens; otherwise the system start page
			// opens.
			foreach(DBDevice device in pvSys.InverterDevices) {
				if(device.GetChannelDescription(0, "sum") != null) {
					lstChannelDescrs.Add(device.GetChannelDescription(0, "sum"));
				}
			}




			if(lstChannelDescrs.Count > 0) {
				CloseAllOpenForms();
				frmArchiveInverter frmArch = new frmArchiveInverter();
				// Alltogether with the full channel list makes the archive window show all
				// inverters together, starting at the first device.
				frmArch.Alltogether = true;	// mark as all_togehter
				frmArch.Channels = lstChannelDescrs;
				frmArch.CurChannelID = 0;
				frmArch.CurDevice = lstChannelDescrs[0].Device;
				frmArch.MdiParent = frmMain.myInstance;
				try {
					frmArch.Show();
				} catch(Exception ex) {
					// A failure while opening the archive is only logged, so the import result
					// remains in place.
					log.Error("Soemthing went wrong when opening arcive");
				}
			} else {
				CloseAllOpenForms();
				frmStartsitePVSystem frmSys = new frmStartsitePVSystem();
				frmSys.MdiParent = frmMain.myInstance;
				frmSys.PvSystem = pvSys;
				frmSys.Show();

			}
		}

		/// <summary>
		/// fires when import of one System(list has bin extracted) is finished
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void import_OneSystemFinished(object sender, Torvavel.Solar.DatCom.ImportExport.Classes.ImportSolarAccessOneSystemFinishedEvendtArgs e) {
			if(this.InvokeRequired) {
				this.BeginInvoke(new ImportSystem.ImportOfOneSystemFinishedHandler(import_OneSystemFinished), new object[] { sender, e });
				return;
			}

			//set row to readonly beacuse an other SolarAccessSystem should be imported
			dataGridViewAllSystems.Rows[e.rowIndex].Cells["Status"].Value = ResourceText.GetString("finished");
			// A finished row is locked and greyed, which also keeps it out of any later selection
			// in btnImport_Click.
			dataGridViewAllSystems.Rows[e.rowIndex].ReadOnly = true;
			DataGridViewCellStyle style = new DataGridViewCellStyle();
			style.BackColor = Color.LightGray;
			dataGridViewAllSystems.Rows[e.rowIndex].DefaultCellStyle = style;
		}


		/// <summary>
		/// get import progress
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void import_Progress(object sender, Torvavel.Solar.DatCom.ImportExport.Classes.ImportSolarAccessProgressEventArgs e) {
			if(this.InvokeRequired) {
				this.BeginInvoke(new ImportSystem.ImportProgressHandler(import_Progress), new object[] { sender, e });
				return;
			}

			// For example progress 37 of 120 shows 31 percent.
			lblPercantage.Text = this.CalculatePercentagOfProgress(e.maxProgress, e.progress);

			lblImportSystem.Text = string.Format(ResourceText.GetString("ImportSystem"), dataGridViewAllSystems.Rows[e.rowIndex].Cells["SystemName"].Value);

			// Maximum is set before Value because ProgressBar throws when Value lies outside
			// Minimum..Maximum.
			progressBarImport.Maximum = e.maxProgress;
			progressBarImport.Value = e.progress;

			dataGridViewAllSystems.Rows[e.rowIndex].Cells["Status"].Value = ResourceText.GetString("working");
		}

		/// <summary>
		/// Event when checkbox in row from DataGridView has changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridViewAllSystems_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
			string ID;

			// Only the "import" checkbox column triggers the datalogger lookup.
			if(e.ColumnIndex == 0) {
				string systemName = (string)dataGridViewAllSystems.Rows[e.RowIndex].Cells["SystemName"].Value;
				frmUnzipFiles Unzip = new frmUnzipFiles();

				// Row Tag "C:\tmp\Plant1" with name "Plant1" gives "C:\tmp\Plant1\Plant1.zip";
				// extract is false for this inner archive.
				Unzip.FileName = (string)dataGridViewAllSystems.Rows[e.RowIndex].Tag + @"\" + systemName + ".zip";
				Unzip.DirectoryName = (string)dataGridViewAllSystems.Rows[e.RowIndex].Tag;
				Unzip.password = "";
				Unzip.extract = false;

				Unzip.ShowDialog();

				//get ID
				try {
				// If the datalogger ID cannot be read, the handler stops and the row's status text
				// is not updated.
				ID = imp.GetDataloggerIdFromSystemBin((string)dataGridViewAllSystems.Rows[e.RowIndex].Tag);
				} catch(Exception ex) {
					return;
				}

				NHibernateDaoFactory daoFactory = new NHibernateDaoFactory();
				List<DBPVSystem> pvSystems = daoFactory.GetPVSystemDao().GetAll();
				List<DBPVSystem> pvSyssCanNotBeReadOnly = new List<DBPVSystem>();
				foreach(DBPVSystem pvSys in pvSystems) {
					if(ID.Equals(pvSys.DataloggerID)) {
						pvSyssCanNotBeReadOnly.Add(pvSys);
					}
				}
				// The append choice is offered only when the box was just ticked and some stored
				// system shares this datalogger ID.
				if(pvSyssCanNotBeReadOnly.Count != 0 && (bool)dataGridViewAllSystems.Rows[e.RowIndex].Cells["import"].Value == true) {
					frmChooseImportAction frmIgn = new frmChooseImportAction();
					frmIgn.ChoosableSystems = pvSyssCanNotBeReadOnly;

					if(frmIgn.ShowDialog(this) == DialogResult.OK) {
						append = frmIgn.Append;
						if(frmIgn.Append == true) {
							// This ID is what btnImport_Click later unboxes to mark the row as an
							// append.
							dataGridViewAllSystems.Rows[e.RowIndex].Cells["SystemName"].Tag = frmIgn.ChosenSystem.ID;
						}

					} else {
						//reset checkbox to false
						dataGridViewAllSystems.CellEndEdit += new DataGridViewCellEventHandler(dataGridViewAllSystems_CellEndEdit);
						// CellEndEdit is hooked just for this EndEdit, so closing the edit clears
						// the tick that the user declined.
						dataGridViewAllSystems.EndEdit();
						dataGridViewAllSystems.CellEndEdit -= new DataGridViewCellEventHandler(dataGridViewAllSystems_CellEndEdit);
					}
				}

				if((bool)dataGridViewAllSystems.Rows[e.RowIndex].Cells["import"].Value == true) {
					dataGridViewAllSystems.Rows[e.RowIndex].Cells["Status"].Value = ResourceText.GetString("ImportChosen");
				} else {
					dataGridViewAllSystems.Rows[e.RowIndex].Cells["Status"].Value = "";
				}

			}
		}

		/// <summary>
		/// Commits a checkbox click at once so CellValueChanged fires on the click rather than when
		/// the cell loses focus.
		/// </summary>
		private void dataGridViewAllSystems_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
			if(dataGridViewAllSystems.IsCurrentCellDirty) {
				dataGridViewAllSystems.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		/// <summary>
		/// Both handlers are unhooked while the value is reset so the uncheck does not run the
		/// lookup and dialog again.
		/// </summary>
		private void dataGridViewAllSystems_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
			//uncheck Checkbox
			dataGridViewAllSystems.CurrentCellDirtyStateChanged -= new EventHandler(dataGridViewAllSystems_CurrentCellDirtyStateChanged);
			dataGridViewAllSystems.CellValueChanged -= new DataGridViewCellEventHandler(dataGridViewAllSystems_CellValueChanged);

			dataGridViewAllSystems.Rows[e.RowIndex].Cells["import"].Value = false;

			dataGridViewAllSystems.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewAllSystems_CellValueChanged);
			dataGridViewAllSystems.CurrentCellDirtyStateChanged += new EventHandler(dataGridViewAllSystems_CurrentCellDirtyStateChanged);
		}

		private void btnCancel_Click(object sender, EventArgs e) {
			if(imp != null) {
				// While an import runs, closing needs confirmation; the form then closes from
				// import_Finished once the cancel is reported.
				if(imp.ImportIsRunning()) {

					DialogResult dResult = MessageBox.Show(
					string.Format(ResourceText.GetString("messageImportAbort")),
					string.Format(ResourceText.GetString("messageImportStop")),
					MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question);

					if(dResult == DialogResult.Yes) {
						btnCancel.Enabled = false;
						UserClickedCancel = true;
						imp.cancelImport();
					}
				} else {
					this.Close();
				}
			} else {
				this.Close();
			}
		}

		//fires when something is dropp into the grid
		private void dataGridViewAllSystems_DragDrop(object sender, DragEventArgs e) {
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				string[] filepaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);

				// Only a drop of exactly one file is accepted, and its extension must be ".zip" in
				// lowercase, since Equals is case-sensitive.
				if(filepaths.Length != 1) {	// allow only one zip file !!						
					return;
				}

				FileInfo zipFile = new FileInfo(filepaths[0]);
				if(zipFile.Extension.Equals(".zip")) {

					if(dataGridViewAllSystems.Rows.Count > 0) {
						dataGridViewAllSystems.Rows.Clear();
					}


					frmUnzipFiles zip = new frmUnzipFiles();
					zip.FileName = filepaths[0];
					zip.DirectoryName = zipFile.DirectoryName;
					zip.password = "ZIP_PASSWORD_PLACEHOLDER";
					zip.extract = true;
					zip.ShowDialog();

					// On failure the unzip form is disposed and the grid stays empty, because it
					// was cleared above.
					if(zip.success == false) {
						MessageBox.Show(string.Format(ResourceText.GetString("messageErrorInZipFile"), filepaths[0]),
ResourceText.GetString("Torvavel.SolarAccess"),
MessageBoxButtons.OK,
MessageBoxIcon.Error);
						zip.Close();
						zip.Dispose();
						return;
					}

					// Imp must be taken from the unzip form before it is disposed, and
					// FillDataGridView depends on it.
					Imp = zip.Imp;
					zip.Close();
					zip.Dispose();

					FillDataGridView();
				}
			}
		}

		/// <summary>
		/// Calculates Percentag of current progress
		/// </summary>
		/// <param name="maxProgress"></param>
		/// <param name="curProgress"></param>
		/// <returns>Percentage of current progress</returns>
		private string CalculatePercentagOfProgress(int maxProgress, int curProgress) {
			// The sum is done in double: (37 * 100) / 120 = 30.83, rounded to 31. Math.Round
			// rounds halves to even, so 12.5 gives 12. A zero maxProgress gives a non-finite
			// double rather than an exception.
			return string.Format(ResourceText.GetString("Percentage"), Math.Round((Convert.ToDouble((Convert.ToDouble(curProgress) * Convert.ToDouble(100)) / Convert.ToDouble(maxProgress)))));
		}

		/// <summary>
		/// event is fired when a dragable data is over a DataGridView
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridViewAllSystems_DragOver(object sender, DragEventArgs e) {
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				// Move is the default effect; bit 8 of KeyState is the Ctrl key, which switches
				// the effect to Copy when the source allows it.
				if((e.AllowedEffect & DragDropEffects.Move) != 0) { e.Effect = DragDropEffects.Move; }
				if((e.AllowedEffect & DragDropEffects.Copy) != 0 && ((e.KeyState & 8) != 0)) { e.Effect = DragDropEffects.Copy; }
			}
		}

		/// <summary>
		/// eventhandler for button browse
		/// opens openfiledialog and sets value to textbox if everything was ok
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnBrowse_Click(object sender, EventArgs e) {
			//set pathe to strandard path
			openFileDialogImportSolarAccess.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
																	@"\Torvavel Austria\Solar.access";
			// An empty FileName clears the designer default so the dialog opens with no preset
			// name.
			openFileDialogImportSolarAccess.FileName = "";
			openFileDialogImportSolarAccess.Filter = ResourceText.GetString("ZipFile");

			if(openFileDialogImportSolarAccess.ShowDialog() == DialogResult.OK) {
				if(dataGridViewAllSystems.Rows.Count > 0) {
					dataGridViewAllSystems.Rows.Clear();
				}

				FileInfo f = new FileInfo(openFileDialogImportSolarAccess.FileName);

				txtBoxBrowse.Text = openFileDialogImportSolarAccess.FileName;

				frmUnzipFiles zip = new frmUnzipFiles();
				zip.FileName = openFileDialogImportSolarAccess.FileName;
				zip.DirectoryName = f.DirectoryName;
				zip.password = "ZIP_PASSWORD_PLACEHOLDER";
				zip.extract = true;

				openFileDialogImportSolarAccess.Dispose();

				zip.ShowDialog();

				if(zip.success == false) {
					MessageBox.Show(string.Format(ResourceText.GetString("messageErrorInZipFile"), txtBoxBrowse.Text),
ResourceText.GetString("Torvavel.SolarAccess"),
MessageBoxButtons.OK,
MessageBoxIcon.Error);
					// The path box is cleared so a failed archive is not offered again by pressing
					// Enter.
					txtBoxBrowse.Text = "";
					zip.Close();
					zip.Dispose();
					return;
				}

				Imp = zip.Imp;

				zip.Close();
				zip.Dispose();

				FillDataGridView();
			}
		}

		/// <summary>
		/// keydown event for txtBoxBrowse
		/// check for enter and open file if necessary
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtBoxBrowse_KeyDown(object sender, KeyEventArgs e) {
			// Pressing Enter loads the typed path the same way as browsing does.
			if(e.KeyCode == Keys.Return) {
				if(string.IsNullOrEmpty(txtBoxBrowse.Text)) {
					return;
				}

				FileInfo file;

				try {
					// FileInfo throws on malformed paths; such input is ignored without a message.
					file = new FileInfo(txtBoxBrowse.Text);
				} catch(Exception ex) {
					return;
				}

				if(file.Exists) {
					// An existing file that is not a .zip is ignored silently; only a missing file
					// shows a message.
					if(file.Extension.Equals(".zip")) {
						if(dataGridViewAllSystems.Rows.Count > 0) {
							dataGridViewAllSystems.Rows.Clear();
						}

						frmUnzipFiles zip = new frmUnzipFiles();
						zip.FileName = txtBoxBrowse.Text;
						zip.DirectoryName = file.DirectoryName;
						zip.password = "ZIP_PASSWORD_PLACEHOLDER";
						zip.extract = true;
						zip.ShowDialog();

						if(zip.success == false) {
							MessageBox.Show(string.Format(ResourceText.GetString("messageErrorInZipFile"), txtBoxBrowse.Text),
ResourceText.GetString("Torvavel.SolarAccess"),
MessageBoxButtons.OK,
MessageBoxIcon.Error);
							txtBoxBrowse.Text = "";
							zip.Close();
							zip.Dispose();
							return;
						}

						Imp = zip.Imp;

						zip.Close();
						zip.Dispose();

						FillDataGridView();

					}
				} else {
					MessageBox.Show(string.Format(ResourceText.GetString("FileNotFound"), txtBoxBrowse.Text),
ResourceText.GetString("Torvavel.SolarAccess"),
MessageBoxButtons.OK,
MessageBoxIcon.Error);
				}


			}
		}

		/// <summary>
		/// Handling DataError stops the grid from showing its own error dialog; the error is logged
		/// instead.
		/// </summary>
		private void dataGridViewAllSystems_DataError(object sender, DataGridViewDataErrorEventArgs e) {
			log.Error(string.Format("Error beim dataGridViewAllsystems (class frmImportSolarAccessDatas):{0}", e.Exception));
		}
	}
}
