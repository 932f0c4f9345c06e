/*
 * Event argument classes that carry the data for message-box requests and for changes to
 * individual configuration values. Each class exposes its constructor arguments through read-only
 * properties. The item-change classes share ItemChangedArgs, whose ValueId identifies the value,
 * and each subclass adds a new number, string, mask and value pair, unit or exponent. Most of the
 * classes are marked Serializable.
 */
using System;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    /// <summary>
    /// Describes a message box by its id and text, with Buttons passed through as a raw 16-bit
    /// number.
    /// </summary>
    [Serializable]
    public class MessageBoxArgs : EventArgs
    {
        ushort msgBoxId;
        string text;
        ushort buttons;

        public MessageBoxArgs(ushort msgBoxId, string text, ushort buttons)
        {
            this.text = text;
            this.msgBoxId = msgBoxId;
            this.buttons = buttons;
        }

        public ushort MsgBoxId
        {
            get { return msgBoxId; }
        }

        public string Text
        {
            get { return text; }
        }

        public ushort Buttons
        {
            get { return buttons; }
        }
    }
    
    /// <summary>
    /// Carries only a message box id, with no text or buttons.
    /// </summary>
    [Serializable]
    public class DefMessageBoxArgs : EventArgs
    {
        ushort msgBoxId;

        public DefMessageBoxArgs(ushort msgBoxId)
        {
            this.msgBoxId = msgBoxId;
        }

        public ushort MsgBoxId
        {
            get { return msgBoxId; }
        }

    }

    /// <summary>
    /// Holds a single node type byte, set once in the constructor.
    /// </summary>
    [Serializable]
    public class ConfigModuleArgsBase : EventArgs
    {
        readonly byte nodeType;
        public ConfigModuleArgsBase(byte nodeType)
        {
            this.nodeType = nodeType;
        }
        public byte NodeType { get { return nodeType; } }
    }
    /// <summary>
    /// Common base for the per-value change notifications; ValueId is fixed at construction and
    /// reused by every subclass through base(valueId).
    /// </summary>
    [Serializable]
    public class ItemChangedArgs : EventArgs
    {
        readonly ushort valueId;
        public ItemChangedArgs(ushort valueId)
        {
            this.valueId = valueId;
        }
        public ushort ValueId { get { return valueId; } }
    }

    [Serializable]
    public class NumChangedArgs : ItemChangedArgs
    {
        /// <summary>
        /// The new numeric value, kept as an unsigned 16-bit number.
        /// </summary>
        ushort value;
        public NumChangedArgs(ushort valueId, ushort value) : base(valueId)
        {
            this.value = value;
        }

        public ushort Value
        {
            get { return value; }
        }
    }

    [Serializable]
    public class StringChangedArgs: ItemChangedArgs
    {
        string value;
        public StringChangedArgs(ushort valueId, string value) : base(valueId)
        {
            this.value = value;
        }

        public string Value
        {
            get { return value; }
        }
    }

    /// <summary>
    /// Adds two 16-bit numbers, a mask and a value, to the item id; both are fixed at construction.
    /// </summary>
    public class FlagsChangedArgs : ItemChangedArgs
    {
        ushort mask;
        ushort value;
        public FlagsChangedArgs(ushort valueId, ushort mask, ushort value)
            : base(valueId)
        {
            this.mask = mask;
            this.value = value;
        }

        public ushort Mask
        {
            get { return mask; }
        }


        public ushort Value
        {
            get { return value; }
        }
    }

    [Serializable]
    public class UnitChangedArgs : ItemChangedArgs
    {
        /// <summary>
        /// The unit as a string, replacing whatever unit the item had before.
        /// </summary>
        string unit;
        public UnitChangedArgs(ushort valueId, string unit)
            : base(valueId)
        {
            this.unit = unit;
        }
        public string Unit
        {
            get { return unit; }
        }
    }

    /// <summary>
    /// Exp is signed, so it can hold negative exponents as well as positive ones.
    /// </summary>
    [Serializable]
    public class ExpChangedArgs : ItemChangedArgs
    {
        short exp;
        public ExpChangedArgs(ushort valueId, short exp)
            : base(valueId)
        {
            this.exp = exp;
        }
        public short Exp
        {
            get { return exp; }
        }

    }
}
