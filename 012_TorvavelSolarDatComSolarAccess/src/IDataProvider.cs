/*
 * Contract for something that fills a TreeViewStrategy. It supplies the root nodes, then the child
 * nodes under a given node, and the context menu entries for a node, with a bold flag passed
 * through.
 */
using System.Windows.Forms;
using LidorSystems.IntegralUI;
using Torvavel.Solar.DatCom.SolarAccess;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;
using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    public interface IDataProvider
    {
        void RequestRootNodes(TreeViewStrategy treeView, bool bold);
        void RequestNodes(TreeViewStrategy treeView, TreeNodeBase node, ObjectCancelEventArgs e, bool bold);
        void QueryContextMenuItems(ContextMenu contextMenu, TreeNodeBase node);
    }
}
