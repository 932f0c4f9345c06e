namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Holds a message that has a CRC error.
	/// </summary>
	internal class LnMessageCrcError : LnMessage
	{
		private byte crc;

		/// <summary>
		/// Stores the received CRC next to the parsed fields so the bad value can be inspected
		/// later.
		/// </summary>
		public LnMessageCrcError(byte crc, byte sender, byte receiver, byte msgId, params byte[] data) : base(sender, receiver, msgId, data)
		{
			this.crc = crc;
		}

		/// <summary>
		/// Gets the CRC of the message.
		/// </summary>
		public byte Crc
		{
			get
			{
				return crc;
			}
		}
	}
}
