// Stand-in for the hardware: the plant the stand-in plays, its devices and its clock.
using System;
using System.Collections.Generic;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// The devices on the bus, as Resource/XML/Devices.xml names them: the datalogger (bus master, node 1,
	/// device type FE), a string control (node 3), a public display (node 32), a sensor card (node 51) and two
	/// inverters (node 96: IG 30, FC; node 97: IG 40, FD). The plant's clock is the datalogger's real time
	/// clock: the computer's clock plus what setting the datalogger's clock moved it by.
	/// Callers hold the plant's lock (lock (plant)) while they read or change a device; the list of
	/// devices itself does not change.
	/// </summary>
	public class Plant
	{
		public readonly Datalogger Datalogger;
		public readonly List<Device> Devices = new List<Device>();
		private TimeSpan clockOffset = TimeSpan.Zero;

		public Plant(Options options)
		{
			Datalogger = new Datalogger(this, options);
			Devices.Add(Datalogger);
			Devices.Add(new StringControl(this, 3));
			Devices.Add(new PublicDisplay(this, 32));
			Devices.Add(new SensorCard(this, 51));
			Devices.Add(new Inverter(this, 96, 0xFC, "IG 30", 3000, 0));
			Devices.Add(new Inverter(this, 97, 0xFD, "IG 40", 4000, 509));
		}

		public DateTime Now
		{
			get { return DateTime.Now + clockOffset; }
		}

		public void SetClock(DateTime now)
		{
			clockOffset = now - DateTime.Now;
		}

		public Device Find(byte nodeType)
		{
			foreach (Device d in Devices)
				if (d.NodeType == nodeType)
					return d;
			return null;
		}

		public bool IsDevice(byte nodeType)
		{
			return Find(nodeType) != null;
		}

		public IEnumerable<Inverter> Inverters
		{
			get
			{
				foreach (Device d in Devices)
					if (d is Inverter)
						yield return (Inverter)d;
			}
		}

		public SensorCard SensorCard
		{
			get
			{
				foreach (Device d in Devices)
					if (d is SensorCard)
						return (SensorCard)d;
				return null;
			}
		}

		/// <summary>
		/// The bus init the bus master sends: frame index 0, then (node type, device type) pairs of every
		/// device, a frame filled up to 10 bytes is closed with a filler byte and the next one starts with
		/// the next index (the PC nodes append their pairs to the last frame as it passes them).
		/// </summary>
		public List<Frame> BusInitFrames()
		{
			List<Frame> frames = new List<Frame>();
			List<byte> data = new List<byte>();
			data.Add(0);
			foreach (Device d in Devices)
			{
				if (data.Count == Frame.MaxData - 1)
				{
					data.Add(0);
					frames.Add(new Frame(1, 0, 0, data.ToArray()));
					data = new List<byte>();
					data.Add((byte)frames.Count);
				}
				data.Add(d.NodeType);
				data.Add(d.DeviceType);
			}
			frames.Add(new Frame(1, 0, 0, data.ToArray()));
			return frames;
		}
	}
}
