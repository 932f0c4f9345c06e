namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public partial class frmPublicDisplayOverview : System.Windows.Forms.Form
    {
        /// <summary>
        /// This form shows only designer-set labels and an image.
        /// </summary>
        public frmPublicDisplayOverview()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }
    }
}
