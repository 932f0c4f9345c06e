using System;
using System.Collections;

namespace Torvavel.LocalNetV3.Shared.IO.Serialization
{
	/// <summary>
	/// Formatter class for array types.
	/// </summary>
	public class ArrayFormatter : Formatter
	{
		/// <summary>
		/// Singleton used to avoid multiple instances.
		/// </summary>
		public static ArrayFormatter Instance = new ArrayFormatter();

		/// <summary>
		/// Gets the serialized size.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public int GetSerializedSize(Type type)
		{
			// array type is unknown
			return -1;
		}

		/// <summary>
		/// Serializes the array.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="arrType"></param>
		/// <param name="obj"></param>
		/// <param name="options"></param>
		public void Serialize(EndianBinaryWriter writer, Type arrType, object obj, FormatterAttribute options) {
			// The object must implement IList, so arrays and list types are both accepted.
			IList arr = (IList)obj;
			
			Formatter formatter;
			FormatterAttribute attrib;
			GetElementFormatter(arrType, options, out formatter, out attrib);
			
			Type elementType = GetElementType(arrType, options);
			
			// A negative size means elements have no fixed size, which rules out the byte-length
			// prefixes.
			int elementSize = formatter.GetSerializedSize(elementType);
			
			// Without an ArrayAttribute the prefix is the element count as a 7-bit encoded int.
			ArrayType countType = ArrayType.ElementCount7BitEncoded;
			if (options != null && options is ArrayAttribute) {
				countType = ((ArrayAttribute)options).CountType;
			}
			
			switch (countType) {
				case ArrayType.ByteElementCount :
					// The cast truncates silently: 300 elements would be written as a count of 44.
					writer.Write((byte) arr.Count);
					break;
				case ArrayType.WordElementCount :
					writer.Write((ushort) arr.Count);
					break;
				case ArrayType.DoubleWordElementCount :
					writer.Write((uint) arr.Count);
					break;
				case ArrayType.ElementCount7BitEncoded :
					writer.Write7BitEncodedInt(arr.Count);
					break;
				case ArrayType.ByteLength :
					if (elementSize >= 0) {
						// Also truncated to one byte: 100 four-byte elements give 400, written as
						// 144.
						writer.Write((byte) (arr.Count * elementSize));
					} else {
						throw new Exception("Cannot write Length for object of unknown size.");
					}
					break;
				case ArrayType.ByteLength7BitEncoded :
					if (elementSize >= 0) {
						writer.Write7BitEncodedInt(arr.Count * elementSize);
					} else {
						throw new Exception("Cannot write Length for object of unknown size.");
					}
					break;
			}

			// Elements follow the prefix with no separators, so the reader relies on the prefix to
			// know where the array ends.
			foreach (object item in arr) {
				formatter.Serialize(writer, elementType, item, attrib);
			}
		}

		/// <summary>
		/// Deserializes the array.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="arrType"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		public object Deserialize(EndianBinaryReader reader, Type arrType, FormatterAttribute options) {
			// element type
			Type elementType = arrType.GetElementType();

			// count and length to initialize
			int count = -1;
			int length = -1;

			// read count or length
			ArrayType countType = ArrayType.ElementCount7BitEncoded;
			if (options != null && options is ArrayAttribute) {
				countType = ((ArrayAttribute)options).CountType;
			}
			
			// Only one of count or length is set; both stay -1 for an unrecognised count type, and
			// then null is returned.
			switch (countType) {
				case ArrayType.ByteElementCount :
					count = reader.ReadByte();
					break;
				case ArrayType.WordElementCount :
					count = reader.ReadUInt16();
					break;
				case ArrayType.DoubleWordElementCount :
					uint dwCount = reader.ReadUInt32();
					// Counts above int.MaxValue would turn negative when cast, so they are
					// rejected.
					if (dwCount > (uint)int.MaxValue) {
						throw new Exception("Element count " + dwCount + " exceeds the maximum array size.");
					}
					count = (int)dwCount;
					break;
				case ArrayType.ElementCount7BitEncoded :
					count = reader.Read7BitEncodedInt();
					break;
				case ArrayType.ByteLength :
					length = reader.ReadByte();
					break;
				case ArrayType.ByteLength7BitEncoded :
					length = reader.Read7BitEncodedInt();
					break;
				
			}
			
