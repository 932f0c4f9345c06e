/*
 * Reads the current value of one sensor channel: it sends message 0x32 with the channel number to
 * the given receiver, waits for a matching reply and fills a SensorcardNow with status, signed
 * value and unit. The receiver is stored in a field because isMyMessage reads it, so it is set
 * before anything is sent. The returned object is never null; on failure it is returned as
 * constructed, without status, value or unit set here.
 */
using System;

using Torvavel.LocalNetV3.Shared;

using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// Diese Klasse stellt ein LN-Modul zum auslesen der aktuellen Daten vom Sensorelement.
    /// </summary>
    public class ScGetSensordataMomentanTransfer : LnTransfer
    {
        #region constants

        private const byte LN_GET_SENSORDATA_MOMENTAN = 0x32;
        private const int TIME_OUT = 10000, AMOUNT_OF_TRIES = 5;
        private byte receiver;

        #endregion

        public ScGetSensordataMomentanTransfer(LnNode node)
            : base(node)
        {
        }




        public SensorcardNow StartScSensordataMomentan(byte rec, byte channel)
        {
            receiver = rec;
            SensorcardNow data = new SensorcardNow(receiver, channel);

            start();

            //Erstelle Nachricht
            LnMessage nachricht = new LnMessage(node.NodeType, receiver, LN_GET_SENSORDATA_MOMENTAN, new byte[] { channel });

            if (isMyMessage(nachricht))
                send(nachricht);

            LnMessage respons = null;
            for (byte i = 0; (respons == null) && (i < AMOUNT_OF_TRIES); i++)
            {
                respons = msgQueue.Dequeue(TIME_OUT);
            }

            // A reply whose third data byte is 0x15 is treated like no reply at all and stops with
            // CommFailed.
            if ((respons != null) && (respons.Data[2] != 0x15))
            {

                stop(ReturnCode.Complete);

                // Status is true only when the second data byte is exactly 1; otherwise value and
                // unit are left unfilled.
                data.Status = (respons.Data[1] == 1);

                if (data.Status)
                {
                    // The two bytes are swapped before BitConverter reads them, so on a
                    // little-endian host Data[2] is the high byte: 0x01, 0x2C gives 300. A failed
                    // read sets 0.
                    try { data.Val = BitConverter.ToInt16(new byte[] { respons.Data[3], respons.Data[2] }, 0); }
                    catch (Exception) { data.Val = 0; }

                    ResourceXML.InitializeResources();
                    // Unlike the unit lookup below, creating the factory is not inside a try, so
                    // an exception from it reaches the caller.
                    DataUnitFactory m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));
                    try { data.Unit = m_dataUnitFactory.getDataUnit(GeneralMethods.DecimalToBase(respons.Data.Bytes[4]), GeneralMethods.CalculateExponent(respons.Data.Bytes[5])); }
                    catch (Exception) { data.Unit = null; }
                }
                return data;
            }
            else
                stop(ReturnCode.CommFailed);

            return data;
        }





        protected override bool isMyMessage(LnMessage msg)
        {
            return (msg.Sender == node.NodeType) && (msg.Receiver == receiver) && (msg.MsgId == LN_GET_SENSORDATA_MOMENTAN);
        }
    }
}
