/*
 * Lets the user pick inverters by moving entries between two multi-select list boxes. The caller
 * assigns AllInverters and SelectedInverters before showing the form. On Load, each LnNodeInfo is
 * wrapped in an Entry whose text comes from Describe, which looks up the device name through
 * DeviceFactory. The four arrow buttons call Move to shift the selected entries, or all of them,
 * from one list to the other. ListBoxTag reads the right-hand list back as LnNodeInfo objects once
 * the dialog has closed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// Chooses the inverters a setting or command of frmToolsInverter1 goes to. AllInverters
    /// (LnNodeInfo) are offered on the left, SelectedInverters (LnNodeInfo, the current inverter)
    /// start on the right; the buttons move them across. After OK, ListBoxTag holds the chosen
    /// inverters (LnNodeInfo), the receivers the caller sends to.
    /// </summary>
    public class frmInverterChoice : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ListBox lstAll;
        private readonly ListBox lstSelected;
        private readonly Button btnOK;
        /// <summary>
        /// Both lists are read only in frmInverterChoice_Load, so they must be assigned before the
        /// form is shown; later changes never reach the list boxes.
        /// </summary>
        private ArrayList allInverters = new ArrayList();
        private ArrayList selectedInverters = new ArrayList();

        /// <summary>
        /// A list entry: the inverter and its text.
        /// </summary>
        private class Entry
        {
            public readonly LnNodeInfo Info;
            private readonly string text;

            public Entry(LnNodeInfo info, string text)
            {
                Info = info;
                this.text = text;
            }

            /// <summary>
            /// The ListBox shows each item through ToString, so this is the label built by
            /// Describe, while Info keeps the node for ListBoxTag.
            /// </summary>
            public override string ToString()
            {
                return text;
            }
        }

        public frmInverterChoice()
        {
            ResourceText.InitializeResources();
            this.Text = ResourceText.GetString("ChooseInverters");
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(460, 300);

            // MultiExtended lets several entries be picked at once for Move; Sorted is off so the
            // boxes keep the order in which entries were added or moved, which is the order
            // ListBoxTag returns.
            lstAll = new ListBox { Location = new Point(12, 12), Size = new Size(190, 240), SelectionMode = SelectionMode.MultiExtended, Sorted = false };
            lstSelected = new ListBox { Location = new Point(258, 12), Size = new Size(190, 240), SelectionMode = SelectionMode.MultiExtended, Sorted = false };
            Button btnAdd = new Button { Location = new Point(210, 70), Size = new Size(40, 24), Text = ">" };
            Button btnAddAll = new Button { Location = new Point(210, 100), Size = new Size(40, 24), Text = ">>" };
            Button btnRemove = new Button { Location = new Point(210, 140), Size = new Size(40, 24), Text = "<" };
            Button btnRemoveAll = new Button { Location = new Point(210, 170), Size = new Size(40, 24), Text = "<<" };
            btnOK = new Button { Location = new Point(286, 264), Size = new Size(78, 24), Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Location = new Point(370, 264), Size = new Size(78, 24), Text = ResourceText.GetString("Cancel"), DialogResult = DialogResult.Cancel };

            // The single arrows move only the selected entries; the double arrows move every entry
            // in the source list.
            btnAdd.Click += delegate { Move(lstAll, lstSelected, false); };
            btnAddAll.Click += delegate { Move(lstAll, lstSelected, true); };
            btnRemove.Click += delegate { Move(lstSelected, lstAll, false); };
            btnRemoveAll.Click += delegate { Move(lstSelected, lstAll, true); };
            this.Controls.AddRange(new Control[] { lstAll, lstSelected, btnAdd, btnAddAll, btnRemove, btnRemoveAll, btnOK, btnCancel });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Load += new EventHandler(frmInverterChoice_Load);
        }

        /// <summary>
        /// The inverters that may be added (LnNodeInfo).
        /// </summary>
        public ArrayList AllInverters
        {
            get { return allInverters; }
            // A null assignment becomes an empty list, so the loops in Load never meet null.
            set { allInverters = value ?? new ArrayList(); }
        }

        /// <summary>
        /// The inverters chosen from the start (LnNodeInfo).
        /// </summary>
        public ArrayList SelectedInverters
        {
            get { return selectedInverters; }
            set { selectedInverters = value ?? new ArrayList(); }
        }

        /// <summary>
        /// The chosen inverters (LnNodeInfo), in list order.
        /// </summary>
        public ArrayList ListBoxTag
        {
            get
            {
                ArrayList receivers = new ArrayList();
                // Each read builds a new ArrayList, so changing the returned list does not change
                // the dialog.
                foreach (Entry entry in lstSelected.Items)
                {
                    receivers.Add(entry.Info);
                }
                return receivers;
            }
        }

        private void frmInverterChoice_Load(object sender, EventArgs e)
        {
            // If the device resource cannot be loaded, df stays null and the inverters are still
            // listed, only without device names.
            DeviceFactory df = null;
            try
            {
                ResourceXML.InitializeResources();
                df = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
            }
            catch (Exception ex)
            {
                log.Error("File Devices.xml could not be found. " + ex.Message, ex);
            }
            foreach (LnNodeInfo info in allInverters)
            {
                lstAll.Items.Add(new Entry(info, Describe(df, info)));
            }
            foreach (LnNodeInfo info in selectedInverters)
            {
                lstSelected.Items.Add(new Entry(info, Describe(df, info)));
            }
            UpdateOK();
        }

        /// <summary>
        /// The text the inverter has in frmToolsInverter1's list.
        /// </summary>
        private static string Describe(DeviceFactory df, LnNodeInfo info)
        {
            string name = "";
            // A failed lookup leaves the name empty instead of stopping the whole list from
            // filling.
            try
            {
                if (df != null)
                    name = df.getDevice(info.NodeType, info.DeviceType).Name;
            }
            catch (Exception)
            {
                name = "";
            }
            // The resource format gets NodeType minus 96 and the name; for example, NodeType 98
            // with an empty name fills in 2 and "".
            return string.Format(ResourceText.GetString("Inverter"), info.NodeType - 96, name);
        }

        private void Move(ListBox from, ListBox to, bool all)
        {
            ArrayList moving = new ArrayList();
            // The entries are copied first because removing them from the source list while
            // enumerating its Items or SelectedItems would break the enumeration.
            foreach (object item in all ? (IEnumerable)from.Items : from.SelectedItems)
            {
                moving.Add(item);
            }
            foreach (object item in moving)
            {
                from.Items.Remove(item);
                // Moved entries go to the end of the target list, behind the ones already there.
                to.Items.Add(item);
            }
            UpdateOK();
        }

        private void UpdateOK()
        {
            // OK can be pressed only while at least one inverter is chosen, so an OK result never
            // comes with an empty receiver list.
            btnOK.Enabled = lstSelected.Items.Count > 0;
        }
    }
}
