/*
 * Turns objects into bytes and back over a stream or byte array, with a chosen byte order and text
 * encoding that default to little endian and UTF-8. Every entry point wraps the stream in an
 * endian-aware writer or reader and asks GetDefaultFormatter for a Formatter and its options. It
 * then hands the whole job to that formatter. Serializing takes the type from the value itself,
 * while deserializing needs the type given up front.
 */
using System;
using System.IO;
using System.Text;

using log4net;

using Torvavel.LocalNetV3.Shared.IO;
using Torvavel.LocalNetV3.Shared.Conversion;

namespace Torvavel.LocalNetV3.Shared.IO.Serialization {

	[AttributeUsage(AttributeTargets.Class)]
	class LittleEndianAttribute : Attribute {
		public LittleEndianAttribute() {
		}
	}

	/// <summary>
	/// BinaryFormatter-like class, but for little endian
	/// </summary>
	public class BinaryFormatter {
		public static void Serialize(Stream str, object value) {
			Serialize(str, value, Endianness.LittleEndian, Encoding.UTF8) ;
		}

		public static void Serialize(Stream str, object value, Endianness endianness, Encoding encoding) {
			EndianBitConverter converter;
			// Any value other than BigEndian selects little endian.
			if(endianness == Endianness.BigEndian) {
				converter = EndianBitConverter.Big;
			} else {
				converter = EndianBitConverter.Little;
			}
			EndianBinaryWriter writer = new EndianBinaryWriter(converter, str, encoding);

			// The runtime type is used, so a subclass gets its own formatter rather than that of a
			// declared base type; a null value throws here.
			Type type = value.GetType();
			Formatter formatter;
			FormatterAttribute options;
			// The formatter stays null for unsupported types, so the call below then throws a
			// NullReferenceException.
			GetDefaultFormatter(type, out formatter, out options);			
			formatter.Serialize(writer, type, value, options);
		}

		public static byte[] GetBytes(object value) {
			return GetBytes(value, Endianness.LittleEndian, Encoding.UTF8);
		}

		public static byte[] GetBytes(object value, Endianness endianness, Encoding encoding) {
			byte[] result;
			using(MemoryStream stream = new MemoryStream()) {
				stream.Position = 0;
				BinaryFormatter.Serialize(stream, value, endianness, encoding);
				// ToArray copies the whole buffer regardless of Position.
				result = stream.ToArray();
			}
			return result;
		}

		public static object Deserialize(Stream str, Type type) {
			return Deserialize(str, type, Endianness.LittleEndian, Encoding.UTF8);
		}

		public static object Deserialize(Stream str, Type type, Endianness endianness, Encoding encoding) {
			EndianBitConverter converter;
			if(endianness == Endianness.BigEndian) {
				converter = EndianBitConverter.Big;
			} else {
				converter = EndianBitConverter.Little;
			}
			EndianBinaryReader reader = new EndianBinaryReader(converter, str, encoding);

			Formatter formatter;
			FormatterAttribute options;
			GetDefaultFormatter(type, out formatter, out options);

			return formatter.Deserialize(reader, type, options);
		}

		public static object FromBytes(byte[] data, Type type) {
			return FromBytes(data, type, Endianness.LittleEndian, Encoding.UTF8);
		}

		public static object FromBytes(byte[] data, Type type, Endianness endianness, Encoding encoding) {
			MemoryStream str = new MemoryStream(data);
			return Deserialize(str, type, endianness, encoding);
		}

		public static void GetDefaultFormatter(Type type, out Formatter formatter, out FormatterAttribute options) {
			formatter = null;
			options = null;
			TypeCode typeCode = Type.GetTypeCode(type);
			switch(Type.GetTypeCode(type)) {
			// Enums report the type code of their underlying integer, so an enum over int or byte
			// goes to PrimitiveTypeFormatter rather than here.
			case TypeCode.Object:
				if(type.IsArray) {
					formatter = ArrayFormatter.Instance;
				} else if(type.IsValueType || type.IsClass) {
					//search for a custom formatter
					GetObjectFormatter(type, out formatter, out options);
					//use default formatter
					if(formatter == null) {
						// Options only come from a custom formatter's attribute, so the default
						// formatter gets none.
						formatter = ObjectFormatter.Instance;
						options = null;
					}
				}
				// Object types that are neither arrays, value types nor classes, such as
				// interfaces, reach this break with formatter still null.
				break;
			case TypeCode.Boolean:
			case TypeCode.Byte:
			case TypeCode.Int16:
			case TypeCode.UInt16:
			case TypeCode.Int32:
			case TypeCode.UInt32:
			case TypeCode.Int64:
			case TypeCode.UInt64:
			case TypeCode.String:
				// SByte, Char, Single, Double, Decimal and DateTime are not listed and fall to the
				// default branch.
				formatter = PrimitiveTypeFormatter.Instance;
				break;
			default:
				// Debug.Fail only acts in DEBUG builds; otherwise this branch returns with
				// formatter null.
				System.Diagnostics.Debug.Fail("Cannot deserialize object of type: " + type);
				break;
			}
		}

		public static void GetObjectFormatter(Type type, out Formatter formatter, out FormatterAttribute options) {
			formatter = null;
			options = null;
			// Inherit is false, so a FormatterAttribute on a base class is not applied to derived
			// types.
			FormatterAttribute[] userFormatters = (FormatterAttribute[])type.GetCustomAttributes(typeof(FormatterAttribute), false);
			if(userFormatters.Length == 1) {
				// The attribute instance both supplies the formatter and serves as the options
				// passed to it.
				formatter = userFormatters[0].Formatter;
				options = userFormatters[0];
			} else if(userFormatters.Length > 1) {
				throw new Exception(string.Format("To many FormatterAttributes on type {0}", type.Name));
			}
		}
	}
}
