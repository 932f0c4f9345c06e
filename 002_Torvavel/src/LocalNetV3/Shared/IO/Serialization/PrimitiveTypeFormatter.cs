/*
 * Maps a type's TypeCode to one fixed-width write or read on EndianBinaryWriter or
 * EndianBinaryReader, so numbers take the byte order of that object's converter. Strings go to
 * PascalStringFormatter, and any other TypeCode throws NotSupportedException. GetSerializedSize
 * gives the widths these writes take.
 */
using System;

namespace Torvavel.LocalNetV3.Shared.IO.Serialization
{
	/// <summary>
	/// Formatter for bool, byte, the 16/32/64 bit integers and strings (BinaryFormatter picks it
	/// by TypeCode). Numbers use the writer's byte order; strings are written as Pascal strings
	/// (see PascalStringFormatter).
	/// </summary>
	public class PrimitiveTypeFormatter : Formatter
	{
		/// <summary>
		/// The class holds no other fields, so this one instance can serve every caller.
		/// </summary>
		public static readonly PrimitiveTypeFormatter Instance = new PrimitiveTypeFormatter();

		/// <summary>
		/// Bytes a value of type takes; -1 for strings, whose length is not fixed.
		/// </summary>
		public int GetSerializedSize(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean:
				case TypeCode.Byte:
					return 1;
				case TypeCode.Int16:
				case TypeCode.UInt16:
					return 2;
				case TypeCode.Int32:
				case TypeCode.UInt32:
					return 4;
				case TypeCode.Int64:
				case TypeCode.UInt64:
					return 8;
				// -1 also comes back for every type this formatter cannot handle, so -1 alone does
				// not mean the type is a string.
				default:
					return -1;
			}
		}

		public void Serialize(EndianBinaryWriter writer, Type type, object value, FormatterAttribute options)
		{
			// The casts unbox, so value must be boxed as exactly the type's kind: for example, an
			// int boxed for a UInt16 type throws InvalidCastException.
			switch (Type.GetTypeCode(type))
			{
				// A bool goes out as one byte, 1 or 0; ReadBoolean reads any nonzero byte as true.
				case TypeCode.Boolean: writer.Write((bool)value); break;
				case TypeCode.Byte: writer.Write((byte)value); break;
				case TypeCode.Int16: writer.Write((short)value); break;
				case TypeCode.UInt16: writer.Write((ushort)value); break;
				case TypeCode.Int32: writer.Write((int)value); break;
				case TypeCode.UInt32: writer.Write((uint)value); break;
				case TypeCode.Int64: writer.Write((long)value); break;
				case TypeCode.UInt64: writer.Write((ulong)value); break;
				case TypeCode.String: PascalStringFormatter.Instance.Serialize(writer, type, value, options); break;
				default: throw new NotSupportedException("Cannot serialize type " + type);
			}
		}

		public object Deserialize(EndianBinaryReader reader, Type type, FormatterAttribute options)
		{
			// Each result comes back boxed as the read type; a stream that ends too early throws
			// EndOfStreamException from the reader.
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: return reader.ReadBoolean();
				case TypeCode.Byte: return reader.ReadByte();
				case TypeCode.Int16: return reader.ReadInt16();
				case TypeCode.UInt16: return reader.ReadUInt16();
				case TypeCode.Int32: return reader.ReadInt32();
				case TypeCode.UInt32: return reader.ReadUInt32();
				case TypeCode.Int64: return reader.ReadInt64();
				case TypeCode.UInt64: return reader.ReadUInt64();
				case TypeCode.String: return PascalStringFormatter.Instance.Deserialize(reader, type, options);
				default: throw new NotSupportedException("Cannot deserialize type " + type);
			}
		}
	}
}
