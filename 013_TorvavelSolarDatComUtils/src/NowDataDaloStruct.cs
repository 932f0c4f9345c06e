/*
 * Pairs a device id byte with its inverter count; NowDataDalo builds one per inverters/device
 * element.
 */
namespace Torvavel.Solar.DatCom.Utils
{
    public struct NowDataDaloStruct
    {
        public byte DeviceType;
        public int NoOfInverters;

        public NowDataDaloStruct(byte deviceType, int noOfInverters)
        {
            this.DeviceType = deviceType;
            this.NoOfInverters = noOfInverters;
        }
    }
}
