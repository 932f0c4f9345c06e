/*
 * Holds a set of inverter totals and current readings as ready-made strings; nothing here parses,
 * formats or validates them, so callers supply and receive the text as is. There are two
 * constructors: one fills the eight reading values, and the other starts every field as an empty
 * string.
 */
namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class InverterOverallView
    {
        private string m_NoOfIgs;
        private string m_NowPAC;
        private string m_DayPAC;
        private string m_TotalPac;
        private string m_DayCO2Economy;
        private string m_TotalCO2Economy;
        private string m_DayCash;
        private string m_TotalCash;
        /// <summary>
        /// Assigned only by the parameterless constructor or the setter; the eight-argument
        /// constructor leaves it null.
        /// </summary>
        private string m_TooltipNoOfIgs;

        public string TooltipNoOfIgs
        {
            get { return m_TooltipNoOfIgs; }
            set { m_TooltipNoOfIgs = value; }
        }


        public string NoOfIgs
        {
            get { return m_NoOfIgs; }
            set { m_NoOfIgs = value; }
        }

        public string NowPAC
        {
            get { return m_NowPAC; }
            set { m_NowPAC = value; }
        }

        public string DayPAC
        {
            get { return m_DayPAC; }
            set { m_DayPAC = value; }
        }

        public string TotalPac
        {
            get { return m_TotalPac; }
            set { m_TotalPac = value; }
        }

        public string DayCO2Economy
        {
            get { return m_DayCO2Economy; }
            set { m_DayCO2Economy = value; }
        }

        public string TotalCO2Economy
        {
            get { return m_TotalCO2Economy; }
            set { m_TotalCO2Economy = value; }
        }

        public string DayCash
        {
            get { return m_DayCash; }
            set { m_DayCash = value; }
        }

        public string TotalCash
        {
            get { return m_TotalCash; }
            set { m_TotalCash = value; }
        }

        /// <summary>
        /// Copies the eight arguments straight into the fields in the order given, and null
        /// arguments stay null. The parameters share the fields' names, so this. is needed to reach
        /// the fields.
        /// </summary>
        public InverterOverallView(string m_NoOfIgs, string m_NowPAC, string m_DayPAC, string m_TotalPac, string m_DayCO2Economy, string m_TotalCO2Economy, string m_DayCash, string m_TotalCash)
        {
            this.m_NoOfIgs = m_NoOfIgs;
            this.m_NowPAC = m_NowPAC;
            this.m_DayPAC = m_DayPAC;
            this.m_TotalPac = m_TotalPac;
            this.m_DayCO2Economy = m_DayCO2Economy;
            this.m_TotalCO2Economy = m_TotalCO2Economy;
            this.m_DayCash = m_DayCash;
            this.m_TotalCash = m_TotalCash;

        }

        /// <summary>
        /// Starts every field as an empty string instead of null, including the tooltip field, so a
        /// getter read before any setter returns "" and string operations on it do not throw.
        /// </summary>
        public InverterOverallView()
        {
            this.m_NoOfIgs = "";
            this.m_NowPAC ="";
            this.m_DayPAC = "";
            this.m_TotalPac = ""; 
            this.m_DayCO2Economy = "";
            this.m_TotalCO2Economy = "";
            this.m_DayCash = "";
            this.m_TotalCash = "";
            this.m_TooltipNoOfIgs = "";

        }
    }
}
