using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using log4net;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    /// <summary>
    /// The small chart frmArchiveInverter shows beside the pointer while it rests on a day of a
    /// month chart: that day's detail curves (ChartStuff.TurnChannelsToDetail), drawn by ChartStuff
    /// as the archive draws its own. The archive form positions, reuses and disposes it.
    /// </summary>
    public class frmFlyOverChart : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Chart chartFlyOver;
        private double multiplicator = 1;
        private int curChannelID;

        public frmFlyOverChart()
        {
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Size = new Size(360, 240);

            chartFlyOver = new Chart();
            chartFlyOver.Dock = DockStyle.Fill;
            chartFlyOver.Palette = ChartColorPalette.Custom;
            chartFlyOver.PaletteCustomColors = ChartColors.GetPaletteCustomColors();
            ChartArea area = chartFlyOver.ChartAreas.Add("Default");
            area.AxisX.MajorGrid.LineColor = Color.Gainsboro;
            area.AxisY.MajorGrid.LineColor = Color.Gainsboro;
            chartFlyOver.Legends.Add("Default");
            chartFlyOver.Titles.Add("");
            this.Controls.Add(chartFlyOver);
        }

        /// <summary>
        /// The plant's multiplicator, shown in the caption when it is not 1.
        /// </summary>
        public double Multiplicator
        {
            get { return multiplicator; }
            set { multiplicator = value; }
        }

        /// <summary>
        /// The channel the archive shows (5 for the energy views).
        /// </summary>
        public int CurChannelID
        {
            get { return curChannelID; }
            set { curChannelID = value; }
        }

        /// <summary>
        /// Draws the given curves and shows the window at location (screen coordinates).
        /// </summary>
        public void CreateFlyOverChart(List<DrawChannelObject> drawObjects, Point location, bool autoScale, bool kwp, bool points)
        {
            try
            {
                ChartStuff cStuff = new ChartStuff(chartFlyOver);
                cStuff.AddDrawChannelObject(drawObjects);
                cStuff.DrawChart(autoScale, kwp, points, false);
                this.Text = multiplicator != 1 ? "x " + multiplicator : "";
            }
            catch (Exception ex)
            {
                log.Error("Fly-over chart of channel " + curChannelID + " could not be drawn. " + ex.Message, ex);
            }
            this.Location = location;
            if (!this.Visible)
            {
                this.Show(this.Owner);
            }
        }
    }
}
