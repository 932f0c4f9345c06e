/*
 * Describes how an array's count or byte length is laid out. Also defines the contract a pluggable
 * serializer implements to write, read and report the size of a value of a given type through
 * endian-aware readers and writers.
 */
using System;
using Torvavel.LocalNetV3.Shared.Conversion;

namespace Torvavel.LocalNetV3.Shared.IO.Serialization
{
	public enum ArrayType
	{
		ByteElementCount,
		WordElementCount,
		DoubleWordElementCount,
		ByteLength,
		ElementCount7BitEncoded,
		ByteLength7BitEncoded
	}

	public enum CountSize
	{
		Byte,
		Word,
		DoubleWord
	}

	public interface Formatter
	{
		void Serialize(EndianBinaryWriter writer, Type type, object value, FormatterAttribute options);

		object Deserialize(EndianBinaryReader reader, Type type, FormatterAttribute options);

		int GetSerializedSize(Type type);
	}
}
