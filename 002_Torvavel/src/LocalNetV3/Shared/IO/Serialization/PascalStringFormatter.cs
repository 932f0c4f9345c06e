using System;

namespace Torvavel.LocalNetV3.Shared.IO.Serialization
{
	internal class PascalStringFormatter : Formatter
	{
		public static PascalStringFormatter Instance = new PascalStringFormatter();

		public int GetSerializedSize(Type type)
		{
			//The length of the string is not known in advance.
			return -1;
		}

		public void Serialize(EndianBinaryWriter writer, Type type, object obj, FormatterAttribute options)
		{
			//Cast to a string; because of method resolution, the runtime will use the
			//implementation of the EndianBinaryWriter.Write that handles strings.
			String str = (String)obj;
			// A null string is written as an empty one, so only a zero count goes out.
			if (str == null)
				str = "";
			CountSize countSize = CountSize.Byte;
			//Just to be typesafe, make sure the options are the right ones for this formatter.
			var pascalOptions = (object) options as PascalStringAttribute;
			if (options != null) {
				countSize = pascalOptions.CountSize;
			}

			byte[] bytes = writer.Encoding.GetBytes(str);
			switch (countSize)
			{
				case CountSize.Byte:
					// Encoded lengths above the count type cannot be represented and are rejected.
					if (bytes.Length > byte.MaxValue)
						throw new ArgumentException("String is too long for a byte count.", "obj");
					writer.Write((byte)bytes.Length);
					break;
				case CountSize.Word:
					if (bytes.Length > ushort.MaxValue)
						throw new ArgumentException("String is too long for a word count.", "obj");
					writer.Write((ushort)bytes.Length);
					break;
				case CountSize.DoubleWord:
					writer.Write((uint)bytes.Length);
					break;
			}
			writer.Write(bytes);
		}

		public object Deserialize(EndianBinaryReader reader, System.Type type, FormatterAttribute options)
		{
			int length = 0;
			
			CountSize countSize = CountSize.Byte;
			//Just to be typesafe, make sure the options are the right ones for this formatter.
			var pascalOptions = (object) options as PascalStringAttribute;
			if (options != null) {
				countSize = pascalOptions.CountSize;
			}

			//Read the length of the encoded
			//string in bytes
			switch( countSize )
			{
				case CountSize.Byte:
					length = reader.ReadByte();
					break;
				case CountSize.Word:
					length = reader.ReadUInt16();
					break;
				case CountSize.DoubleWord:
	    			// Counts of 2^31 and above turn negative when cast to int.
	    			length = (int)reader.ReadUInt32();
					break;
			}
	 
			//Get the string by passing the length
			// and receiving the string back.
			String result = reader.Encoding.GetString(reader.ReadBytes(length));
			// Trailing and leading NUL padding inside the counted bytes is removed from the
			// result.
			return result.Trim(new []{'\0'});
		}
	}
}
