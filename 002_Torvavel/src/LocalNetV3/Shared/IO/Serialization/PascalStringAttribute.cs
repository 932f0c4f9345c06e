using System.Text;

namespace Torvavel.LocalNetV3.Shared.IO.Serialization
{


	/// <summary>
	///     Fields tagged with this attribute will be serialized as 'pascal string'.
	///     A pascal string consists of a length field (size is determined by the
	///     'CountSize' property) followed by the string data, encoded with the
	///     'Encoding' property (UTF8 by default).
	/// </summary>
	/// <example>
	///     [PascalString(CountSize = CountSize.Word)]
	///     public string Test;
	/// </example>
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class PascalStringAttribute : FormatterAttribute
	{
		// Using this constructor sets the default count size,
		// which is equal to 1.
		public PascalStringAttribute()
		{
			// Formatter, count size and encoding all start at their defaults here; the attribute
			// properties can override each one afterwards.
			Formatter = PascalStringFormatter.Instance;
			countSize = CountSize.Byte;
			encoding = Encoding.UTF8;

			// This switch only ever sees Byte, so MaxCount starts at 255. Assigning CountSize
			// later does not change it, so assign MaxCount too when it matters.
			switch (countSize)
			{
				case CountSize.Byte:
					maxCount = 255;
					break;
				case CountSize.Word:
					maxCount = 65535;
					break;
				case CountSize.DoubleWord:
					maxCount = uint.MaxValue;
					break;
			}
		}

		public CountSize CountSize
		{
			get { return countSize; }

			set { countSize = value; }
		}

		public Encoding Encoding
		{
			get { return encoding; }

			set { encoding = value; }
		}

		public uint MaxCount
		{
			get { return maxCount; }
			set { maxCount = value; }
		}

		private CountSize countSize;
		private uint maxCount;
		private Encoding encoding;
	}
}
