// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The custom labels of one axis.
    /// </summary>
    public class CustomLabelsCollection : Collection<CustomLabel>
    {
        private readonly Axis m_Axis;

        internal CustomLabelsCollection(Axis axis)
        {
            m_Axis = axis;
        }

        /// <summary>
        /// Adds one label with the text over fromPosition..toPosition.
        /// </summary>
        public CustomLabel Add(double fromPosition, double toPosition, string text, int rowIndex, LabelMark labelMark)
        {
            CustomLabel label = new CustomLabel(fromPosition, toPosition, text, rowIndex, labelMark);
            Add(label);
            return label;
        }

        /// <summary>
        /// Adds one label per step of interval intervalType units over the axis' current range
        /// (Minimum..Maximum, which must be set), each spanning its step and showing the step's
        /// start date in the given format. Example: 1, Days, "ddd" writes the weekday under each
        /// day.
        /// </summary>
        public void Add(double interval, DateTimeIntervalType intervalType, string format, int rowIndex, LabelMark labelMark)
        {
            double min = m_Axis.Minimum;
            double max = m_Axis.Maximum;
            if (double.IsNaN(min) || double.IsNaN(max) || interval <= 0)
            {
                return;
            }
            DateTime from = DateSteps.Floor(DateTime.FromOADate(min), intervalType);
            for (int n = 0; n < 1000 && from.ToOADate() < max; n++)
            {
                DateTime to = DateSteps.Add(from, interval, intervalType);
                string text;
                try
                {
                    text = from.ToString(format);
                }
                catch (FormatException)
                {
                    text = from.ToString();
                }
                Add(from.ToOADate(), to.ToOADate(), text, rowIndex, labelMark);
                from = to;
            }
        }

        protected override void InsertItem(int index, CustomLabel item)
        {
            base.InsertItem(index, item);
            m_Axis.Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_Axis.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            m_Axis.Changed();
        }
    }
}
