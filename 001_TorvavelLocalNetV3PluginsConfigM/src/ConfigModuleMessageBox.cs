using Torvavel.LocalNetV3.Shared;
using System;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    /// <summary>
    /// represends a message box.
    /// </summary>
    [System.Serializable]
    public class ConfigModuleMessageBox
    {
        /// <summary>
        /// Button states can be combined with an or operator.
        /// </summary>
        public const ushort ButtonOK = 1;
        /// <summary>
        /// Button states can be combined with an or operator.
        /// </summary>
        public const ushort ButtonYes = 2;
        /// <summary>
        /// Button states can be combined with an or operator.
        /// </summary>
        public const ushort ButtonNo = 4;
        /// <summary>
        /// Button states can be combined with an or operator.
        /// </summary>
        public const ushort ButtonCancel = 8;
        /// <summary>
        /// Button states can be combined with an or operator.
        /// </summary>
        public const ushort ButtonRetry = 16;
        /// <summary>
        /// Button states can be combined with an or operator.
        /// </summary>
        public const ushort ButtonIgnore = 32;

        /// <summary>
        /// Id of the message.
        /// </summary>
        public ushort Id;
        /// <summary>
        /// Text of the messagebox.
        /// </summary>
        public string Text;
        /// <summary>
        /// State of the Buttons.
        /// </summary>
        public ushort Buttons;

        /// <summary>
        /// Constructor to create a message box.
        /// </summary>
        /// <param name="messageId">Id of the message</param>
        /// <param name="text">Text of the message box</param>
        /// <param name="buttons">Buttonstates see constants</param>
        public ConfigModuleMessageBox(ushort messageId, string text, ushort buttons)
        {
            // Buttons holds a mask of the Button constants, so ButtonYes | ButtonNo is 6.
            this.Id = messageId;
            this.Text = text;
            this.Buttons = buttons;
        }
        /// <summary>
        /// converts ConfigModuleMessageBox from byte array to value
        /// </summary>
        /// <param name="data">byte array</param>
        /// <param name="offset">offset of array</param>
        /// <param name="value">resulting value</param>
        /// <returns>number of converted bytes to value</returns>
        public static int FromBytes(byte[] data, int offset, out ConfigModuleMessageBox value)
        {
            int tmpOffset = offset;
            ushort id;
            string text;
            ushort buttons;
            
            // The fields are read in wire order: a 2-byte id, a length-prefixed text, then a
            // 2-byte button mask. Changing the order would misread every later field.
            offset += BinaryConverter.ToUInt16(data, offset, out id);
            offset += BinaryConverter.ToPascalString(data,offset,out text);
            offset += BinaryConverter.ToUInt16(data, offset, out buttons);

            value = new ConfigModuleMessageBox(id, text, buttons);

            // Returns the bytes consumed, so a caller can chain further reads from offset plus
            // this count.
            return offset - tmpOffset;
        }
    }
}
