/*
 * Shows version details of a device on a maximized, borderless-controls form. The caller must set
 * DevVersion before the form loads, because Load reads it without a null check, and MyNode before
 * the reset button is clicked. The reset button is toggled by holding Ctrl and Shift and then
 * right-clicking the form.
 */
using System;
using System.Windows.Forms;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using log4net;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
  public partial class frmSystemInformation : System.Windows.Forms.Form
  {
    /// <summary>
    /// Set by KeyDown while Ctrl and Shift are both held, and cleared by any KeyUp and after each
    /// right-click toggle.
    /// </summary>
    private bool shiftControl;

    private ISolarAccessPlugin _MyNode;
    public ISolarAccessPlugin MyNode
    {
      get { return _MyNode; }
      set { _MyNode = value; }
    }
    private ReturnValue<DeviceVersion> _DevVersion;
    public ReturnValue<DeviceVersion> DevVersion
    {
      get { return _DevVersion; }
      set { _DevVersion = value; }
    }

    public frmSystemInformation()
        {
            InitializeComponent();
        }

    private void frmSystemInformation_Load(object sender, System.EventArgs e)
    {
      // Labels keep their resource text unless the read returned OK.
      if (this.DevVersion.ReturnCode == ReturnCode.OK)
      {
        // Unrecognized module types are skipped, and a later module of the same type overwrites an
        // earlier one's text.
        foreach (DeviceModul devModul in this.DevVersion.Value.Modules)
        {
          // Platinenversion
          if (devModul.Type == (byte)1)
          {
            // Adding 65 maps AssemblyVersion 0 to 'A' and 1 to 'B', so Version 2, SubVersion 3 and
            // AssemblyVersion 1 show as "2.3B".
            this.lblPlatineVersionVal.Text = string.Format("{0}.{1}{2}",
                                    devModul.Version.ToString(),
                                    devModul.SubVersion.ToString(),
                                    Convert.ToChar(devModul.AssemblyVersion + 65));
          }
          // SWV
          else if (devModul.Type == (byte)2)
          {
            // The same three fields as plain numbers, for example "2.3.1".
            this.lblSoftwareVersionVal.Text = string.Format("{0}.{1}.{2}",
                                    devModul.Version.ToString(),
                                    devModul.SubVersion.ToString(),
                                    devModul.AssemblyVersion.ToString());
          }
          // LocalNetV3-ID
          else if (devModul.Type == (byte)3)
          {
            HandleComponents HandleComp = new HandleComponents();
            this.lblDaloIdVal.Text = string.Format("{0}.{1}",
                                    devModul.Version.ToString(),
                                    HandleComp.CalculateID(devModul.AssemblyVersion,devModul.SubVersion).ToString());
          }
        }
      }
    }

    private void frmSystemInformation_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Right &&
          this.shiftControl == true)
      {
        // Clearing the flag means another Ctrl+Shift KeyDown is needed before the next toggle.
        this.shiftControl = false;
        this.btnDaloReset.Visible = !this.btnDaloReset.Visible;
      }
    }

    private void frmSystemInformation_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.Control && e.Shift)
      {
        this.shiftControl = true;
      }
    }
 
    private void btnDaloReset_Click(object sender, System.EventArgs e)
    {
      this.btnDaloReset.Enabled = false;
      MyNode.DaLoReset();
      this.btnDaloReset.Enabled = true;
    }

    private void frmSystemInformation_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Releasing any key clears the flag, even if Ctrl and Shift are still held.
      this.shiftControl = false;
    }
 


  }
}
