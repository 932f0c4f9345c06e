// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; this draws a Chart with GDI+.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Draws one picture of a chart into a rectangle of a Graphics: titles at the top, legends
    /// in a column at the right, chart areas stacked top to bottom in the rest. In each area the
    /// strip lines, grid, series, axes and point labels are drawn in that order. With store set
    /// (screen drawing) the positions of areas, points and strips are kept in the chart for hit
    /// tests.
    /// </summary>
    internal sealed class ChartRenderer
    {
        private const float Pad = 4f;

        private readonly Chart m_Chart;
        private readonly Graphics m_G;
        private readonly Rectangle m_Bounds;
        private readonly bool m_Store;
        private readonly Font m_Font;
        private readonly float m_FontHeight;

        /// <summary>
        /// Everything worked out for one area before it is drawn.
        /// </summary>
        private sealed class AreaPlot
        {
            public ChartArea Area;
            public RectangleF Rect;
            public RectangleF Plot;
            public List<Series> Series = new List<Series>();
            public bool Indexed;
            public bool XIsDate;
            public DateTimeIntervalType XUnit;
            public double XMin, XMax, X2Min, X2Max;
            public Scale Y = new Scale();
            public Scale Y2 = new Scale();
            public bool Y2Shown;
            public List<KeyValuePair<double, string>> XLabels = new List<KeyValuePair<double, string>>();
        }

        /// <summary>
        /// Range, step and labels of a value axis.
        /// </summary>
        private sealed class Scale
        {
            public double Min, Max, Interval;
            public List<KeyValuePair<double, string>> Labels = new List<KeyValuePair<double, string>>();
        }

        /// <summary>
        /// One row of a legend, as cells.
        /// </summary>
        private sealed class LegendRow
        {
            public List<LegendCell> Cells = new List<LegendCell>();
            public Color Color;
        }

        public ChartRenderer(Chart chart, Graphics g, Rectangle bounds, bool store)
        {
            m_Chart = chart;
            m_G = g;
            m_Bounds = bounds;
            m_Store = store;
            m_Font = chart.Font;
            m_FontHeight = m_Font.GetHeight(g);
        }

        public void Draw()
        {
            m_G.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush back = new SolidBrush(m_Chart.BackColor))
            {
                m_G.FillRectangle(back, m_Bounds);
            }
            if (m_Store)
            {
                m_Chart.ClearRegions();
            }
            if (m_Bounds.Width < 20 || m_Bounds.Height < 20)
            {
                return;
            }
            RectangleF rest = RectangleF.Inflate(m_Bounds, -Pad, -Pad);

            // Titles above the areas.
            foreach (Title title in m_Chart.Titles)
            {
                if (title.Text.Length == 0 || InsideArea(title) != null)
                {
                    continue;
                }
                SizeF size = m_G.MeasureString(title.Text, title.Font, (int)rest.Width);
                RectangleF r = new RectangleF(rest.Left, rest.Top, rest.Width, size.Height);
                DrawText(title.Text, title.Font, Color.Black, r, title.Alignment);
                rest.Y += size.Height + Pad;
                rest.Height -= size.Height + Pad;
            }

            // Legends in a column at the right.
            List<Legend> legends = new List<Legend>();
            List<List<LegendRow>> legendRows = new List<List<LegendRow>>();
            List<SizeF> legendSizes = new List<SizeF>();
            float legendWidth = 0;
            foreach (Legend legend in m_Chart.Legends)
            {
                List<LegendRow> rows = LegendRows(legend);
                if (rows.Count == 0)
                {
                    continue;
                }
                SizeF size = MeasureLegend(legend, rows);
                legends.Add(legend);
                legendRows.Add(rows);
                legendSizes.Add(size);
                legendWidth = Math.Max(legendWidth, size.Width);
            }
            legendWidth = Math.Min(legendWidth, rest.Width * 0.4f);
            RectangleF legendColumn = RectangleF.Empty;
            if (legends.Count > 0)
            {
                legendColumn = new RectangleF(rest.Right - legendWidth, rest.Top, legendWidth, rest.Height);
                rest.Width -= legendWidth + Pad;
            }

            // Areas, top to bottom.
            List<AreaPlot> plots = new List<AreaPlot>();
            int count = m_Chart.ChartAreas.Count;
            for (int i = 0; i < count; i++)
            {
                float h = rest.Height / count;
                AreaPlot plot = new AreaPlot();
                plot.Area = m_Chart.ChartAreas[i];
                plot.Rect = new RectangleF(rest.Left, rest.Top + i * h, rest.Width, h);
                Prepare(plot, i == 0);
                plots.Add(plot);
            }
            Align(plots);
            foreach (AreaPlot plot in plots)
            {
                m_Chart.RaisePrePaint(plot.Area);
                DrawArea(plot);
            }

            float nextY = legendColumn.Top;
            for (int i = 0; i < legends.Count; i++)
            {
                float top = nextY;
                foreach (AreaPlot plot in plots)
                {
                    if (plot.Area.Name == legends[i].DockToChartArea)
                    {
                        top = Math.Max(nextY, plot.Rect.Top);
                    }
                }
                RectangleF r = new RectangleF(legendColumn.Left, top, legendColumn.Width, legendSizes[i].Height);
                DrawLegend(legends[i], legendRows[i], r);
                nextY = r.Bottom + Pad;
            }

            if (!m_Chart.BorderLineColor.IsEmpty)
            {
                using (Pen pen = new Pen(m_Chart.BorderLineColor))
                {
                    m_G.DrawRectangle(pen, m_Bounds.Left, m_Bounds.Top, m_Bounds.Width - 1, m_Bounds.Height - 1);
                }
            }
        }

        private ChartArea InsideArea(Title title)
        {
            if (!title.DockInsideChartArea)
            {
                return null;
            }
            int index = m_Chart.ChartAreas.GetIndex(title.DockToChartArea);
            return index < 0 ? null : m_Chart.ChartAreas[index];
        }

        #region Area layout

        /// <summary>
        /// Works out the series, ranges, labels and plot rectangle of an area.
        /// </summary>
        private void Prepare(AreaPlot p, bool first)
        {
            ChartArea area = p.Area;
            foreach (Series s in m_Chart.Series)
            {
                bool here = s.ChartArea == area.Name
                    || (first && (s.ChartArea.Length == 0 || m_Chart.ChartAreas.GetIndex(s.ChartArea) < 0));
                if (here)
                {
                    p.Series.Add(s);
                    p.Indexed |= s.IsIndexed;
                    p.Y2Shown |= s.YAxisType == AxisType.Secondary;
                }
            }
            if (area.AxisY2.Enabled == AxisEnabled.True)
            {
                p.Y2Shown = true;
            }
            else if (area.AxisY2.Enabled == AxisEnabled.False)
            {
                p.Y2Shown = false;
            }

            // X range.
            p.XIsDate = !p.Indexed && (DateSteps.IsDateUnit(area.AxisX.IntervalType) || LooksLikeDateFormat(area.AxisX.LabelStyle.Format));
            XRange(p, area.AxisX, AxisType.Primary, out p.XMin, out p.XMax);
            XRange(p, area.AxisX2, AxisType.Secondary, out p.X2Min, out p.X2Max);

            // Y ranges.
            MakeScale(p, area.AxisY, AxisType.Primary, p.Y);
            MakeScale(p, area.AxisY2, AxisType.Secondary, p.Y2);

            // Plot rectangle: room for the labels, the custom label rows and the titles.
            float left = YLabelWidth(p.Y, area.AxisY) + Pad * 2;
            if (area.AxisY.Title.Length > 0)
            {
                left += area.AxisY.TitleFont.GetHeight(m_G) + Pad;
            }
            float right = Pad * 3;
            if (p.Y2Shown)
            {
                right = YLabelWidth(p.Y2, area.AxisY2) + Pad * 2;
                if (area.AxisY2.Title.Length > 0)
                {
                    right += area.AxisY2.TitleFont.GetHeight(m_G) + Pad;
                }
            }
            float bottom = (m_FontHeight + 2) * (1 + MaxRow(area.AxisX)) + Pad * 2;
            float top = Pad * 2;
            p.Plot = new RectangleF(p.Rect.Left + left, p.Rect.Top + top,
                Math.Max(10, p.Rect.Width - left - right), Math.Max(10, p.Rect.Height - top - bottom));
        }

        /// <summary>
        /// Areas aligned with another area get the plot edges common to both.
        /// </summary>
        private static void Align(List<AreaPlot> plots)
        {
            foreach (AreaPlot p in plots)
            {
                AreaPlot target = plots.Find(delegate(AreaPlot o) { return o != p && o.Area.Name == p.Area.AlignWithChartArea; });
                if (target == null)
                {
                    continue;
                }
                float left = Math.Max(p.Plot.Left, target.Plot.Left);
                float right = Math.Min(p.Plot.Right, target.Plot.Right);
                if (right - left > 10)
                {
                    p.Plot = RectangleF.FromLTRB(left, p.Plot.Top, right, p.Plot.Bottom);
                    target.Plot = RectangleF.FromLTRB(left, target.Plot.Top, right, target.Plot.Bottom);
                }
            }
        }

        private static bool LooksLikeDateFormat(string format)
        {
            if (string.IsNullOrEmpty(format))
            {
                return false;
            }
            foreach (char c in format)
            {
                if ("dMyHhms".IndexOf(c) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private void XRange(AreaPlot p, Axis axis, AxisType type, out double min, out double max)
        {
            double[] zoom = axis.View.Range;
            if (zoom != null)
            {
                min = zoom[0];
                max = zoom[1];
                return;
            }
            double dataMin = double.MaxValue, dataMax = double.MinValue, spacing = double.MaxValue;
            bool columns = false;
            foreach (Series s in p.Series)
            {
                if (s.XAxisType != type && type == AxisType.Secondary)
                {
                    continue;
                }
                columns |= s.IsColumn;
                double last = double.NaN;
                for (int i = 0; i < s.Points.Count; i++)
                {
                    double x = p.Indexed ? i + 1 : s.XOf(i);
                    dataMin = Math.Min(dataMin, x);
                    dataMax = Math.Max(dataMax, x);
                    if (!double.IsNaN(last) && x != last)
                    {
                        spacing = Math.Min(spacing, Math.Abs(x - last));
                    }
                    last = x;
                }
            }
            if (dataMin > dataMax)
            {
                dataMin = 0;
                dataMax = 1;
            }
            if (spacing == double.MaxValue)
            {
                spacing = 1;
            }
            if (axis.Margin && columns)
            {
                dataMin -= spacing / 2;
                dataMax += spacing / 2;
            }
            min = double.IsNaN(axis.Minimum) ? dataMin : axis.Minimum;
            max = double.IsNaN(axis.Maximum) ? dataMax : axis.Maximum;
            if (type == AxisType.Secondary)
            {
                // The secondary X axis follows the primary one unless it has its own range.
                if (double.IsNaN(axis.Minimum))
                {
                    min = p.XMin;
                }
                if (double.IsNaN(axis.Maximum))
                {
                    max = p.XMax;
                }
            }
            if (max <= min)
            {
                min -= 0.5;
                max = min + 1;
            }
        }

        private void MakeScale(AreaPlot p, Axis axis, AxisType type, Scale scale)
        {
            double dataMin = double.MaxValue, dataMax = double.MinValue;
            Dictionary<double, double> stackUp = new Dictionary<double, double>();
            Dictionary<double, double> stackDown = new Dictionary<double, double>();
            foreach (Series s in p.Series)
            {
                if (s.YAxisType != type)
                {
                    continue;
                }
                for (int i = 0; i < s.Points.Count; i++)
                {
                    DataPoint point = s.Points[i];
                    if (point.IsEmpty)
                    {
                        continue;
                    }
                    double y = point.YValue;
                    if (s.Type == SeriesChartType.StackedColumn)
                    {
                        double x = p.Indexed ? i + 1 : s.XOf(i);
                        Dictionary<double, double> stack = y >= 0 ? stackUp : stackDown;
                        double sum;
                        stack.TryGetValue(x, out sum);
                        stack[x] = sum + y;
                        y = sum + y;
                    }
                    dataMin = Math.Min(dataMin, y);
                    dataMax = Math.Max(dataMax, y);
                }
            }
            if (dataMin > dataMax)
            {
                dataMin = 0;
                dataMax = 1;
            }
            if (axis.StartFromZero)
            {
                dataMin = Math.Min(dataMin, 0);
                dataMax = Math.Max(dataMax, 0);
            }
            bool autoMin = double.IsNaN(axis.Minimum);
            bool autoMax = double.IsNaN(axis.Maximum);
            double min = autoMin ? dataMin : axis.Minimum;
            double max = autoMax ? dataMax : axis.Maximum;
            if (max <= min)
            {
                max = min + (autoMax ? 1 : 0);
                if (max <= min)
                {
                    min = max - 1;
                }
            }
            double interval = axis.Interval;
            if (double.IsNaN(interval) || interval <= 0 || (max - min) / interval > 100)
            {
                interval = NiceStep((max - min) / 5);
            }
            if (autoMin)
            {
                min = Math.Floor(min / interval + 1e-9) * interval;
            }
            if (autoMax)
            {
                max = Math.Ceiling(max / interval - 1e-9) * interval;
                if (max <= min)
                {
                    max = min + interval;
                }
            }
            scale.Min = min;
            scale.Max = max;
            scale.Interval = interval;
            string format = axis.LabelStyle.Format;
            double first = Math.Ceiling(min / interval - 1e-9) * interval;
            for (int n = 0; n <= 200; n++)
            {
                double v = first + n * interval;
                if (v > max + interval * 1e-6)
                {
                    break;
                }
                v = Math.Round(v, 10);
                scale.Labels.Add(new KeyValuePair<double, string>(v, FormatNumber(v, format)));
            }
        }

        /// <summary>
        /// A step of 1, 2 or 5 times a power of ten near the rough step.
        /// </summary>
        private static double NiceStep(double rough)
        {
            if (rough <= 0 || double.IsNaN(rough) || double.IsInfinity(rough))
            {
                return 1;
            }
            double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double f = rough / power;
            double nice = f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10;
            return nice * power;
        }

        private static string FormatNumber(double value, string format)
        {
            try
            {
                return string.IsNullOrEmpty(format) ? value.ToString(CultureInfo.CurrentCulture) : value.ToString(format, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return value.ToString(CultureInfo.CurrentCulture);
            }
        }

        private static string FormatDate(DateTime value, string format)
        {
            try
            {
                return value.ToString(format, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return value.ToString(CultureInfo.CurrentCulture);
            }
        }

        private float YLabelWidth(Scale scale, Axis axis)
        {
            float width = 0;
            if (!HasRowZeroLabels(axis))
            {
                foreach (KeyValuePair<double, string> label in scale.Labels)
                {
                    width = Math.Max(width, m_G.MeasureString(label.Value, m_Font).Width);
                }
            }
            else
            {
                foreach (CustomLabel label in axis.CustomLabels)
                {
                    if (label.RowIndex == 0)
                    {
                        width = Math.Max(width, m_G.MeasureString(label.Text, m_Font).Width);
                    }
                }
            }
            return width + (m_FontHeight + 2) * MaxRow(axis);
        }

        private static bool HasRowZeroLabels(Axis axis)
        {
            foreach (CustomLabel label in axis.CustomLabels)
            {
                if (label.RowIndex == 0)
                {
                    return true;
                }
            }
            return false;
        }

        private static int MaxRow(Axis axis)
        {
            int row = 0;
            foreach (CustomLabel label in axis.CustomLabels)
            {
                row = Math.Max(row, label.RowIndex);
            }
            return row;
        }

        #endregion

        #region Area drawing

        private float PX(AreaPlot p, double x, bool secondary)
        {
            double min = secondary ? p.X2Min : p.XMin;
            double max = secondary ? p.X2Max : p.XMax;
            return (float)(p.Plot.Left + (x - min) / (max - min) * p.Plot.Width);
        }

        private static float PY(AreaPlot p, Scale scale, double y)
        {
            float v = (float)(p.Plot.Bottom - (y - scale.Min) / (scale.Max - scale.Min) * p.Plot.Height);
            // Values far outside stay drawable.
            return Math.Max(p.Plot.Top - 10000, Math.Min(p.Plot.Bottom + 10000, v));
        }

        private void DrawArea(AreaPlot p)
        {
            ChartArea area = p.Area;
            if (m_Store)
            {
                area.PlotRectangle = p.Plot;
                area.DrawnXMinimum = p.XMin;
                area.DrawnXMaximum = p.XMax;
                area.XIsDate = p.XIsDate;
                m_Chart.AddAreaRegion(p.Rect, area);
            }
            MakeXLabels(p);

            GraphicsState state = m_G.Save();
            m_G.SetClip(p.Plot);
            DrawStrips(p, area.AxisX, true, false);
            DrawStrips(p, area.AxisY, false, false);
            DrawGrid(p);
            DrawSeries(p);
            m_G.Restore(state);
            // Strip titles stay readable over the series.
            DrawStrips(p, area.AxisX, true, true);
            DrawStrips(p, area.AxisY, false, true);

            DrawAxes(p);
            DrawPointLabels(p);

            foreach (Title title in m_Chart.Titles)
            {
                if (title.Text.Length > 0 && InsideArea(title) == area)
                {
                    SizeF size = m_G.MeasureString(title.Text, title.Font, (int)p.Plot.Width);
                    RectangleF r = new RectangleF(p.Plot.Left, p.Plot.Top + Pad, p.Plot.Width, size.Height);
                    DrawText(title.Text, title.Font, Color.Black, r, title.Alignment);
                }
            }
        }

        /// <summary>
        /// The positions and texts written under the X axis.
        /// </summary>
        private void MakeXLabels(AreaPlot p)
        {
            Axis axis = p.Area.AxisX;
            float minSpace = 8;
            if (p.Indexed)
            {
                int n = 0;
                Series labelled = null;
                foreach (Series s in p.Series)
                {
                    if (s.Points.Count > n)
                    {
                        n = s.Points.Count;
                        labelled = s;
                    }
                }
                int step = double.IsNaN(axis.Interval) || axis.Interval < 1 ? 1 : (int)axis.Interval;
                // a series given X values (one of them may be 0) is labelled by them, else by index
                bool byValue = labelled != null && labelled.XValueIndexed && labelled.Points.Any(q => q.XValue != 0);
                for (int i = 1; i <= n && labelled != null; i += step)
                {
                    DataPoint point = labelled.Points[i - 1];
                    string text = point.AxisLabel.Length > 0 ? point.AxisLabel
                        : byValue ? FormatNumber(point.XValue, axis.LabelStyle.Format)
                        : i.ToString(CultureInfo.CurrentCulture);
                    p.XLabels.Add(new KeyValuePair<double, string>(i, text));
                }
            }
            else if (p.XIsDate)
            {
                double span = p.XMax - p.XMin;
                DateTimeIntervalType unit = axis.IntervalType;
                if (!DateSteps.IsDateUnit(unit))
                {
                    unit = span > 3 * 365 ? DateTimeIntervalType.Years : span > 90 ? DateTimeIntervalType.Months
                        : span > 3 ? DateTimeIntervalType.Days : DateTimeIntervalType.Hours;
                }
                p.XUnit = unit;
                string format = axis.LabelStyle.Format;
                if (string.IsNullOrEmpty(format))
                {
                    format = unit == DateTimeIntervalType.Years ? "yyyy" : unit == DateTimeIntervalType.Months ? "MMM yyyy"
                        : unit == DateTimeIntervalType.Days ? "d" : "HH:mm";
                }
                double interval = double.IsNaN(axis.Interval) || axis.Interval <= 0 ? 1 : axis.Interval;
                DateTimeIntervalType offsetUnit = DateSteps.IsDateUnit(axis.IntervalOffsetType) ? axis.IntervalOffsetType : unit;
                DateTime start;
                try
                {
                    start = DateSteps.Floor(DateTime.FromOADate(p.XMin), unit);
                }
                catch (ArgumentException)
                {
                    return;
                }
                // Labels are thinned out when they would overlap.
                float width = m_G.MeasureString(FormatDate(DateTime.FromOADate(p.XMin), format), m_Font).Width + minSpace;
                for (int guard = 0; guard < 20; guard++)
                {
                    DateTime next = DateSteps.Add(start, interval, unit);
                    if (PX(p, next.ToOADate(), false) - PX(p, start.ToOADate(), false) >= width)
                    {
                        break;
                    }
                    interval *= 2;
                }
                if (axis.IntervalOffset != 0)
                {
                    start = DateSteps.Add(start, axis.IntervalOffset, offsetUnit);
                    while (start.ToOADate() > p.XMin && DateSteps.Add(start, -interval, unit).ToOADate() >= p.XMin)
                    {
                        start = DateSteps.Add(start, -interval, unit);
                    }
                }
                DateTime d = start;
                for (int n = 0; n < 500 && d.ToOADate() <= p.XMax + 1e-9; n++)
                {
                    if (d.ToOADate() >= p.XMin - 1e-9)
                    {
                        p.XLabels.Add(new KeyValuePair<double, string>(d.ToOADate(), FormatDate(d, format)));
                    }
                    d = DateSteps.Add(d, interval, unit);
                }
            }
            else
            {
                double interval = axis.Interval;
                if (double.IsNaN(interval) || interval <= 0 || (p.XMax - p.XMin) / interval > 200)
                {
                    interval = NiceStep((p.XMax - p.XMin) / 6);
                }
                double first = Math.Ceiling(p.XMin / interval - 1e-9) * interval;
                for (int n = 0; n < 200; n++)
                {
                    double v = Math.Round(first + n * interval, 10);
                    if (v > p.XMax + 1e-9)
                    {
                        break;
                    }
                    p.XLabels.Add(new KeyValuePair<double, string>(v, FormatNumber(v, axis.LabelStyle.Format)));
                }
            }
            // Thin out overlapping labels (index and number axes).
            if (p.XLabels.Count > 1 && !p.XIsDate)
            {
                float widest = 0;
                foreach (KeyValuePair<double, string> l in p.XLabels)
                {
                    widest = Math.Max(widest, m_G.MeasureString(l.Value, m_Font).Width);
                }
                float gap = PX(p, p.XLabels[1].Key, false) - PX(p, p.XLabels[0].Key, false);
                int every = gap <= 0 ? 1 : (int)Math.Ceiling((widest + minSpace) / gap);
                if (every > 1)
                {
                    List<KeyValuePair<double, string>> kept = new List<KeyValuePair<double, string>>();
                    for (int i = 0; i < p.XLabels.Count; i += every)
                    {
                        kept.Add(p.XLabels[i]);
                    }
                    p.XLabels = kept;
                }
            }
        }

        private void DrawGrid(AreaPlot p)
        {
            ChartArea area = p.Area;
            if (area.AxisY.MajorGrid.Enabled && area.AxisY.Enabled != AxisEnabled.False)
            {
                using (Pen pen = new Pen(area.AxisY.MajorGrid.LineColor))
                {
                    foreach (KeyValuePair<double, string> label in p.Y.Labels)
                    {
                        float y = PY(p, p.Y, label.Key);
                        m_G.DrawLine(pen, p.Plot.Left, y, p.Plot.Right, y);
                    }
                }
            }
            if (area.AxisX.MajorGrid.Enabled && area.AxisX.Enabled != AxisEnabled.False)
            {
                using (Pen pen = new Pen(area.AxisX.MajorGrid.LineColor))
                {
                    foreach (KeyValuePair<double, string> label in p.XLabels)
                    {
                        float x = PX(p, label.Key, false);
                        m_G.DrawLine(pen, x, p.Plot.Top, x, p.Plot.Bottom);
                    }
                }
            }
        }

        private void DrawStrips(AreaPlot p, Axis axis, bool isX, bool titles)
        {
            foreach (StripLine strip in axis.StripLines)
            {
                List<double[]> bands = new List<double[]>();
                double min = isX ? p.XMin : p.Y.Min;
                double max = isX ? p.XMax : p.Y.Max;
                bool dates = isX && p.XIsDate;
                if (double.IsNaN(strip.Interval) || strip.Interval <= 0)
                {
                    double from = dates ? DateSteps.Add(DateTime.FromOADate(min).Date, strip.IntervalOffset, Unit(strip.IntervalOffsetType, p)).ToOADate() : strip.IntervalOffset;
                    double to = dates ? DateSteps.Add(DateTime.FromOADate(from), strip.StripWidth, Unit(strip.StripWidthType, p)).ToOADate() : from + strip.StripWidth;
                    bands.Add(new double[] { from, to });
                }
                else if (dates)
                {
                    DateTimeIntervalType unit = Unit(strip.IntervalType, p);
                    DateTime d = DateSteps.Add(DateSteps.Floor(DateTime.FromOADate(min), unit), strip.IntervalOffset, Unit(strip.IntervalOffsetType, p));
                    for (int n = 0; n < 2000 && d.ToOADate() < max; n++)
                    {
                        bands.Add(new double[] { d.ToOADate(), DateSteps.Add(d, strip.StripWidth, Unit(strip.StripWidthType, p)).ToOADate() });
                        d = DateSteps.Add(d, strip.Interval, unit);
                    }
                }
                else
                {
                    double v = Math.Floor(min / strip.Interval) * strip.Interval + strip.IntervalOffset;
                    for (int n = 0; n < 2000 && v < max; n++)
                    {
                        bands.Add(new double[] { v, v + strip.StripWidth });
                        v += strip.Interval;
                    }
                }
                foreach (double[] band in bands)
                {
                    RectangleF r;
                    if (isX)
                    {
                        float a = PX(p, band[0], false), b = PX(p, band[1], false);
                        r = RectangleF.FromLTRB(Math.Min(a, b), p.Plot.Top, Math.Max(a, b), p.Plot.Bottom);
                    }
                    else
                    {
                        float a = PY(p, p.Y, band[0]), b = PY(p, p.Y, band[1]);
                        r = RectangleF.FromLTRB(p.Plot.Left, Math.Min(a, b), p.Plot.Right, Math.Max(a, b));
                    }
                    if (titles)
                    {
                        DrawStripTitle(strip, r, isX);
                    }
                    else
                    {
                        DrawStrip(strip, r, isX);
                    }
                }
            }
        }

        private static DateTimeIntervalType Unit(DateTimeIntervalType type, AreaPlot p)
        {
            return DateSteps.IsDateUnit(type) ? type : DateSteps.IsDateUnit(p.XUnit) ? p.XUnit : DateTimeIntervalType.Days;
        }

        private void DrawStrip(StripLine strip, RectangleF r, bool isX)
        {
            if (!strip.BackColor.IsEmpty && r.Width >= 1 && r.Height >= 1)
            {
                using (SolidBrush brush = new SolidBrush(strip.BackColor))
                {
                    m_G.FillRectangle(brush, r);
                }
            }
            Color line = strip.BorderColor.IsEmpty ? strip.BackColor : strip.BorderColor;
            if (!line.IsEmpty && (r.Width < 1 || r.Height < 1 || !strip.BorderColor.IsEmpty))
            {
                using (Pen pen = new Pen(line))
                {
                    if (isX)
                    {
                        m_G.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                    }
                    else
                    {
                        m_G.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                    }
                }
            }
            if (m_Store)
            {
                m_Chart.AddStripRegion(RectangleF.Inflate(r, 3, 3), strip);
            }
        }

        private void DrawStripTitle(StripLine strip, RectangleF r, bool isX)
        {
            Color line = strip.BorderColor.IsEmpty ? strip.BackColor : strip.BorderColor;
            if (strip.Title.Length > 0)
            {
                // The title sits at the band's start, middle or end (TitleAlignment) and is
                // turned by TitleAngle around that place.
                float along = strip.TitleAlignment == StringAlignment.Near ? 0 : strip.TitleAlignment == StringAlignment.Center ? 0.5f : 1;
                PointF at = isX ? new PointF(r.Left + r.Width / 2, r.Bottom - along * r.Height)
                    : new PointF(r.Left + along * r.Width, r.Top + r.Height / 2);
                if (strip.TitleAngle != 0)
                {
                    // A turned title at an end is kept inside the plot.
                    if (isX)
                    {
                        at.Y += along == 1 ? m_FontHeight : along == 0 ? -m_FontHeight : 0;
                    }
                    else
                    {
                        at.X += along == 1 ? -m_FontHeight : along == 0 ? m_FontHeight : 0;
                    }
                }
                GraphicsState state = m_G.Save();
                m_G.TranslateTransform(at.X, at.Y);
                m_G.RotateTransform(strip.TitleAngle);
                using (StringFormat sf = new StringFormat())
                using (SolidBrush brush = new SolidBrush(line.IsEmpty ? Color.Black : line))
                {
                    sf.Alignment = strip.TitleAngle == 0 ? strip.TitleAlignment : StringAlignment.Near;
                    sf.LineAlignment = strip.TitleLineAlignment;
                    m_G.DrawString(strip.Title, m_Font, brush, 2, 0, sf);
                }
                m_G.Restore(state);
            }
        }

        private void DrawSeries(AreaPlot p)
        {
            // Bar slots: every column series has its own, all stacked series share one.
            List<Series> slots = new List<Series>();
            bool stackedSlot = false;
            double spacing = double.MaxValue;
            foreach (Series s in p.Series)
            {
                if (!s.IsColumn)
                {
                    continue;
                }
                if (s.Type == SeriesChartType.StackedColumn)
                {
                    if (stackedSlot)
                    {
                        continue;
                    }
                    stackedSlot = true;
                }
                slots.Add(s);
            }
            foreach (Series s in p.Series)
            {
                if (!s.IsColumn)
                {
                    continue;
                }
                for (int i = 1; i < s.Points.Count; i++)
                {
                    double d = Math.Abs(PX(p, p.Indexed ? i + 1 : s.XOf(i), false) - PX(p, p.Indexed ? i : s.XOf(i - 1), false));
                    if (d > 0.01)
                    {
                        spacing = Math.Min(spacing, d);
                    }
                }
            }
            if (spacing == double.MaxValue)
            {
                spacing = Math.Min(p.Plot.Width * 0.5, 60);
            }
            float group = (float)Math.Max(2, spacing * 0.8);
            float barWidth = slots.Count == 0 ? group : Math.Max(1, group / slots.Count);

            Dictionary<double, double> stackUp = new Dictionary<double, double>();
            Dictionary<double, double> stackDown = new Dictionary<double, double>();
            foreach (Series s in p.Series)
            {
                Scale scale = s.YAxisType == AxisType.Secondary ? p.Y2 : p.Y;
                bool x2 = s.XAxisType == AxisType.Secondary;
                if (s.IsColumn)
                {
                    int slot = s.Type == SeriesChartType.StackedColumn
                        ? slots.FindIndex(delegate(Series o) { return o.Type == SeriesChartType.StackedColumn; })
                        : slots.IndexOf(s);
                    DrawColumns(p, s, scale, x2, group, barWidth, slot, stackUp, stackDown);
                }
                else
                {
                    DrawLine(p, s, scale, x2);
                }
            }
        }

        private void DrawColumns(AreaPlot p, Series s, Scale scale, bool x2, float group, float barWidth, int slot,
            Dictionary<double, double> stackUp, Dictionary<double, double> stackDown)
        {
            double baseValue = Math.Max(scale.Min, Math.Min(scale.Max, 0));
            for (int i = 0; i < s.Points.Count; i++)
            {
                DataPoint point = s.Points[i];
                if (point.IsEmpty)
                {
                    continue;
                }
                double x = p.Indexed ? i + 1 : s.XOf(i);
                double from = baseValue, to = point.YValue;
                if (s.Type == SeriesChartType.StackedColumn)
                {
                    Dictionary<double, double> stack = to >= 0 ? stackUp : stackDown;
                    double sum;
                    stack.TryGetValue(x, out sum);
                    from = sum;
                    to = sum + point.YValue;
                    stack[x] = to;
                }
                float left = PX(p, x, x2) - group / 2 + slot * barWidth;
                float y1 = PY(p, scale, from), y2 = PY(p, scale, to);
                RectangleF r = RectangleF.FromLTRB(left, Math.Min(y1, y2), left + barWidth, Math.Max(y1, y2));
                Color color = m_Chart.ColorOf(s, point);
                if (s.ShadowOffset > 0)
                {
                    using (SolidBrush shadow = new SolidBrush(Color.FromArgb(90, Color.Black)))
                    {
                        m_G.FillRectangle(shadow, r.Left + s.ShadowOffset, r.Top + s.ShadowOffset, r.Width, r.Height);
                    }
                }
                using (SolidBrush brush = new SolidBrush(color))
                {
                    m_G.FillRectangle(brush, r);
                }
                FillHatch(point, r, null);
                if (!s.BorderColor.IsEmpty || point.BorderWidth > 1)
                {
                    using (Pen pen = new Pen(s.BorderColor.IsEmpty ? System.Windows.Forms.ControlPaint.Dark(color) : s.BorderColor, Math.Max(1, point.BorderWidth)))
                    {
                        m_G.DrawRectangle(pen, r.Left, r.Top, r.Width, r.Height);
                    }
                }
                if (m_Store)
                {
                    RectangleF hit = r;
                    if (hit.Height < 4)
                    {
                        hit = RectangleF.FromLTRB(hit.Left, hit.Top - 2, hit.Right, hit.Bottom + 2);
                    }
                    m_Chart.AddPointRegion(hit, point);
                }
            }
        }

        private void DrawLine(AreaPlot p, Series s, Scale scale, bool x2)
        {
            Color seriesColor = m_Chart.ColorOf(s, null);
            List<PointF> run = new List<PointF>();
            List<Color> runColors = new List<Color>();
            float width = s.Type == SeriesChartType.FastLine ? 1 : 2;
            for (int i = 0; i <= s.Points.Count; i++)
            {
                DataPoint point = i < s.Points.Count ? s.Points[i] : null;
                if (point == null || point.IsEmpty)
                {
                    // An empty point (or the end) ends a run of joined points.
                    if (run.Count > 1)
                    {
                        using (Pen pen = new Pen(seriesColor, width))
                        {
                            pen.LineJoin = LineJoin.Round;
                            if (s.Type == SeriesChartType.Spline && run.Count > 2)
                            {
                                m_G.DrawCurve(pen, run.ToArray(), 0.5f);
                            }
                            else
                            {
                                m_G.DrawLines(pen, run.ToArray());
                            }
                        }
                    }
                    else if (run.Count == 1)
                    {
                        using (SolidBrush brush = new SolidBrush(seriesColor))
                        {
                            m_G.FillEllipse(brush, run[0].X - 2, run[0].Y - 2, 4, 4);
                        }
                    }
                    run.Clear();
                    continue;
                }
                double x = p.Indexed ? i + 1 : s.XOf(i);
                PointF at = new PointF(PX(p, x, x2), PY(p, scale, point.YValue));
                run.Add(at);
                Color color = m_Chart.ColorOf(s, point);
                bool marked = point.BackHatchStyle != ChartHatchStyle.None || point.BorderWidth > 1;
                if (s.MarkerStyle == MarkerStyle.Circle || marked)
                {
                    float r = marked ? 5 : 3;
                    RectangleF circle = new RectangleF(at.X - r, at.Y - r, 2 * r, 2 * r);
                    using (SolidBrush brush = new SolidBrush(color))
                    {
                        m_G.FillEllipse(brush, circle);
                    }
                    FillHatch(point, circle, circle);
                    if (point.BorderWidth > 1)
                    {
                        using (Pen pen = new Pen(System.Windows.Forms.ControlPaint.Dark(color), point.BorderWidth))
                        {
                            m_G.DrawEllipse(pen, circle);
                        }
                    }
                }
                if (m_Store)
                {
                    m_Chart.AddPointRegion(new RectangleF(at.X - 4, at.Y - 4, 8, 8), point);
                }
            }
        }

        private void FillHatch(DataPoint point, RectangleF r, RectangleF? ellipse)
        {
            if (point.BackHatchStyle == ChartHatchStyle.None)
            {
                return;
            }
            HatchStyle style = point.BackHatchStyle == ChartHatchStyle.BackwardDiagonal ? HatchStyle.BackwardDiagonal : HatchStyle.DashedVertical;
            Color fore = point.BackGradientEndColor.IsEmpty ? Color.White : point.BackGradientEndColor;
            using (HatchBrush brush = new HatchBrush(style, fore, Color.Transparent))
            {
                if (ellipse.HasValue)
                {
                    m_G.FillEllipse(brush, ellipse.Value);
                }
                else
                {
                    m_G.FillRectangle(brush, r);
                }
            }
        }

        private void DrawAxes(AreaPlot p)
        {
            ChartArea area = p.Area;
            Axis axisX = area.AxisX, axisY = area.AxisY, axisY2 = area.AxisY2;

            // X axis line at the Y value AxisY.Crossing when it lies in the range.
            if (axisX.Enabled != AxisEnabled.False)
            {
                float y = p.Plot.Bottom;
                if (!double.IsNaN(axisY.Crossing) && axisY.Crossing > p.Y.Min && axisY.Crossing < p.Y.Max)
                {
                    y = PY(p, p.Y, axisY.Crossing);
                }
                using (Pen pen = new Pen(axisX.LineColor))
                using (Pen tick = new Pen(axisX.MajorTickMark.LineColor))
                {
                    m_G.DrawLine(pen, p.Plot.Left, y, p.Plot.Right, y);
                    bool own = !HasRowZeroLabels(axisX);
                    foreach (KeyValuePair<double, string> label in p.XLabels)
                    {
                        float x = PX(p, label.Key, false);
                        m_G.DrawLine(tick, x, p.Plot.Bottom, x, p.Plot.Bottom + 3);
                        if (own)
                        {
                            SizeF size = m_G.MeasureString(label.Value, m_Font);
                            m_G.DrawString(label.Value, m_Font, Brushes.Black, x - size.Width / 2, p.Plot.Bottom + Pad);
                        }
                    }
                }
                foreach (CustomLabel label in axisX.CustomLabels)
                {
                    DrawXCustomLabel(p, label);
                }
            }

            // Y axis line at the X value AxisX.Crossing when it lies in the range.
            if (axisY.Enabled != AxisEnabled.False)
            {
                float x = p.Plot.Left;
                if (!double.IsNaN(axisX.Crossing) && axisX.Crossing > p.XMin && axisX.Crossing < p.XMax)
                {
                    x = PX(p, axisX.Crossing, false);
                }
                DrawYAxis(p, axisY, p.Y, x, false);
            }
            if (p.Y2Shown)
            {
                DrawYAxis(p, axisY2, p.Y2, p.Plot.Right, true);
            }
        }

        private void DrawYAxis(AreaPlot p, Axis axis, Scale scale, float lineX, bool right)
        {
            using (Pen pen = new Pen(axis.LineColor))
            using (Pen tick = new Pen(axis.MajorTickMark.LineColor))
            {
                m_G.DrawLine(pen, lineX, p.Plot.Top, lineX, p.Plot.Bottom);
                float edge = right ? p.Plot.Right : p.Plot.Left;
                bool own = !HasRowZeroLabels(axis);
                float widest = 0;
                foreach (KeyValuePair<double, string> label in scale.Labels)
                {
                    float y = PY(p, scale, label.Key);
                    m_G.DrawLine(tick, edge, y, right ? edge + 3 : edge - 3, y);
                    if (own)
                    {
                        SizeF size = m_G.MeasureString(label.Value, m_Font);
                        widest = Math.Max(widest, size.Width);
                        float x = right ? edge + Pad : edge - Pad - size.Width;
                        m_G.DrawString(label.Value, m_Font, Brushes.Black, x, y - size.Height / 2);
                    }
                }
                foreach (CustomLabel label in axis.CustomLabels)
                {
                    float a = PY(p, scale, Math.Max(scale.Min, Math.Min(scale.Max, label.FromPosition)));
                    float b = PY(p, scale, Math.Max(scale.Min, Math.Min(scale.Max, label.ToPosition)));
                    float rowWidth = m_FontHeight + 2;
                    if (label.RowIndex == 0)
                    {
                        SizeF size = m_G.MeasureString(label.Text, m_Font);
                        widest = Math.Max(widest, size.Width);
                        float x = right ? edge + Pad : edge - Pad - size.Width;
                        using (SolidBrush brush = new SolidBrush(label.TextColor))
                        {
                            m_G.DrawString(label.Text, m_Font, brush, x, (a + b) / 2 - size.Height / 2);
                        }
                        continue;
                    }
                    // Outer rows: the text turned along the axis, centred on its span.
                    float offset = widest + Pad + (label.RowIndex - 1) * rowWidth;
                    float cx = right ? edge + Pad + offset + rowWidth / 2 : edge - Pad - offset - rowWidth / 2;
                    DrawTurned(label.Text, m_Font, label.TextColor, cx, (a + b) / 2, right ? 90 : 270);
                    if (label.LabelMark == LabelMark.LineSideMark)
                    {
                        using (Pen mark = new Pen(label.TextColor))
                        {
                            m_G.DrawLine(mark, cx - rowWidth / 2, a, cx + rowWidth / 2, a);
                            m_G.DrawLine(mark, cx - rowWidth / 2, b, cx + rowWidth / 2, b);
                        }
                    }
                }
            }
            if (axis.Title.Length > 0)
            {
                float h = axis.TitleFont.GetHeight(m_G);
                float cx = right ? p.Rect.Right - h / 2 - 1 : p.Rect.Left + h / 2 + 1;
                DrawTurned(axis.Title, axis.TitleFont, Color.Black, cx, p.Plot.Top + p.Plot.Height / 2, right ? 90 : 270);
            }
        }

        private void DrawXCustomLabel(AreaPlot p, CustomLabel label)
        {
            double from = Math.Max(p.XMin, label.FromPosition);
            double to = Math.Min(p.XMax, label.ToPosition);
            if (to <= from)
            {
                return;
            }
            float a = PX(p, from, false), b = PX(p, to, false);
            float rowHeight = m_FontHeight + 2;
            float top = p.Plot.Bottom + Pad + label.RowIndex * rowHeight;
            SizeF size = m_G.MeasureString(label.Text, m_Font);
            if (size.Width <= b - a + 4 || label.RowIndex == 0)
            {
                using (SolidBrush brush = new SolidBrush(label.TextColor))
                {
                    m_G.DrawString(label.Text, m_Font, brush, (a + b) / 2 - size.Width / 2, top);
                }
            }
            if (label.LabelMark == LabelMark.LineSideMark)
            {
                using (Pen mark = new Pen(Color.Gray))
                {
                    m_G.DrawLine(mark, a, top, a, top + rowHeight);
                    m_G.DrawLine(mark, b, top, b, top + rowHeight);
                }
            }
        }

        private void DrawPointLabels(AreaPlot p)
        {
            foreach (Series s in p.Series)
            {
                Scale scale = s.YAxisType == AxisType.Secondary ? p.Y2 : p.Y;
                for (int i = 0; i < s.Points.Count; i++)
                {
                    DataPoint point = s.Points[i];
                    if (point.IsEmpty || point.Label.Length == 0)
                    {
                        continue;
                    }
                    string text = Chart.ReplaceKeywords(point.Label, point);
                    Font font = point.Font ?? m_Font;
                    SizeF size = m_G.MeasureString(text, font);
                    float x = PX(p, p.Indexed ? i + 1 : s.XOf(i), s.XAxisType == AxisType.Secondary);
                    float y = PY(p, scale, point.YValue);
                    float top = Math.Max(p.Plot.Top, y - size.Height - 2);
                    m_G.DrawString(text, font, Brushes.Black, x - size.Width / 2, top);
                }
            }
        }

        #endregion

        #region Legends

        private List<LegendRow> LegendRows(Legend legend)
        {
            List<LegendRow> rows = new List<LegendRow>();
            if (legend.CustomItems.Count > 0)
            {
                foreach (LegendItem item in legend.CustomItems)
                {
                    LegendRow row = new LegendRow();
                    row.Color = item.Color;
                    row.Cells.AddRange(item.Cells);
                    rows.Add(row);
                }
                return rows;
            }
            foreach (Series s in m_Chart.Series)
            {
                if (!s.ShowInLegend || s.Legend != legend.Name)
                {
                    continue;
                }
                LegendRow row = new LegendRow();
                row.Color = m_Chart.ColorOf(s, null);
                LegendCell symbol = new LegendCell();
                symbol.CellType = LegendCellType.SeriesSymbol;
                row.Cells.Add(symbol);
                row.Cells.Add(new LegendCell(s.LegendText.Length > 0 ? s.LegendText : s.Name));
                rows.Add(row);
            }
            return rows;
        }

        private SizeF CellSize(LegendCell cell)
        {
            float h = m_FontHeight;
            float marginX = (cell.Margins.Left + cell.Margins.Right) / 100f * h;
            if (cell.CellType == LegendCellType.SeriesSymbol)
            {
                return new SizeF(Math.Max(6, Math.Min(60, h * cell.SeriesSymbolSize.Width / 100f)) + marginX + 2, h);
            }
            if (cell.Text.Length == 0)
            {
                return new SizeF(0, h);
            }
            SizeF size = m_G.MeasureString(cell.Text, m_Font);
            return new SizeF(size.Width + marginX + 2, h);
        }

        private SizeF MeasureLegend(Legend legend, List<LegendRow> rows)
        {
            float width = legend.Title.Length > 0 ? m_G.MeasureString(legend.Title, m_Font).Width : 0;
            foreach (LegendRow row in rows)
            {
                float w = 0;
                foreach (LegendCell cell in row.Cells)
                {
                    w += CellSize(cell).Width;
                }
                width = Math.Max(width, w);
            }
            float height = rows.Count * (m_FontHeight + 3) + (legend.Title.Length > 0 ? m_FontHeight + 4 : 0);
            return new SizeF(width + 2 * Pad, height + 2 * Pad);
        }

        private void DrawLegend(Legend legend, List<LegendRow> rows, RectangleF r)
        {
            if (legend.ShadowOffset > 0 && !legend.ShadowColor.IsEmpty)
            {
                using (SolidBrush shadow = new SolidBrush(legend.ShadowColor))
                {
                    m_G.FillRectangle(shadow, r.Left + legend.ShadowOffset, r.Top + legend.ShadowOffset, r.Width, r.Height);
                }
            }
            if (!legend.BackColor.IsEmpty && legend.BackColor.A > 0)
            {
                using (SolidBrush back = new SolidBrush(legend.BackColor))
                {
                    m_G.FillRectangle(back, r);
                }
            }
            if (!legend.BorderColor.IsEmpty)
            {
                using (Pen pen = new Pen(legend.BorderColor))
                {
                    m_G.DrawRectangle(pen, r.Left, r.Top, r.Width, r.Height);
                }
            }
            GraphicsState state = m_G.Save();
            m_G.SetClip(r);
            float y = r.Top + Pad;
            if (legend.Title.Length > 0)
            {
                using (Font bold = new Font(m_Font, FontStyle.Bold))
                {
                    DrawText(legend.Title, bold, Color.Black, new RectangleF(r.Left + Pad, y, r.Width - 2 * Pad, m_FontHeight + 2),
                        legend.Alignment == StringAlignment.Near ? ContentAlignment.MiddleLeft
                        : legend.Alignment == StringAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleRight);
                }
                y += m_FontHeight + 4;
            }
            foreach (LegendRow row in rows)
            {
                float x = r.Left + Pad;
                foreach (LegendCell cell in row.Cells)
                {
                    SizeF size = CellSize(cell);
                    float marginLeft = cell.Margins.Left / 100f * m_FontHeight;
                    if (cell.CellType == LegendCellType.SeriesSymbol)
                    {
                        float w = size.Width - 2 - (cell.Margins.Left + cell.Margins.Right) / 100f * m_FontHeight;
                        float h = Math.Max(3, Math.Min(m_FontHeight, m_FontHeight * cell.SeriesSymbolSize.Height / 100f));
                        using (SolidBrush brush = new SolidBrush(row.Color.IsEmpty ? Color.Gray : row.Color))
                        {
                            m_G.FillRectangle(brush, x + marginLeft, y + (m_FontHeight - h) / 2, w, h);
                        }
                    }
                    else if (cell.Text.Length > 0)
                    {
                        float width = cell.CellSpan > 1 ? r.Right - x : size.Width;
                        DrawText(cell.Text, m_Font, Color.Black, new RectangleF(x + marginLeft, y, Math.Max(1, width - marginLeft), m_FontHeight + 1), cell.Alignment);
                    }
                    x += size.Width;
                }
                y += m_FontHeight + 3;
            }
            m_G.Restore(state);
        }

        #endregion

        #region Text

        private void DrawText(string text, Font font, Color color, RectangleF r, ContentAlignment alignment)
        {
            using (StringFormat sf = new StringFormat())
            using (SolidBrush brush = new SolidBrush(color))
            {
                int a = (int)alignment;
                // ContentAlignment: bits 0-2 top row, 4-6 middle row, 8-10 bottom row.
                sf.Alignment = (a & 0x111) != 0 ? StringAlignment.Near : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far;
                sf.LineAlignment = (a & 0x007) != 0 ? StringAlignment.Near : (a & 0x070) != 0 ? StringAlignment.Center : StringAlignment.Far;
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                m_G.DrawString(text, font, brush, r, sf);
            }
        }

        private void DrawTurned(string text, Font font, Color color, float cx, float cy, float angle)
        {
            GraphicsState state = m_G.Save();
            m_G.TranslateTransform(cx, cy);
            m_G.RotateTransform(angle);
            using (StringFormat sf = new StringFormat())
            using (SolidBrush brush = new SolidBrush(color))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                m_G.DrawString(text, font, brush, 0, 0, sf);
            }
            m_G.Restore(state);
        }

        #endregion
    }
}
