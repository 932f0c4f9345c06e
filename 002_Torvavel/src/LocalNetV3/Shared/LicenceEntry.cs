/*
 * A serializable value type holding one licence record: mask, data, name, order number and usage.
 */
using System;

namespace Torvavel.LocalNetV3.Shared
{
	[Serializable]
	public struct LicenceEntry
	{
		public LicenceEntry(int mask, int data, String name, String orderNo, int usage)
		{
			Mask = mask;
			Data = data;
			Name = name;
			OrderNo = orderNo;
			Usage = usage;
		}
		public override string ToString()
		{
			// Mask and Data print as uppercase hex, so a Mask of 255 gives "FF".
			return string.Format("{0:X}, {1:X}, {2}, {3}, {4}", Mask, Data, Name, OrderNo, Usage);
		}
		public int Mask;
		public int Data;
		public string Name;
		public string OrderNo;
		public int Usage;
	}
}
