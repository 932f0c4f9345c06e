/*
 * Frames each LnMessage into a shared FIFO byte stream as a start byte, then sender, receiver,
 * message id, data bytes and checksum, all escaped, then an end byte. Add appends one frame and
 * GetBytes takes everything buffered so far; both lock the instance so a read never sees half a
 * frame.
 */
using System.IO;
using Torvavel.LocalNetV3.Shared.Algorithms;
using Torvavel.LocalNetV3.Shared.IO;

namespace Torvavel.LocalNetV3.Shared
{
    class LnMessageEncoder
    {
        public const int MAX_BS_LEN = 1;
        public const int MAX_BE_LEN = 1;
        public const int MAX_CRC_LEN = 2;
        public const int MAX_LNMESSAGE_LEN = 13;
        public const int MAX_MSG_LEN = 17;

        public LnMessageEncoder(int bufSize)
        {
            ms = new FIFOMemoryStream(bufSize);
        }

        public LnMessageEncoder()
        {
            ms = new FIFOMemoryStream(512);
        }        

        public void Add(LnMessage msg)
        {                   
            lock (this)
            {
                // A fresh checksum per frame covers sender, receiver, message id and data only;
                // the start and end bytes and the checksum byte itself are never fed into it.
                Crc8 crc = new Crc8();
                //bs
                ms.WriteByte(LnMessage.BS);
                //sender
                writeByte(ms, crc, msg.Sender);
                //receiver
                writeByte(ms, crc, msg.Receiver);
                //msgId
                writeByte(ms, crc, msg.MsgId);
                //data
                for (int i=0; i<msg.Data.Count; ++i)
                {
                    writeByte(ms, crc, msg.Data[i]);
                }
                //crc
                writeByte(ms, crc.Crc);
                //be
                ms.WriteByte(LnMessage.BE);                
            }            
        }

        public byte[] GetBytes()
        {
            byte[] data;
            lock (this)
            {
                // An empty buffer yields a zero-length array, not null.
                if (ms.Length > 0)
                {
                    data = new byte[ms.Length];
                    ms.Read(data, 0, data.Length);
                }
                else
                {
                    data = new byte[0];
                }
            }
            return data;
        }

        public long Count
        {
            get { return ms.Length; }
        }

        /// <summary>
        /// The checksum gets the raw byte while the stream gets its escaped form, so a receiver
        /// must unescape before checking it.
        /// </summary>
        private void writeByte(Stream str, Crc8 crc, byte b)
        {
            writeByte(str, b);
            crc.Add(b);
        }

        /// <summary>
        /// BS, BE and AESC inside a frame become two bytes starting with AESC, so BS and BE appear
        /// unescaped only as frame delimiters; for example an AESC data byte is written as AESC
        /// AESC.
        /// </summary>
        private void writeByte(Stream str, byte b)
        {
            switch (b)
            {
                case LnMessage.BS:
                    str.WriteByte(LnMessage.AESC);
                    str.WriteByte((byte)0x1C);
                    break; 
                case LnMessage.BE:
                    str.WriteByte(LnMessage.AESC);
                    str.WriteByte((byte)0x1D);
                    break; 
                case LnMessage.AESC:
                    str.WriteByte(LnMessage.AESC);
                    str.WriteByte(LnMessage.AESC);
                    break;
                default:
                    str.WriteByte(b);
                    break;
            }    
        }

        private FIFOMemoryStream ms;
    }
}
