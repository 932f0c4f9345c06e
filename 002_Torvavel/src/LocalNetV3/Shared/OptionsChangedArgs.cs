/*
 * Event arguments that carry a 64-bit options value; they are marked serializable.
 */
using System;

namespace Torvavel.LocalNetV3.Shared {
    [Serializable]
    public class OptionsChangedArgs : EventArgs {
        public ulong Options;

        public OptionsChangedArgs(ulong options) {
            Options = options;
        }
    }
}
