using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// The first node type of a kind of LocalNet device: inverters use 0x60 up to 0xC3 (one node
	/// type per inverter), sensor cards 0x33 up to 0x3C, the string control (log interface) 3.
	/// </summary>
	public enum NodeType : byte
	{
		STRCTRL = 0x03,
		SENSORCARD = 0x33,
		INVERTER = 0x60
	}
}
