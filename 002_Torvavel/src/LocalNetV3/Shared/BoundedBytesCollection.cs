using System;
using System.Collections.ObjectModel;

namespace Torvavel.LocalNetV3.Shared
{
    /// <summary>
    ///   Collection of byte with bounded maximum size.
    /// </summary>
    [Serializable]
    public class BoundedBytesCollection
    {
        /// <summary>
        /// The buffer is allocated once at maxDataLength and never grows. Only the first dataLength
        /// bytes are content; bytes beyond that remain from earlier adds or a Clear.
        /// </summary>
        private byte[] data;
        private int dataLength = 0;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="maxDataLength">Maximale Länge des Datensatzes.</param>
        public BoundedBytesCollection(int maxDataLength)
        {
            // Capacity is fixed here. An Add past it throws DataOverflowException instead of
            // growing the buffer.
            data = new byte[maxDataLength];
        }

        /// <summary>
        /// Leeren.
        /// </summary>
        public void Clear()
        { dataLength = 0; }

        /// <summary>
        /// Number of actual bytes in the collection.
        /// </summary>
        public int Count
        { get { return dataLength; } }

        /// <summary>
        ///   Maximum number of bytes allowed within the collection.
        /// </summary>
        public int MaxCount
        { get { return data.Length; } }

        /// <summary>
        ///   Underlying byte array.
        /// </summary>
        public byte[] Bytes
        { get { return data; } }

        /// <summary>
        ///   Storage of underlying byte array.
        /// </summary>
        /// <returns>Copy of underlying bytes in a array.</returns>
        public byte[] ToArray()
        {
            // Only the used part is copied. For example, capacity 64 with 10 bytes added gives a
            // 10-byte array, and an empty collection gives an empty array, whereas Bytes returns
            // the whole buffer.
            byte[] bytes = new byte[dataLength];
            Buffer.BlockCopy(data, 0, bytes, 0, dataLength);
            return bytes;
        }

        /// <summary>
        ///   Returns the single byte at index.
        /// </summary>
        public byte this[int index]
        {
            get
            {
                if ((index < 0) || (index > dataLength))
                    throw new IndexOutOfRangeException();
                return data[index];
            }
        }

        /// <summary>
        ///   Adds an array of bytes to the collection.
        /// </summary>
        /// <param name="bytes">Bytes to add.</param>
        public void Add(params byte[] bytes)
        { Add(bytes, 0, bytes.Length); }

        /// <summary>
        /// Adds another BoundedBytesCollection.
        /// </summary>
        /// <param name="boundedBytes"></param>
        public void Add(BoundedBytesCollection boundedBytes)
        { Add(boundedBytes.data, 0, boundedBytes.dataLength); }

        /// <summary>
        ///   Adds array of bytes at given start index to the collection.
        /// </summary>
        /// <param name="bytes">Bytes to add.</param>
        /// <param name="offset">Start index.</param>
        /// <param name="count">Number of bytes to add.</param>
        public void Add(byte[] bytes, int offset, int count)
        {
            // A negative count throws. A zero count is a no-op, so an empty array adds nothing and
            // skips the capacity check.
            if (count < 0)
                throw new ArgumentException("Count should be >= 0.");
            if (count > 0)
            {
                // The check runs before copying, so a rejected Add leaves both the content and
                // Count unchanged.
                checkCanAdd(count);

                // Appends after the current end. offset and count must lie within bytes, or
                // BlockCopy throws.
                Buffer.BlockCopy(bytes, offset, data, dataLength, count);
                dataLength += count;
            }
        }

        /// <summary>
        ///   Returns true if all contents in two instances are equal.
        /// </summary>
        /// <param name="obj">Intance to compare with.</param>
        /// <returns>True if equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            bool ret = false;
            BoundedBytesCollection dat = obj as BoundedBytesCollection;
            if (dat != null)
            {
                // Only the used bytes are compared, so capacity and leftover bytes beyond Count do
                // not affect equality.
                ret = dat.dataLength == this.dataLength;
                if (ret)
                {
                    for (int i = 0; ret && (i < this.dataLength); i++)
                        ret &= data[i] == dat.data[i];
                }
            }
            return ret;
        }

        /// <summary>
        ///    Return hash code.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode() { return base.GetHashCode(); }

        private void checkCanAdd(int count)
        {
            // For example, with capacity 16 and 14 bytes used, adding 2 passes but adding 3
            // throws.
            if (dataLength + count > data.Length)
                throw new DataOverflowException(String.Format(
                  "To many data for LnMessage. Max {0} bytes.", data.Length));
        }
    }
}
