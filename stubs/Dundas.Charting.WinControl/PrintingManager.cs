// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Prints a chart on one page through a PrintDocument, scaled to fit the page margins with
    /// its proportions kept.
    /// </summary>
    public class PrintingManager
    {
        private readonly Chart m_Chart;

        internal PrintingManager(Chart chart)
        {
            m_Chart = chart;
        }

        /// <summary>
        /// Prints the chart; with showPrintDialog the user picks the printer first and may cancel.
        /// Without a printer it shows a message instead.
        /// </summary>
        public void Print(bool showPrintDialog)
        {
            using (PrintDocument document = new PrintDocument())
            {
                document.DocumentName = m_Chart.Name;
                document.PrintPage += PrintPage;
                if (showPrintDialog)
                {
                    using (PrintDialog dialog = new PrintDialog())
                    {
                        dialog.Document = document;
                        dialog.UseEXDialog = true;
                        if (dialog.ShowDialog(m_Chart.FindForm()) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                try
                {
                    document.Print();
                }
                catch (InvalidPrinterException e)
                {
                    // No printer is installed: answered with a message, as the Windows print
                    // dialog does, and the program goes on.
                    MessageBox.Show(m_Chart.FindForm(), e.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Size size = m_Chart.ClientSize;
            if (size.Width <= 0 || size.Height <= 0)
            {
                size = new Size(800, 500);
            }
            Rectangle page = e.MarginBounds;
            float scale = System.Math.Min(page.Width / (float)size.Width, page.Height / (float)size.Height);
            Graphics g = e.Graphics;
            g.TranslateTransform(page.Left, page.Top);
            g.ScaleTransform(scale, scale);
            // Drawn without storing positions, so mouse hit tests on the screen stay right.
            new ChartRenderer(m_Chart, g, new Rectangle(Point.Empty, size), false).Draw();
            e.HasMorePages = false;
        }
    }
}