			// get formatter for element type
			Formatter formatter;
			FormatterAttribute attrib;
			GetElementFormatter(arrType, out formatter, out attrib);

			Array arr = null;
			// A count of 0 still produces an empty array rather than null.
			if (count >= 0) {
				// array size is known

				// elements are collected as they are read, so the storage grows
				// with the data actually present in the stream
				ArrayList items = new ArrayList(GetInitialCapacity(reader, count));
				
				// deserialize elements
				for (int i = 0; i < count; ++i) {
					object v = formatter.Deserialize(reader, elementType, attrib);
					items.Add(v);
				}
				
				// array that will be returned
				arr = items.ToArray(elementType);
			} else if (length >= 0) {
				// length in bytes is known

				ArrayList list = new ArrayList();
				long start = reader.BaseStream.Position;
				
				// Reads whole elements until the consumed bytes reach the length; the last element
				// may overrun it, since no check stops it mid-element.
				while (reader.BaseStream.Position - start < length) {
					object v = formatter.Deserialize(reader, elementType, attrib);
					list.Add(v);
				}
				
				arr = list.ToArray(elementType);
			}

			return arr;
		}

		/// <summary>
		/// Writes the count elements or the number of bytes for the array to the writer.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="arrType"></param>
		/// <param name="count"></param>
		/// <param name="options"></param>
		protected virtual void WriteCount(EndianBinaryWriter writer, Type arrType, int count, FormatterAttribute options) {
		}
		
		/// <summary>
		/// Reads the count for the array.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="arrType"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected virtual int ReadCount(EndianBinaryReader reader, Type arrType, FormatterAttribute options) {
			return reader.Read7BitEncodedInt();
		}

		
		private static int GetInitialCapacity(EndianBinaryReader reader, int count) {
			System.IO.Stream stream = reader.BaseStream;
			if (!stream.CanSeek) {
				return 0;
			}
			// Clamped at zero in case Position lies beyond Length.
			long remaining = Math.Max(stream.Length - stream.Position, 0);
			return (int)Math.Min(remaining, (long)count);
		}
		
		private void GetElementFormatter(Type arrType, out Formatter formatter, out FormatterAttribute options) {
			GetElementFormatter(arrType, null, out formatter, out options);
		}
		
		private void GetElementFormatter(Type arrType, FormatterAttribute arrOptions, out Formatter formatter, out FormatterAttribute options) {
			formatter = null;
			options = null;
			
			Type elementType = null;
			// An ArrayAttribute on the array may override the element type; otherwise it comes
			// from arrType.
			if (arrOptions != null && arrOptions is ArrayAttribute) {
				ArrayAttribute attrib = (ArrayAttribute)arrOptions;
				elementType = attrib.ElementType;
			}
			
			if (elementType == null) {
				elementType = arrType.GetElementType();
			}
			
			if (elementType == null) {
				throw new Exception("Unknown element type for array " + arrType.Name);
			}
			
			// The element formatter and its options come only from the default registered for the
			// element type.
			BinaryFormatter.GetDefaultFormatter(elementType, out formatter, out options);
		}
		
		/// <summary>
		/// Gets the element type.
		/// </summary>
		/// <param name="arrType"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		protected Type GetElementType(Type arrType, FormatterAttribute options) {
			Type t = null;
			
			// An ArrayAttribute may override the element type written; otherwise the array's own
			// element type is used.
			if (options != null && options is ArrayAttribute) {
				ArrayAttribute a = (ArrayAttribute)options;
				if (a.ElementType != null) {
					t = a.ElementType;
				}
			}
			
			if (t == null) {
				t = arrType.GetElementType();
			}
			
			if (t == null) {
				// In release builds this returns null instead of throwing.
				System.Diagnostics.Debug.Fail("Unknown array type for: " + arrType);
			}
			
			return t;
		}
	}
}
