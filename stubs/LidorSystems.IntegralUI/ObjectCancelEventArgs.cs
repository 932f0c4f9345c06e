// Stand-in for the LidorSystems IntegralUI library, which can't be had here. Only what
// SolarAccess (012) uses; the tree is drawn by Controls/TreeView.cs.
using System.ComponentModel;

namespace LidorSystems.IntegralUI
{
    /// <summary>
    /// Event data naming the object (e.g. the tree node) of an action the handler may stop by
    /// setting Cancel.
    /// </summary>
    public class ObjectCancelEventArgs : CancelEventArgs
    {
        public ObjectCancelEventArgs(object obj)
        {
            Object = obj;
        }

        public object Object { get; private set; }
    }
}
