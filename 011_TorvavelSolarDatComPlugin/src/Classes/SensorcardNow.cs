/*
 * Holds one current reading of a sensor channel: the value, its unit and a status flag, together
 * with the node type and channel it belongs to. The constructor stores node type and channel and
 * sets the value to -1 and the status to false. The unit stays null until assigned, and every
 * field can be changed through its property afterwards.
 */
using System;
using log4net;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// SensorcardNow description
    /// </summary>
    [Serializable]
    public class SensorcardNow
    {

        /// <summary>
        /// Value from Sensor
        /// </summary>
        private int val;

        /// <summary>
        /// Format of received data, e.g: "°C"
        /// </summary>
        private DataUnit unit;

        /// <summary>
        /// False until set; the constructor does not derive it from any received data.
        /// </summary>
        private bool status;

        private int channel;

        private byte nodeType;

        /// <summary>
        /// nType and ch are stored as given, without range checks.
        /// </summary>
        public SensorcardNow(byte nType, int ch)
        {
            nodeType = nType;
            channel = ch;
            // -1 is what Val reports until a value is assigned.
            val = -1;
            status = false;
        }
        #region getter and setter

        public byte NodeType
        {
            get
            {
                return nodeType;
            }
            set
            {
                nodeType = value;
            }
        }

        public int Channel
        {
            get
            {
                return channel;
            }
            set
            {
                channel = value;
            }
        }

        public int Val
        {
            get 
            {
                return val; 
            }
            set 
            { 
                val = value; 
            }
        }

        public DataUnit Unit
        {
            get
            {
                return unit;    
            }
            set
            {
                unit = value;   
            }

        }

        public bool Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
        #endregion

       

    }

}
