using Torvavel.LocalNetV3.Shared;
using System;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    /// <summary>
    /// Represents an item of config module.
    /// </summary>
    [System.Serializable]
    public class ConfigModuleItem
    {
        /// <summary>
        /// Type of the item
        /// </summary>
        public const ushort TypeGroup = 0;
        /// <summary>
        /// Type of the item
        /// </summary>
        public const ushort TypeString = 1;
        /// <summary>
        /// Type of the item
        /// </summary>
        public const ushort TypeNumeric = 2;
        /// <summary>
        /// Type of the item
        /// </summary>
        public const ushort TypeBool = 3;
        /// <summary>
        /// If true the item is visible primarily not used.
        /// </summary>
        public const ushort FlagVisible = 1;
        /// <summary>
        /// True if the item is delivered write protected from DIRS.
        /// </summary>
        public const ushort FlagWriteProtected = 16;
        /// <summary>
        /// Set by DIRS and used when a password is required.
        /// </summary>
        public const ushort FlagPassRequired = 256;
        /// <summary>
        /// see <see cref="ConfigModuleStringItem.Password"/>
        /// </summary>
        public const ushort FlagPassword = 256;
        /// <summary>
        /// see <see cref="ConfigModuleNumericItem.Style"/>
        /// </summary>
        public const ushort FlagSigned = 256;
        /// <summary>
        /// see <see cref="ConfigModuleNumericItem.Style"/>
        /// </summary>
        public const ushort FlagBinStyle = 512;
        /// <summary>
        /// see <see cref="ConfigModuleNumericItem.Style"/>
        /// </summary>
        public const ushort FlagHexStyle = 1024;
        /// <summary>
        /// see <see cref="ConfigModuleBoolItem.Style"/>
        /// </summary>
        public const ushort FlagRadioStyle = 256;
        /// <summary>
        /// see <see cref="ConfigModuleBoolItem.Style"/>
        /// </summary>
        public const ushort FlagButtonStyle = 512;
        /// <summary>
        /// An invalid item id.
        /// </summary>
        public const ushort InvalidId = 0xffff;
        /// <summary>
        /// Id of root item.
        /// </summary>
        public const ushort RootId = 0;

        /// <summary>
        /// Unique id of the item.
        /// </summary>
        public ushort Id;
        /// <summary>
        /// Id of master of the item.
        /// The root item has always the id <seealso cref="ConfigModuleItem.RootId"/>,
        /// all other items don't have to be inserted in order.
        /// </summary>
        public ushort MasterId;
        /// <summary>
        /// Name of the item.
        /// </summary>
        public string Name;
        /// <summary>
        /// Description of the item.
        /// </summary>
        public string Description;
        /// <summary>
        /// Bit field for flags.
        /// </summary>
        public ushort Flags;

        /// <summary>
        /// Constructor for an item.
        /// </summary>
        /// <param name="id">Id of the item.</param>
        /// <param name="masterId">id of the master item.</param>
        /// <param name="name">Name of the item.</param>
        /// <param name="description">Description or the item.</param>
        /// <param name="flags">Bit field for additional flags.</param>
        public ConfigModuleItem(ushort id, ushort masterId, string name, string description, ushort flags)
        {
            this.Id = id;
            this.MasterId = masterId;
            this.Name = name;
            this.Description = description;
            this.Flags = flags;
        }
        /// <summary>
        /// converts byte Array to ConfigModuleItem
        /// </summary>
        /// <param name="data">Array of bytes</param>
        /// <param name="offset">offset to bytes</param>
        /// <param name="item">resulting item</param>
        /// <returns>number of converted bytes to item</returns>
        public static int FromBytes(byte[] data, int offset, out ConfigModuleItem item)
        {
            int tmpOffset = offset;
            ushort id, MasterId, type;
            string name, description;
            ushort flags;
            // The common header is id, master id, name, description, type, then flags. The
            // type-specific tail follows it, so the type has to be read before the switch.
            offset += BinaryConverter.ToUInt16(data, offset, out id);
            offset += BinaryConverter.ToUInt16(data, offset, out MasterId);
            offset += BinaryConverter.ToPascalString(data, offset, out name);
            offset += BinaryConverter.ToPascalString(data, offset, out description);
            offset += BinaryConverter.ToUInt16(data, offset, out type);
            offset += BinaryConverter.ToUInt16(data, offset, out flags);
            // Only the type-specific tail varies in length. A string item adds 2 bytes, a numeric
            // item adds a unit string plus 2 bytes, and group and bool items add nothing.
            switch (type)
            {
                case TypeGroup:
                    item = new ConfigModuleGroupItem(id, MasterId, name, description, flags);
                    return offset - tmpOffset;
                case TypeString: {
                    ushort maxlen;
                    offset += BinaryConverter.ToUInt16(data, offset, out maxlen);
                    item = new ConfigModuleStringItem(id, MasterId, name, description, flags, maxlen);
                    return offset - tmpOffset;
                }
                case TypeNumeric: {
                    string unit;
                    offset += BinaryConverter.ToPascalString(data, offset, out unit);
                    short exponent;
                    // The exponent is signed, unlike the other 2-byte fields, so negative
                    // exponents survive.
                    offset += BinaryConverter.ToInt16(data, offset, out exponent);
                    item = new ConfigModuleNumericItem(id, MasterId, name, description, flags, unit, exponent);
                    return offset - tmpOffset;
                }
                case TypeBool:
                    item = new ConfigModuleBoolItem(id, MasterId, name, description, flags);
                    return offset - tmpOffset;
                default:
                    // An unknown type ends parsing with an exception, because the length of its
                    // tail cannot be known and every later item would be misaligned.
                    throw new System.Runtime.Serialization.SerializationException("Unknown ConfigModuleValue Type");
            }
        }
        /// <summary>
        /// True if the item is visible.
        /// </summary>
        public bool Visible
        {
            // The flag constants share bit values across item types, so bit 256 means
            // PassRequired, Password, Signed or RadioStyle depending on the subclass. Read flags
            // only through the property of the matching type.
            get { return (this.Flags & ConfigModuleItem.FlagVisible) == ConfigModuleItem.FlagVisible; }
        }
        /// <summary>
        /// True if the item is delivered write protected from DIRS.
        /// </summary>
        public bool WriteProtected
        {
            get { return (this.Flags & ConfigModuleItem.FlagWriteProtected) == ConfigModuleItem.FlagWriteProtected; }
        }
    }
    /// <summary>
    /// Represents an group/tab item of config module.
    /// </summary>
    [System.Serializable]
    public class ConfigModuleGroupItem : ConfigModuleItem
    {
        /// <summary>
        /// Constructor for an item.
        /// </summary>
        /// <param name="id">Id of the item.</param>
        /// <param name="masterId">id of the master item.</param>
        /// <param name="name">Name of the item.</param>
        /// <param name="description">Description or the item.</param>
        /// <param name="flags">Bit field for additional flags.</param>
        public ConfigModuleGroupItem(ushort id, ushort masterId, string name, string description, ushort flags)
            : base(id, masterId, name, description, flags)
        {
        }
        /// <summary>
        /// if true the group needs a password, set by DIRS.
        /// </summary>
        public bool PassRequired
        {
            get { return (this.Flags & ConfigModuleItem.FlagPassRequired) == ConfigModuleItem.FlagPassRequired; }
        }
    }
    /// <summary>
    /// Represents a numeric item of config module.
    /// </summary>
    [System.Serializable]
    public class ConfigModuleNumericItem : ConfigModuleItem
    {
        /// <summary>
        /// Different styles of the numeric item see <seealso cref="ConfigModuleNumericItem.Style"/>
        /// </summary>
        public enum Styles
        {
            /// <summary>
            /// Numeric values are shown decimal
            /// </summary>
            Dec,
            /// <summary>
            /// Numeric values are shown binary
            /// </summary>
            Bin,
            /// <summary>
            /// Numeric values are shown hexadecimal
            /// </summary>
            Hex
        };

        /// <summary>
        /// Unit of the numeric item.
        /// </summary>
        public string Unit;
        /// <summary>
        /// Exponent of the numeric item.
        /// </summary>
        public short Exponent;

        /// <summary>
        /// Constructor for an item.
        /// </summary>
        /// <param name="id">Id of the item.</param>
        /// <param name="masterId">id of the master item.</param>
        /// <param name="name">Name of the item.</param>
        /// <param name="description">Description or the item.</param>
        /// <param name="flags">Bit field for additional flags.</param>
        /// <param name="unit">Unit of the item of the item.</param>
        /// <param name="exponent">Exponent of the item.</param>
        public ConfigModuleNumericItem(ushort id, ushort masterId, string name, string description, ushort flags, string unit, short exponent)
            : base(id, masterId, name, description, flags)
        {
            this.Unit = unit;
            this.Exponent = exponent;
        }
        /// <summary>
        /// resulting style of numeric item.
        /// </summary>
        public Styles Style
        {
            get
            {
                // Bin is tested before Hex, so flags of 512|1024 (1536) give Bin. With neither bit
                // set the style is Dec.
                if ((this.Flags & ConfigModuleItem.FlagBinStyle) == ConfigModuleItem.FlagBinStyle)
                {
                    return Styles.Bin;
                }
                else if ((this.Flags & ConfigModuleItem.FlagHexStyle) == ConfigModuleItem.FlagHexStyle)
                {
                    return Styles.Hex;
                }
                return Styles.Dec;
            }
        }
    }
    /// <summary>
    /// Represents a string item of config module.
    /// </summary>
    [System.Serializable]
    public class ConfigModuleStringItem : ConfigModuleItem
    {
        /// <summary>
        /// Maximum lenght of the string, set by DIRS.
        /// </summary>
        public ushort MaxLen;

        /// <summary>
        /// Constructor for an item.
        /// </summary>
        /// <param name="id">Id of the item.</param>
        /// <param name="masterId">id of the master item.</param>
        /// <param name="name">Name of the item.</param>
        /// <param name="description">Description or the item.</param>
        /// <param name="flags">Bit field for additional flags.</param>
        /// <param name="maxLen">Maximum length of the item.</param>
        public ConfigModuleStringItem(ushort id, ushort masterId, string name, string description, ushort flags, ushort maxLen)
            : base(id, masterId, name, description, flags)
        {
            this.MaxLen = maxLen;
        }
        /// <summary>
        /// If true a password is to be inserted.
        /// </summary>
        public bool Password
        {
            get { return (this.Flags & ConfigModuleItem.FlagPassword) == ConfigModuleItem.FlagPassword; }
        }
    }
    /// <summary>
    /// Represents a bool item of config module.
    /// </summary>
    [System.Serializable]
    public class ConfigModuleBoolItem : ConfigModuleItem
    {
        /// <summary>
        /// Different styles of the bool item see <seealso cref="ConfigModuleBoolItem.Style"/>
        /// </summary>
        public enum Styles
        {
            /// <summary>
            /// undefined
            /// </summary>
            Undefined,
            /// <summary>
            /// List of radio buttons is displayed, one of the items
            /// is showed like a radio button
            /// </summary>
            Radio,
            /// <summary>
            /// all items are showed like buttons
            /// </summary>
            Button
        };

        /// <summary>
        /// Constructor for an item.
        /// </summary>
        /// <param name="id">Id of the item.</param>
        /// <param name="masterId">id of the master item.</param>
        /// <param name="name">Name of the item.</param>
        /// <param name="description">Description or the item.</param>
        /// <param name="flags">Bit field for additional flags.</param>
        public ConfigModuleBoolItem(ushort id, ushort masterId, string name, string description, ushort flags)
            : base(id, masterId, name, description, flags)
        {
        }
        /// <summary>
        /// Resulting style of the bool item.
        /// </summary>
        public Styles Style
        {
            get
            {
                // Radio wins when both style bits are set, so flags of 256|512 give Radio. With
                // neither set the style is Undefined.
                if ((this.Flags & ConfigModuleItem.FlagRadioStyle) == ConfigModuleItem.FlagRadioStyle)
                {
                    return Styles.Radio;
                }
                else if ((this.Flags & ConfigModuleItem.FlagButtonStyle) == ConfigModuleItem.FlagButtonStyle)
                {
                    return Styles.Button;
                }
                else
                {
                    return Styles.Undefined;
                }
            }
        }
    }
}
