// Stand-in for the LidorSystems IntegralUI library, which can't be had here. Only what
// SolarAccess (012) uses; the tree is drawn by Controls/TreeView.cs.

namespace LidorSystems.IntegralUI.Lists
{
    /// <summary>
    /// What TreeView.FindNode compares with the text it is given: the node's Name or its Key.
    /// </summary>
    public enum TreeNodeCriteria
    {
        Name,
        Key
    }
}
