/*
 * Bundles one inverter summary and a list of sensor summaries into a single object; the
 * constructor and setters keep the given references as they are, without copying or null checks.
 */
using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class ActualDataObject
    {
        private InverterOverallView m_IgOverallView;        
        private List<SensorOverallView> m_SensorOverallViewList;

        public InverterOverallView IgOverallView
        {
            get { return m_IgOverallView; }
            set { m_IgOverallView = value; }
        }

        public List<SensorOverallView> SensorOverallViewList
        {
            get { return m_SensorOverallViewList; }
            set { m_SensorOverallViewList = value; }
        }

        /// <summary>
        /// The parameters share the fields' names, so the this. prefix is what makes each
        /// assignment reach the field rather than the parameter.
        /// </summary>
        public ActualDataObject(InverterOverallView m_IgOverallView, List<SensorOverallView> m_SensorOverallViewList)
        {
            this.m_IgOverallView = m_IgOverallView;
            this.m_SensorOverallViewList = m_SensorOverallViewList;           
        }
    }
}
