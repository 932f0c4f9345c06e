/*
 * Decodes configuration-module descriptions and refresh notices from bytes and holds them in
 * serializable form. Each FromBytes reads fields in sequence, adding the bytes consumed by
 * BinaryConverter and by nested FromBytes calls to a running offset, and returns the total so the
 * caller can continue right after the record. ConfigModuleResources indexes items and message
 * boxes by id. RefreshData lists ChangedItem records whose Change field is a bit mask built from
 * the ChangedItem constants.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    [Serializable]
    public class ConfigModuleResources
    {
        public byte Version;
        public string Title;

        /// <summary>
        /// Keyed by ConfigModuleItem.Id and filled in the constructor from the items array.
        /// </summary>
        public Dictionary<ushort, ConfigModuleItem> Values;

        public Dictionary<ushort, ConfigModuleMessageBox> MessageBoxes;

        public ConfigModuleResources(byte version, string title, ConfigModuleItem[] items,
                                     ConfigModuleMessageBox[] messageBoxes)
        {
            Version = version;
            Title = title;

            Values = new Dictionary<ushort, ConfigModuleItem>();
            foreach (ConfigModuleItem item in items)
            {
                // Uses indexer assignment rather than Add, so a repeated id keeps the last item
                // instead of throwing.
                Values[item.Id] = item;
            }
            MessageBoxes = new Dictionary<ushort, ConfigModuleMessageBox>();
            foreach (ConfigModuleMessageBox messageBox in messageBoxes)
            {
                MessageBoxes[messageBox.Id] = messageBox;
            }
        }

        /// <summary>
        /// Layout is a version byte, a Pascal title, a UInt16 item count followed by that many
        /// items, then a UInt16 message box count followed by that many boxes. For example, version
        /// 1, title "AB", no items and no boxes occupy 1+3+2+2 = 8 bytes, and 8 is returned.
        /// </summary>
        public static int FromBytes(byte[] data, int offset, out ConfigModuleResources value)
        {
            byte version;
            string title;
            // Remembers the start so the method can return the length consumed rather than the end
            // position.
            int offset0 = offset;

            offset += BinaryConverter.ToByte(data, offset, out version);
            offset += BinaryConverter.ToPascalString(data, offset, out title);

            ushort nItems;
            offset += BinaryConverter.ToUInt16(data, offset, out nItems);
            // The array is sized from the count field, and each FromBytes call fills one slot
            // through out and advances offset by that record's length.
            ConfigModuleItem[] items = new ConfigModuleItem[nItems];
            for (int i = 0; i < nItems; i++)
            {
                offset += ConfigModuleItem.FromBytes(data, offset, out items[i]);
            }

            ushort nMessageBoxes;
            offset += BinaryConverter.ToUInt16(data, offset, out nMessageBoxes);
            ConfigModuleMessageBox[] messageBoxes = new ConfigModuleMessageBox[nMessageBoxes];
            for (int i = 0; i < nMessageBoxes; i++)
            {
                offset += ConfigModuleMessageBox.FromBytes(data, offset, out messageBoxes[i]);
            }
            // The constructor copies the arrays into id-keyed dictionaries, so this object does
            // not keep the arrays themselves.
            value = new ConfigModuleResources(version, title, items, messageBoxes);
            return offset - offset0;
        }
    }

    [Serializable]
    public class RefreshData
    {
        public byte Version;
        public string Title;
        public ChangedItem[] ChangedItems;
        public RefreshData(byte version, string title, ChangedItem[] changedItems)
        {
            Version = version;
            Title = title;
            ChangedItems = changedItems;
        }

        /// <summary>
        /// Same layout as ConfigModuleResources up to the title, followed by a UInt16 count and
        /// that many four-byte ChangedItem records. For example, title "AB" with 2 changes consumes
        /// 1+3+2+2*4 = 14 bytes.
        /// </summary>
        public static int FromBytes(byte[] data, int offset, out RefreshData value)
        {
            byte version;
            string title;
            int offset0 = offset;

            offset += BinaryConverter.ToByte(data, offset, out version);
            offset += BinaryConverter.ToPascalString(data, offset, out title);

            ushort count;
            offset += BinaryConverter.ToUInt16(data, offset, out count);
            ChangedItem[] changedItems = new ChangedItem[count];
            for (int i = 0; i < count; i++)
            {
                offset += ChangedItem.FromBytes(data, offset, out changedItems[i]);
            }
            value = new RefreshData(version, title, changedItems);
            return offset - offset0;
        }
    }

    [Serializable]
    public class ChangedItem
    {
        /// <summary>
        /// Each constant is a separate bit, so several can be combined in Change; for example,
        /// 0x0003 reports both a new value and a new name.
        /// </summary>
        public const ushort ChangeValue = 0x0001;
        public const ushort ChangeName = 0x0002;
        public const ushort ChangeDescription = 0x0004;
        public const ushort ChangeFlags = 0x0008;
        public const ushort ChangeUnit = 0x0010;
        public const ushort ChangeExponent = 0x0020;
        public ChangedItem(ushort id, ushort change)
        {
            this.Id = id;
            this.Change = change;
        }
        public ushort Id;
        public ushort Change;

        /// <summary>
        /// Reads two UInt16 fields, the id and then the change mask, and so always returns 4. The
        /// result is a plain ChangedItem, not one of the subclasses below.
        /// </summary>
        public static int FromBytes(byte[] data, int offset, out ChangedItem value)
        {
            ushort id;
            ushort change;
            int offset0 = offset;
            offset += BinaryConverter.ToUInt16(data, offset, out id);
            offset += BinaryConverter.ToUInt16(data, offset, out change);
            value = new ChangedItem(id, change);
            return offset - offset0;
        }
    }

    /// <summary>
    /// Pairs a change record with its new numeric value.
    /// </summary>
    [Serializable]
    public class ChangedNumItemValue : ChangedItem
    {
        public ushort Value;
        public ChangedNumItemValue(ushort id, ushort change, ushort value) : base(id, change)
        {
            Value = value;
        }
    }

    /// <summary>
    /// Pairs a change record with its new string value.
    /// </summary>
    [Serializable]
    public class ChangedStringItemValue : ChangedItem
    {
        public string Value;
        public ChangedStringItemValue(ushort id, ushort change, string value) : base(id, change)
        {
            Value = value;
        }
    }
}
