/*
 * Enumerations mirroring the ftd2xx driver's numeric codes, passed straight to the native calls in
 * _Driver, so each member's value must match what the driver expects. Status counts upward from Ok
 * = 0 in declaration order, so inserting a member shifts every later code.
 */
using System;

namespace Torvavel.LocalNetV3.Shared.IO.FTDI {
	/// <summary>
	/// Drivers constats
	/// </summary>
	public class Consts {
		public enum Status : uint {
			Ok = 0, 
			InvalidHandle,
			DeviceNotFound,
			DeviceNotOpened, 
			IOError,
			InsufficientResources,
			InvalidParameter,
			InvalidBaudRate,
			DeviceNotOpenedForErase,
			DeviceNotOpenedForWrite,
			FailedToWriteDevice,
			EepromReadFailed,
			EepromWriteFailed,
			EepromEraseFailed,
			EepromNotPresent,
			EepromNotProgrammed,
			InvalidArgs,
			OtherErrors	
		}

		public enum WordLength : byte {
			Bits8 = 8,
			Bits7 = 7
		}

		public enum StopBits : byte { 
			StopBit1 = 0,
			StopBit2 = 2
		}

		public enum Partity : byte {
			None = 0,
			Odd = 1,
			Even = 2,
			Mark = 3,
			Space = 4
		}

		[Flags]
		public enum FlowControl : uint {
			None = 0,
			RtsCts = 0x0100,
			DtrDsr = 0x0200,
			XonXoff = 0x0400
		}

		[Flags]
		public enum Purge : byte {
			Rx = 1,
			Tx = 2
		}

		public enum Device : uint {
			Device232BM = 0,
			Device232AM = 1,
			Device100AX = 2,
			DeviceUnknown = 3
		}

		/// <summary>
		/// The high bits choose the listing mode and the low bits choose which text to return or
		/// match; _Driver combines one of each.
		/// </summary>
		[Flags]
		public enum Flags : uint {
			SerialNumber = 1,
			Description = 2,
			ListNumberOnly = 0x80000000,
			ListByIndex = 0x40000000,
			ListAll = 0x20000000
		}

		public enum EventMask : byte {
			RxChar = 1,
			ModemStatus = 2
		}
	}
}
