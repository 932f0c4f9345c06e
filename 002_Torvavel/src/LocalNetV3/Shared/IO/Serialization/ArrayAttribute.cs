using System;

namespace Torvavel.LocalNetV3.Shared.IO.Serialization
{
    /// <summary>
    /// Enthält Informationen für die Serialisierung von Arrays.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ArrayAttribute : FormatterAttribute
    {
        /// <summary>
        /// Stays null unless set in the attribute usage.
        /// </summary>
        private Type elementType = null;
        /// <summary>
        /// The constructor always overwrites this default through CountType.
        /// </summary>
        private ArrayType arrayType = ArrayType.ElementCount7BitEncoded;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="countType">Verhalten beim Schreiben und auslesen der Elementanzahl des Arrays.</param>
        public ArrayAttribute(ArrayType countType)
            : base()
        {
            // Every member marked with this attribute shares the single ArrayFormatter.Instance.
            base.Formatter = ArrayFormatter.Instance;
            this.CountType = countType;
        }

        /// <summary>
        /// Typ der Array-Elemente.
        /// </summary>
        public Type ElementType
        {
            get { return this.elementType; }
            set { this.elementType = value; }
        }

        /// <summary>
        /// Verhalten beim Schreiben und auslesen der Elementanzahl des Arrays.
        /// </summary>
        public ArrayType CountType
        {
            get { return this.arrayType; }
            set { this.arrayType = value; }
        }
    }
}
