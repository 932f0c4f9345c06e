// Stand-in for the hardware: a public display (node types 32-41), as 011's Pd transfers talk to it.
using System;
using System.Collections.Generic;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// A public display. It keeps the payload of each setting (by its attribute byte) as it was set:
	///   37 set config {attribute, payload} -> the request and 06
	///   38 get config {attribute} -> {attribute, 01, payload} (a text never set: 8 spaces)
	///   33 command {command} -> {command, 06}
	/// Attributes: 01 current meter (7 bytes), 02 system factor and 03 currency factor (float, little
	/// endian), 04 energy offset (value (2, big endian), unit, factor), 05 display type, 06 preferred
	/// value, 07 currency (3 characters, last first), 10 display values (8; FF: none), 11 display interval (s);
	/// any other attribute is a text of 8 characters, last first.
	/// </summary>
	public class PublicDisplay : Device
	{
		private const byte LnCommand = 0x33;
		private const byte LnSetConfig = 0x37;
		private const byte LnGetConfig = 0x38;

		private readonly Dictionary<byte, byte[]> settings = new Dictionary<byte, byte[]>();
		public byte LastCommand;

		public PublicDisplay(Plant plant, byte nodeType)
			: base(plant, nodeType, 0x01, "Public Display")
		{
			version = 1; subVersion = 7; build = 3;
			settings[0x01] = new byte[] { 0x00, 0x13, 0x88, 0x01, 0x90, 0x00, 0x0A };
			settings[0x02] = BitConverter.GetBytes(1.0f);
			settings[0x03] = BitConverter.GetBytes(0.45f);
			settings[0x04] = new byte[] { 0, 0, 0x01, 7 };
			settings[0x05] = new byte[] { 1 };
			settings[0x06] = new byte[] { 0 };
			settings[0x07] = new byte[] { (byte)'R', (byte)'U', (byte)'E' };
			settings[0x10] = new byte[] { 1, 2, 3, 4, 0xFF, 0xFF, 0xFF, 0xFF };
			settings[0x11] = new byte[] { 5 };
		}

		public override void Handle(Frame f, Link link)
		{
			if (f.Data.Length == 0)
				return;
			byte attribute = f[0];
			switch (f.Id)
			{
				case LnSetConfig:
					{
						byte[] payload = new byte[f.Data.Length - 1];
						Buffer.BlockCopy(f.Data, 1, payload, 0, payload.Length);
						settings[attribute] = payload;
						link.Send(f.Answer(Ack));
						break;
					}
				case LnGetConfig:
					{
						byte[] payload;
						if (!settings.TryGetValue(attribute, out payload))
							payload = new byte[] { 32, 32, 32, 32, 32, 32, 32, 32 };
						byte[] data = new byte[2 + payload.Length];
						data[0] = attribute;
						data[1] = 0x01;
						Buffer.BlockCopy(payload, 0, data, 2, payload.Length);
						link.Send(f.With(data));
						break;
					}
				case LnCommand:
					LastCommand = attribute;
					link.Send(f.With(attribute, Ack));
					break;
			}
		}
	}
}
