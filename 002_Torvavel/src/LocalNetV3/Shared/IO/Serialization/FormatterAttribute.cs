/*
 * Per-field serialization settings: a replacement formatter, a byte order and an Optional flag,
 * which ObjectFormatter passes to that field's formatter as its options.
 */
using System;
using Torvavel.LocalNetV3.Shared.Conversion;

namespace Torvavel.LocalNetV3.Shared.IO.Serialization
{
	[AttributeUsage(AttributeTargets.Field)]
	public class FormatterAttribute : Attribute
	{
		private Formatter formatter;
		private Endianness endianness;
		private bool optional;

		public FormatterAttribute()
		{
		}

		public Formatter Formatter
		{
			get { return formatter; }

			set { formatter = value; }
		}

		public Endianness Endianness
		{
			get { return endianness; }

			set { endianness = value; }
		}

		/// <summary>
		/// Only ObjectFormatter.Deserialize reads this flag, and there it lets the stream end
		/// before this field.
		/// </summary>
		public bool Optional
		{
			get { return optional; }

			set { optional = value; }
		}
	}
}
