/*
 * Serializes an object field by field in the order of the fields' unmanaged layout offsets, and
 * rebuilds it the same way without running a constructor. Each type is analysed once into a cached
 * table. The table holds the type's serializable fields, sorted with Marshal.OffsetOf, plus a
 * formatter and options for each field. GetSerializedSize, Serialize and Deserialize all walk that
 * table by index and hand each field to its formatter. A type whose layout yields no offsets fails
 * with a SerializationException while the table is built.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using Torvavel.LocalNetV3.Shared.Conversion;

namespace Torvavel.LocalNetV3.Shared.IO.Serialization
{
	public class ObjectFormatter : Formatter
	{
		public static ObjectFormatter Instance = new ObjectFormatter();
		/// <summary>
		/// Per-type tables keyed by Type; GetSerializationInfo builds an entry on first request,
		/// and nothing here removes it.
		/// </summary>
		private static Hashtable typeInfos = new Hashtable(10);

		/// <summary>
		/// Sums the fixed size each field's formatter reports, and any -1 makes the whole result
		/// -1. Example: fields of 4 and 2 bytes give 6, but if the second reported -1 the loop
		/// would stop and return -1. A type with no serializable fields gives 0.
		/// </summary>
		public int GetSerializedSize(Type type) 
		{
			int size = 0;

			TypeSerializationInfo info = GetSerializationInfo(type);
			
			for(int index = 0; index < info.memberFormatter.Length; index++)
			{
				Formatter f = info.memberFormatter[index];
				
				int memberSize = f.GetSerializedSize(((FieldInfo)info.members[index]).FieldType);

				if (memberSize == -1)
				{
					size = -1;
					break;
				}
				else
				{
					size += memberSize;
				}
			}

			return size;
		}

		public void Serialize(EndianBinaryWriter writer, Type type, object value, FormatterAttribute options)
		{
			TypeSerializationInfo info = GetSerializationInfo(type);
			// GetObjectData returns values in the order of info.members, so each index lines up
			// with memberFormatter and memberFormatterOptions.
			object[] objectData = FormatterServices.GetObjectData(value, info.members);
	        
			for (int index = 0; index < objectData.Length; ++index)
			{
				try
				{
					Type memberType = ((FieldInfo)info.members[index]).FieldType;
					info.memberFormatter[index].Serialize(writer, memberType, objectData[index], info.memberFormatterOptions[index]);
				}
				catch(Exception ex)
				{
					// Names the failing field; bytes of earlier fields may already be in the
					// writer.
					throw new SerializationException(string.Format("Error serializing {0} in type {1}.", info.members[index].Name, type.Name), ex);
				}
			}
		}

		public object Deserialize(EndianBinaryReader reader, Type type, FormatterAttribute options)
		{
			TypeSerializationInfo info = GetSerializationInfo(type);
			object[] objectData = new object[info.members.Length];

			for (int index = 0; index < info.members.Length; ++index)
			{
				try
				{
					Type memberType = ((FieldInfo)info.members[index]).FieldType;

					// make last members optional
					if (reader.BaseStream.Position == reader.BaseStream.Length &&
						info.memberFormatterOptions[index] != null &&
						info.memberFormatterOptions[index].Optional)
					{
						break;
					}
					
					objectData[index] = info.memberFormatter[index].Deserialize(reader, memberType, info.memberFormatterOptions[index]);
				}
				catch(Exception ex)
				{
					throw new SerializationException(string.Format("Error deserializing {0} in type {1}.", info.members[index].Name, type.Name), ex);
				}
			}
        
			// Creates the instance without running any constructor, then assigns its fields from
			// objectData.
			object retValue = FormatterServices.GetUninitializedObject(type);
			FormatterServices.PopulateObjectMembers(retValue, info.members, objectData);
			return retValue;
		}

		internal static TypeSerializationInfo GetSerializationInfo(Type type)
		{
			if (!typeInfos.ContainsKey(type))
			{
				typeInfos[type] = new TypeSerializationInfo(type);
			}

			return (TypeSerializationInfo)typeInfos[type];
		}

		/// <summary>
		/// Cached analysis of one type: members, memberFormatter and memberFormatterOptions are
		/// parallel arrays, one entry per serializable field, in offset order.
		/// </summary>
		internal class TypeSerializationInfo
		{
			public Formatter typeFormatter;
			public FormatterAttribute typeFormatterOptions;
			public MemberInfo[] members;
			public Formatter[] memberFormatter;
			public FormatterAttribute[] memberFormatterOptions;

			public TypeSerializationInfo(Type type) 
			{
				BinaryFormatter.GetDefaultFormatter(type, out typeFormatter, out typeFormatterOptions);

				InitializeMembers(type);
			}

			/// <summary>
			/// Starts from the field type's default formatter. A single FormatterAttribute replaces
			/// that formatter only when its Formatter is set, but it always becomes the options, so
			/// an attribute may carry just Endianness or Optional.
			/// </summary>
			private void GetMemberFormatter(FieldInfo fieldInfo, out Formatter formatter, out FormatterAttribute options)
			{
				formatter = null;
				options = null;

                BinaryFormatter.GetDefaultFormatter(fieldInfo.FieldType, out formatter, out options);
                
				FormatterAttribute[] attrs = (FormatterAttribute[])fieldInfo.GetCustomAttributes(typeof(FormatterAttribute), false);

				if (attrs.Length == 1)
				{
					if (attrs[0].Formatter != null)
					{
						formatter = attrs[0].Formatter;
                    
					}

					options = attrs[0];
				}
				else if (attrs.Length > 1)
				{
					throw new SerializationException(string.Format("To many FormatterAttributes on type {0}", fieldInfo.Name, fieldInfo.DeclaringType.Name));
				}
			}

			private void InitializeMembers(Type type)
			{
				members = FormatterServices.GetSerializableMembers(type);
				try
				{
					// Wire order follows unmanaged offsets, not the order reflection returns; if
					// the comparer throws, the error is reported here.
					Array.Sort(members, new OffsetOfComparer(type));
				}
				catch (Exception ex)
				{
					throw new SerializationException("Class cannot be serialized unless it is marked with Attribute LayoutSequential", ex);
				}

				memberFormatter = new Formatter[members.Length];
				memberFormatterOptions = new FormatterAttribute[members.Length];

				for(int index = 0; index < members.Length; index++)
				{
					FieldInfo fieldInfo = (FieldInfo)members[index];
					GetMemberFormatter(fieldInfo, out memberFormatter[index], out memberFormatterOptions[index]);
				}
			}
		
		}


		/// <summary>
		/// Orders fields by Marshal.OffsetOf within the given type; OffsetOf throws when it can
		/// give no offset for a field of the type.
		/// </summary>
		class OffsetOfComparer : IComparer
		{
			private Type type;

			public OffsetOfComparer(Type type)
			{
				this.type = type;
			}

			public int Compare(object x, object y)
			{
				int result = 0;
				try
				{
					MemberInfo mX = (MemberInfo)x;
					MemberInfo mY = (MemberInfo)y;
					int offX = Marshal.OffsetOf(type, mX.Name).ToInt32();
					int offY = Marshal.OffsetOf(type, mY.Name).ToInt32();

					result = offX.CompareTo(offY);
				}
				catch
				{
					throw new SerializationException(type.ToString()
						+ " cannot be serialized.\r\n"
						+ "You shoul make it a struct or mark it with [StructLayout(LayoutKind.Sequential)] Attribute.\r\n");
				}
				return result;
			}
		}
	}
}
