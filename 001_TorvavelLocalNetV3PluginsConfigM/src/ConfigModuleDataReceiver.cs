using System;
using System.Runtime.CompilerServices;
using System.Text;

using System.Collections.Generic;

using Torvavel.LocalNetV3.Shared;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    //----------------------------------------------
    // 103 - receiving Config Module changes that the refreshing is finished
    //----------------------------------------------
    //----------------------------------------------
    // 105 - changing the title of Config Module
    //----------------------------------------------
    //----------------------------------------------
    // 108 - changing a numeric item of Config Module
    //----------------------------------------------
    //----------------------------------------------
    // 109 - changing a string item of Config Module
    //----------------------------------------------
    //----------------------------------------------
    // 110 - changing the flags of an item of Config Module
    //----------------------------------------------
    //----------------------------------------------
    // 111 - changing the text of an item of Config Module
    //----------------------------------------------
    //----------------------------------------------
    // 112 - changing the Exponent of an item of Config Module
    //----------------------------------------------
    //----------------------------------------------
    // 104 - receiving the beep of Config Module
    //----------------------------------------------
    //----------------------------------------------
    // 107 - changing the message box of Config Module
    //----------------------------------------------
    //----------------------------------------------
    // 106 - changing the show of the default message box of Config Module
    //----------------------------------------------
    /// <summary>
    /// Receives Local Net messages of the config module.
    /// </summary>
    internal class ConfigModuleDataReceiver : LnService
    {
#region Config module messages
        private const byte LN_CM_REFRESH_READY = 103;
        private const byte LN_CM_SET_TITLE = 105;
        private const byte LN_CM_SET_NUMITEM_VALUE = 108;
        private const byte LN_CM_SET_STRITEM_VALUE = 109;
        private const byte LN_CM_SET_FLAGS = 110;
        private const byte LN_CM_SET_DISP_TEXT = 111;
        private const byte LN_CM_SET_NUMITEM_EXPONENT = 112;
        private const byte LN_CM_BEEP = 104;
        private const byte LN_CM_SHOW_MSGBOX = 107;
        private const byte LN_CM_SHOW_DEF_MSGBOX = 106;
#endregion
        /// <summary>
        /// constructor of config module data receiver.
        /// </summary>
        /// <param name="nodeType">Node type of config module.</param>
        /// <param name="dlg">config module dialog</param>
        public ConfigModuleDataReceiver(byte nodeType, ConfigurationDialog dlg)
            : base(dlg.ConfigModule, "ConfigModuleDataReceiver")
        {
            this.nodeType = nodeType;
            this.dlg = dlg;
        }

        private event EventHandler<TitleChangedArgs> titleChanged;
        /// <summary>
        /// Notify <seealso cref="ConfigModule.TitleChanged"/>
        /// </summary>
        public event EventHandler<TitleChangedArgs> TitleChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.titleChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.titleChanged -= value; }
        }
        private event EventHandler<ItemChangedArgs> itemChanged;
        /// <summary>
        /// Notify item changed event
        /// </summary>
        public event EventHandler<ItemChangedArgs> ItemChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.itemChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.itemChanged -= value; }
        }
        private event EventHandler beep;
        /// <summary>
        /// Notify <seealso cref="ConfigModule.Beep"/>
        /// </summary>
        public event EventHandler Beep
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.beep += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.beep -= value; }
        }
        private event EventHandler<MessageBoxArgs> showMessageBox;
        /// <summary>
        /// Notify <seealso cref="ConfigModule.ShowMessageBox"/>
        /// </summary>
        public event EventHandler<MessageBoxArgs> ShowMessageBox
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.showMessageBox += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.showMessageBox -= value; }
        }
        private event EventHandler<DefMessageBoxArgs> showDefMessageBox;
        /// <summary>
        /// Notify <seealso cref="ConfigModule.ShowDefMessageBox"/>
        /// </summary>
        public event EventHandler<DefMessageBoxArgs> ShowDefMessageBox
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.showDefMessageBox += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.showDefMessageBox -= value; }
        }

        /// <seealso cref="LnService.isMyMessage(LnMessage)"/>
        protected override bool isMyMessage(LnMessage msg)
        {
            // Only messages from the configured node type, addressed to this node, and carrying
            // one of the listed ids are taken.
            return msg.Sender == this.nodeType && msg.Receiver == this.node.NodeType
                && Array.IndexOf(myMessages, msg.MsgId) >= 0;
        }
        /// <seealso cref="LnService.processMessage(LnMessage)"/>
        protected override void processMessage(LnMessage msg)
        {
            switch (msg.MsgId)
            {
                //----------------------------------------------
                // 105 - changing the title of Config Module
                //----------------------------------------------
                case LN_CM_SET_TITLE:
                    ReceiveTitle(msg);
                    break;
                //----------------------------------------------
                // 108 - informs DIRS of a changed numeric item's value
                // Parameter 1: Sender
                // Parameter 2: Receiver
                // Parameter 3: item ID
                // Parameter 4: Numeric Item value
                //----------------------------------------------
                case LN_CM_SET_NUMITEM_VALUE:
                    ReceiveNumItem(msg);
                    break;
                //----------------------------------------------
                // 109 - informs DIRS of a changed string item's value
                // Parameter 1: Sender
                // Parameter 2: Receiver
                // Parameter 3: item ID
                // Parameter 4: maxlen (for the relevant item as per storage and LCE defined in DIRS, including the Termination Byte)
                // Parameter 5: String item value
                //----------------------------------------------
                case LN_CM_SET_STRITEM_VALUE:
                    ReceiveStringItem(msg);
                    break;
                //----------------------------------------------
                // 111 - export of item texts (name and short description)
                // Parameter 1: Sender
                // Parameter 2: Receiver
                // Parameter 3: item ID
                // Parameter 4: text length of the item name (item name_length)
                // Parameter 5: short description_length
                // Parameter 6: item name
                // Parameter 7: short description
                // Max message length: 259 Bytes
                //----------------------------------------------
                case LN_CM_SET_DISP_TEXT:
                    ReceiveDispText(msg);
                    break;
                //----------------------------------------------
                // 110 - export of item flags
                // Parameter 1: Sender
                // Parameter 2: Receiver
                // Parameter 3: item ID
                // Parameter 4: item flags
                //----------------------------------------------
                case LN_CM_SET_FLAGS:
                    ReceiveFlags(msg);
                    break;
                //----------------------------------------------
                // 112 - export of item samples
                // Parameter 1: Sender
                // Parameter 2: Receiver
                // Parameter 3: item ID
                // Parameter 4: item sample
                //----------------------------------------------
                case LN_CM_SET_NUMITEM_EXPONENT:
                    ReceiveNumItemExponent(msg);
                    break;
                //----------------------------------------------
                // 104 - Receive status of beep. Please enable JOG sound after the reception of this datagram.
                // Parameter 1: Sender
                // Parameter 2: Receiver
                //----------------------------------------------
                case LN_CM_BEEP:
                    ReceiveBeep(msg);
                    break;
                //----------------------------------------------
                // 107 - Receive indication to activate message box. Ensure that no other message box is currently displayed by the datalogger.
                // Message box is to be confirmed by pressing RETURN key.
                // Parameter 1: Sender
                // Parameter 2: Receiver
                // Parameter 3: Message box ID
                // Parameter 4: Length of message box text
                // Parameter 5: Message box text
                // Parameter 6: button presence info
                // Max message length: 259 Bytes
                //----------------------------------------------
                case LN_CM_SHOW_MSGBOX:
                    ReceiveShowMessageBox(msg);
                    break;
                //----------------------------------------------
                // 106 - Receive indication to activate message box. Ensure that no other message box is currently displayed by the datalogger.
                // Message box type "Data write error" or "Data loss" is to be set according
                // to specifications of DIRS data (pre-install)
                // Parameter 1: Sender
                // Parameter 2: Receiver
                // Parameter 3: Message box ID
                //----------------------------------------------
                case LN_CM_SHOW_DEF_MSGBOX:
                    ReceiveShowDefMessageBox(msg);
                    break;
                //----------------------------------------------
                // 103 - receiving that refreshing is finished
                // Parameter 1: Sender
                // Parameter 2: Receiver
                //----------------------------------------------
                case LN_CM_REFRESH_READY:
                    // The refresh-finished event is raised with true and no acknowledgement is
                    // sent, unlike the other messages.
                    this.dlg.RaiseRefreshFinished(true);
                    break;
            }
        }

        private void ReceiveBeep(LnMessage msg)
        {
            // Ack message
            node.SendMessage(new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { }));

            dlg.RaiseBeep();
        }

        private void ReceiveDispText(LnMessage msg)
        {
            if (msg.Data.Count <= 0)
                return;
            // Each text type has its own reassembly buffer, so interleaved title, string, box and
            // text streams do not mix.
            dispTextReceiver.Add(msg);
            
            // On a broken sequence the buffer is cleared and the refresh is reported as failed.
            // Nothing is acknowledged.
            if (dispTextReceiver.Error)
            {
                dispTextReceiver.Reset();
                dlg.RaiseRefreshFinished(false);
                return;
            }
            if (dispTextReceiver.Finished)
            {
                byte[] data = dispTextReceiver.Bytes.ToArray();
                // The reassembled data starts with a 2-byte item id, followed by two
                // length-prefixed texts.
                int offset = 2;
                string name, description;
                if (data.Length < offset
                    || !TryReadString(data, ref offset, out name)
                    || !TryReadString(data, ref offset, out description))
                {
                    dispTextReceiver.Reset();
                    dlg.RaiseRefreshFinished(false);
                    return;
                }
                // The acknowledgement is only sent once the whole text has parsed. A malformed
                // payload gets no acknowledgement.
                node.SendMessage(new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { }));
                ushort itemId = BitConverter.ToUInt16(data, 0);
                this.dlg.RaiseItemChanged(new NameChangedArgs(itemId, name));
                this.dlg.RaiseItemChanged(new DescriptionChangedArgs(itemId, description));
                dispTextReceiver.Reset();
            }
        }
        private static string GetString(List<byte> bytes, int start)
        {
            // The first byte is the length, so for the bytes 3 'a' 'b' 'c' the result is "abc".
            byte length = bytes[start];
            return Encoding.ASCII.GetString(bytes.ToArray(), start + 1, length);
        }
        private static bool TryReadString(byte[] data, ref int offset, out string text)
        {
            text = null;
            if (offset < 0 || offset >= data.Length)
                return false;
            byte length = data[offset];
            // This rejects a length byte that claims more bytes than remain. For 5 bytes at offset
            // 2, the length may be at most 2.
            if (data.Length - offset - 1 < length)
                return false;
            text = Encoding.ASCII.GetString(data, offset + 1, length);
            // The offset moves past the length byte and the text, so the next read starts directly
            // after it.
            offset += 1 + length;
            return true;
        }
        private void ReceiveTitle(LnMessage msg)
        {
            if (msg.Data.Count <= 0)
                return;
            titleReceiver.Add(msg);
            if (titleReceiver.Error)
            {
                titleReceiver.Reset();
                dlg.RaiseRefreshFinished(false);
                return;
            }
            if (titleReceiver.Finished)
            {
                List<byte> bytes = titleReceiver.Bytes;
                // The title is a single length-prefixed string starting at byte 0, checked against
                // the buffer before GetString reads it.
                if (bytes.Count < 1 || bytes.Count - 1 < bytes[0])
                {
                    titleReceiver.Reset();
                    dlg.RaiseRefreshFinished(false);
                    return;
                }
                node.SendMessage(new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { }));
                string title = ConfigModuleDataReceiver.GetString(titleReceiver.Bytes, 0);
                dlg.RaiseTitleChanged(new TitleChangedArgs(title));
                titleReceiver.Reset();
            }
        }

        private void ReceiveStringItem(LnMessage msg)
        {
            if (msg.Data.Count <= 0)
                return;
            stringReceiver.Add(msg);
            if (stringReceiver.Error)
            {
                stringReceiver.Reset();
                dlg.RaiseRefreshFinished(false);
                return;
            }
            if (stringReceiver.Finished)
            {
                byte[] data = stringReceiver.Bytes.ToArray();
                int offset = 2;
                string content;
                if (data.Length < offset || !TryReadString(data, ref offset, out content))
                {
                    stringReceiver.Reset();
                    dlg.RaiseRefreshFinished(false);
                    return;
                }
                node.SendMessage(new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { }));
                ushort itemId = BitConverter.ToUInt16(data, 0);
                this.dlg.RaiseItemChanged(new StringChangedArgs(itemId, content));
                stringReceiver.Reset();
            }
        }

        private void ReceiveShowMessageBox(LnMessage msg)
        {
            if (msg.Data.Count <= 0)
                return;
            msgBoxReceiver.Add(msg);
            // An error here does not return. Parsing continues only if the receiver also reports
            // finished, which a failed sequence does not set.
            if (msgBoxReceiver.Error)
            {
                msgBoxReceiver.Reset();
                dlg.RaiseRefreshFinished(false);
            }
            if (msgBoxReceiver.Finished)
            {
                byte[] data = msgBoxReceiver.Bytes.ToArray();
                int offset = 2;
                string text;
                if (data.Length < offset || !TryReadString(data, ref offset, out text)
                    || data.Length - offset < 2)
                {
                    msgBoxReceiver.Reset();
                    dlg.RaiseRefreshFinished(false);
                    return;
                }
                node.SendMessage(new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { }));
                ushort messageId = BitConverter.ToUInt16(data, 0);
                ushort buttons = BitConverter.ToUInt16(data, offset);
                dlg.RaiseShowMessageBox(new MessageBoxArgs(messageId, text, buttons));
                msgBoxReceiver.Reset();
            }
        }

        private void ReceiveShowDefMessageBox(LnMessage msg)
        {
            // Exactly two bytes are required, for the message id. Any other length is dropped
            // without an acknowledgement.
            if (msg.Data.Count != 2)
                return;
            node.SendMessage(new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { }));
            ushort messageId = BitConverter.ToUInt16(msg.Data.Bytes, 0);
            dlg.RaiseShowMessageBox(messageId);
        }

        private void ReceiveNumItem(LnMessage msg)
        {
            // The value is read as unsigned 16 bits at offset 2, after the 2-byte item id. Shorter
            // messages are dropped without an acknowledgement.
            if (msg.Data.Count < 4)
                return;
            node.SendMessage(new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { }));
            ushort itemId = BitConverter.ToUInt16(msg.Data.Bytes, 0);
            ushort value = BitConverter.ToUInt16(msg.Data.Bytes, 2);
            this.dlg.RaiseItemChanged(new NumChangedArgs(itemId, value));
        }

        private void ReceiveNumItemExponent(LnMessage msg)
        {
            if (msg.Data.Count < 4)
                return;
            node.SendMessage(new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { }));
            ushort itemId = BitConverter.ToUInt16(msg.Data.Bytes, 0);
            // The exponent is read as signed, so bytes FF FF give -1.
            short exponent = BitConverter.ToInt16(msg.Data.Bytes, 2);
            this.dlg.RaiseItemChanged(new ExpChangedArgs(itemId, exponent));
        }

        private void ReceiveFlags(LnMessage msg)
        {
            // The layout is three 2-byte fields: item id, password-required value, and flags.
            if (msg.Data.Count < 6)
                return;
            node.SendMessage(new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { }));
            ushort itemId = BitConverter.ToUInt16(msg.Data.Bytes, 0);
            ushort pwdReq = BitConverter.ToUInt16(msg.Data.Bytes, 2);
            ushort flags = BitConverter.ToUInt16(msg.Data.Bytes, 4);
            this.dlg.RaiseItemChanged(new FlagsChangedArgs(itemId, pwdReq, flags));
        }
        private readonly byte nodeType;
        private readonly ConfigurationDialog dlg;
        private class IndexedReceiver
        {
            public void Add(LnMessage msg)
            {
                // The first byte must equal the expected index. A gap or repeat marks an error
                // until Reset.
                if (msg.Data[0] == this.msgIndex)
                {
                    if (msg.Data.Count > 1)
                    {
                        // A byte index cannot pass 255. A 256th data message is treated as an
                        // error instead of wrapping to 0.
                        if (this.msgIndex == byte.MaxValue)
                        {
                            this.error = true;
                            return;
                        }
                        this.msgIndex++;
                        for (int i = 1; i < msg.Data.Count; i++)
                            this.bytes.Add(msg.Data[i]);
                    }
                    else
                    {
                        // A message holding only the index ends the sequence. Its bytes are the
                        // concatenated payloads without their index bytes.
                        this.msgIndex++;
                        this.finished = true;
                    }
                }
                else
                {
                    this.error = true;
                }
            }
            public void Reset()
            {
                this.bytes.Clear();
                this.msgIndex = 0;
                // Reset must follow every finish or error, otherwise every later message is
                // checked against the old index.
                this.finished = this.error = false;
            }
            public bool Finished
            {
                get { return this.finished; }
            }
            public bool Error
            {
                get { return this.error; }
            }
            public List<byte> Bytes
            {
                get { return this.bytes; }
            }
            private readonly List<byte> bytes = new List<byte>();
            private byte msgIndex;
            private bool finished;
            private bool error;
        }
        private readonly IndexedReceiver titleReceiver = new IndexedReceiver();
        private readonly IndexedReceiver stringReceiver = new IndexedReceiver();
        private readonly IndexedReceiver msgBoxReceiver = new IndexedReceiver();
        private readonly IndexedReceiver dispTextReceiver = new IndexedReceiver();
        private readonly byte[] myMessages = new byte[]{
            LN_CM_REFRESH_READY,LN_CM_SET_TITLE,LN_CM_SET_NUMITEM_VALUE,LN_CM_SET_STRITEM_VALUE,
            LN_CM_SET_FLAGS, LN_CM_SET_DISP_TEXT, LN_CM_SET_NUMITEM_EXPONENT,LN_CM_BEEP,
            LN_CM_SHOW_MSGBOX,LN_CM_SHOW_DEF_MSGBOX
        };
    }
}
