/*
 * Turns up to four hex byte strings into integers: callers set Byte0 to Byte3, optionally choose
 * byte order, then read toInt, toSigned16 or toSigned8. Clear empties the bytes and restores
 * big-endian order so the object can be reused.
 */
using System;

namespace Torvavel.Solar.DatCom.Utils
{
	public class Hex2Dez
	{
		private string m_byte0 = "";
		private string m_byte1 = "";
		private string m_byte2 = "";
		private string m_byte3 = "";

        private bool _bigEndian = true;

		public Hex2Dez()
		{
		}

		public string Byte0
		{
			get { return m_byte0; }
			set 
			{ 
				// Pads to two digits so concatenation keeps byte boundaries, e.g. "A" becomes
				// "0A"; null clears the byte, and longer text is kept as is and shifts the other
				// bytes.
				if (value != null)
				{
					m_byte0 = value.PadLeft(2, '0'); 
				} 
				else 
				{
					m_byte0 = "";
				}
			}
		}

		public string Byte1
		{
			get { return m_byte1; }
			set 
			{ 
				if (value != null)
				{
					m_byte1 = value.PadLeft(2, '0'); 
				} 
				else 
				{
					m_byte1 = "";
				}
			}
		}

		public string Byte2
		{
			get { return m_byte2; }
			set 
			{ 
				if (value != null)
				{
					m_byte2 = value.PadLeft(2, '0'); 
				} 
				else 
				{
					m_byte2 = "";
				}
			}
		}

		public string Byte3
		{
			get { return m_byte3; }
			set 
			{ 
				if (value != null)
				{
					m_byte3 = value.PadLeft(2, '0'); 
				} 
				else 
				{
					m_byte3 = "";
				}
			}
		}

        public bool BigEndian
        {
            set { _bigEndian = value; }
        }

		public void Clear()
		{
			m_byte0 = "";
			m_byte1 = "";
			m_byte2 = "";
			m_byte3 = "";
            _bigEndian = true;
		}

		public Int64 toInt()
		{
			Int64 c = 0;
			try 
			{
                // Empty bytes add nothing, e.g. Byte0 "01" and Byte1 "02" give 0x0102 = 258
                // big-endian and 0x0201 = 513 little-endian; eight digits fit in Int64, so
                // "FFFFFFFF" stays positive at 4294967295.
                if (_bigEndian)
                {
                    c = Convert.ToInt64(m_byte0 + m_byte1 + m_byte2 + m_byte3, 16);
                }
                else
                {
                    c = Convert.ToInt64(m_byte3 + m_byte2 + m_byte1 + m_byte0, 16);
                }
			} 
			catch (Exception e) 
			{
				throw new Exception("Fehler in Hex2Dez.toInt: " +
					"b0:" + m_byte0 + 
					" b1:" + m_byte1 + 
					" b2:" + m_byte2 + 
					" b3:" + m_byte3 + 
					"Message: " + e.Message);
			}

			return c;
		}

		public sbyte toSigned8()
		{
			sbyte c = 0;
			try 
			{
					// Uses Byte0 alone and ignores byte order; "FF" gives -1.
					c = Convert.ToSByte(m_byte0, 16);
			} 
			catch (Exception e) 
			{
				throw new Exception("Fehler in Hex2Dez.toSigned8: " +
					"b0:" + m_byte0 + 
					" b1:" + m_byte1 + 
					" b2:" + m_byte2 + 
					" b3:" + m_byte3 + 
					" Message: " + e.Message);
			}

			return c;
		}


		public int toSigned16()
		{
			int c = 0;
			try 
			{
                if (_bigEndian)
                {
                    // Int16 parsing reads the top bit as the sign, e.g. Byte0 "FF" and Byte1 "FE"
                    // give -2 big-endian and 0xFEFF = -257 little-endian.
                    c = Convert.ToInt16(m_byte0 + m_byte1, 16);
                }
                else
                {
                    c = Convert.ToInt16(m_byte1 + m_byte0, 16);
                }
			} 
			catch (Exception e) 
			{
				throw new Exception("Fehler in Hex2Dez.toSigned16: " +
					"b0:" + m_byte0 + 
					" b1:" + m_byte1 + 
					" b2:" + m_byte2 + 
					" b3:" + m_byte3 + 
					" Message: " + e.Message);
			}

			return c;
		}

	}
}
