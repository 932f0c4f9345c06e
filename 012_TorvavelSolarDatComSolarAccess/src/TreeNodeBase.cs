/*
 * Adds child helpers to an IntegralUI TreeNode, creating each child as a TreeNodeDatabase. A child
 * whose text is "@@Dummy@@" serves as a placeholder that can be detected, added and removed.
 */
using System.Collections.Generic;
using LidorSystems.IntegralUI.Lists;
using Torvavel.Solar.DatCom.SolarAccess.Classes;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    public class TreeNodeBase : TreeNode
    {
        public TreeNodeBase(string text): base(text)
            {
            }

        public TreeNodeBase()
            {
            }

        /// <summary>
        /// True whenever the first child is the placeholder, even if other children follow it.
        /// </summary>
        public virtual bool HasDummyNode
        {
            get
            {
                return (this.Nodes.Count > 0 &&
                    this.Nodes[0].Text == "@@Dummy@@");
            }
        }

        /// <summary>
        /// Removes the given child from this node's collection.
        /// </summary>
        public virtual void RemoveNode(TreeNodeDatabase remNode)
        {
            this.Nodes.Remove(remNode);
        }

        public virtual void  AddNode(string text)
        {
            this.Nodes.Add(new TreeNodeDatabase(text));
        }

        public virtual void AddDummyNode()
        {
            this.Nodes.Add(new TreeNodeDatabase("@@Dummy@@"));
        }

        /// <summary>
        /// Removes the placeholder only when it is the sole child, so a placeholder sitting among
        /// real children is left in place.
        /// </summary>
        public virtual void RemoveDummyNode()
        {
            if ((this.Nodes.Count == 1 
                && this.Nodes[0].Text == "@@Dummy@@"))
            {
                this.Nodes[0].Remove();
            }
        }

    }
}
