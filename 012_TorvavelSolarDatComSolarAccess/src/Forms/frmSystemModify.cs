/*
 * Lists every PV system, ordered by name, in a grid with ID, name, datalogger ID and an edit-icon
 * column. Clicking the icon in a row closes this form and opens frmSystemInstall for that row's
 * system ID as a child of the main MDI window.
 */
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmSystemModify : Form
    {

        public frmSystemModify()
        {
            InitializeComponent();
        }

        private void frmSystemModify_Load(object sender, EventArgs e)
        {
            ResourceText.InitializeResources();

            // The wait cursor covers only the database query. The finally block restores it even
            // if the query throws, and in that case Load ends without filling the grid.
            Cursor.Current = Cursors.WaitCursor;

            System.Collections.Generic.IList<DBPVSystem> listPVSystems;
            NHibernateDaoFactory factory;

            try
            {
                factory = new NHibernateDaoFactory();
                listPVSystems = factory.GetPVSystemDao().GetOrderedBy("Name", OrderBy.Ascending);

            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            int i = 0;

            DataGridViewCellStyle style = new DataGridViewCellStyle();
            
            style.BackColor = Color.White;

            // Allows 20 pixels per system plus one row for the header: 5 systems give a height of
            // 120 pixels.
            Size dgSize = new Size(470, ((listPVSystems.Count + 1) * 20));
            dataGridViewAllSystems.Size = dgSize;

            foreach (DBPVSystem sys in listPVSystems)
            {
                // The index placed in the first cell is overwritten by the system ID on the next
                // line. i always matches the new row's index because the grid starts empty and
                // users can't add rows.
                dataGridViewAllSystems.Rows.Add(new object[] { i.ToString() });
                dataGridViewAllSystems.Rows[i].Cells["ID"].Value = sys.ID;
                dataGridViewAllSystems.Rows[i].Cells["SystemName"].Value = sys.Name;
                dataGridViewAllSystems.Rows[i].Cells["DaLoId"].Value = sys.DataloggerID;

                dataGridViewAllSystems.Rows[i].Cells["Modify"].ToolTipText = ResourceText.GetString("Modify");

                // Even rows get white, and odd rows keep the row template's blue-grey colour.
                if ((i % 2) == 0)
                {
                    dataGridViewAllSystems.Rows[i].DefaultCellStyle = style;
                }

                i++;
            }
        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        { 
            // Column 3 is the Modify image column, and RowIndex -1 is the header row.
            if (e.ColumnIndex == 3 && e.RowIndex >= 0)
            {
                DataGridViewCell cellID = dataGridViewAllSystems.Rows[e.RowIndex].Cells["ID"];

                this.Close();

                frmSystemInstall f0 = new frmSystemInstall();
                f0.MdiParent = frmMain.myInstance;
                // The cast succeeds only if sys.ID was stored in the cell as an int.
                f0.SysID = (int)cellID.Value;
                f0.Show();

            }
        }

        private void dataGridViewAllSystems_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 3)
            {
                // Every Modify cell shows the Edit image, because Load never gives that column a
                // value.
                e.Value = Properties.Resources.Edit;
            }
        }

        private void dataGridViewAllSystems_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 3)
            {
                // The hand cursor appears only over the Modify column, and leaving that column
                // restores the default cursor.
                dataGridViewAllSystems.Cursor = Cursors.Hand;
            }
        }

        private void dataGridViewAllSystems_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 3)
            {
                dataGridViewAllSystems.Cursor = Cursors.Default;
            }
        }
    }
}
