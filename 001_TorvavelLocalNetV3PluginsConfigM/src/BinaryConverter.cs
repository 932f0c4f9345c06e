/*
 * Reads primitive values from a byte array at a given offset. Each method returns how many bytes
 * it consumed, so a parser can chain calls by adding the result to a running offset.
 */
using System;
using System.Text;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    public static class BinaryConverter
    {
        public static int ToByte(byte[] data, int offset, out byte value)
        {
            value = data[offset];
            return 1;
        }

        /// <summary>
        /// BitConverter reads in the platform's byte order, so two-byte fields are decoded using
        /// the machine's endianness.
        /// </summary>
        public static int ToUInt16(byte[] data, int offset, out ushort value)
        {
            value = BitConverter.ToUInt16(data, offset);
            return 2;
        }

        public static int ToInt16(byte[] data, int offset, out short value)
        {
            value = BitConverter.ToInt16(data, offset);
            return 2;
        }

        /// <summary>
        /// Reads one length byte, then that many ASCII bytes; for example, a length of 5 yields a
        /// 5-character string and returns 6.
        /// </summary>
        public static int ToPascalString(byte[] data, int offset, out string value)
        {
            byte length = data[offset];
            value = System.Text.Encoding.ASCII.GetString(data, offset + 1, length);
            return length + 1;
        }
    }
}
