// Stand-in for the trading platform's API: a node knows the node that holds it and the tree that draws it, has nodes of
// its own (IHaveNodes), and sorts by its SortIndex, then by its text (Nodes.Sort()).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    public partial class TreeNode : IHaveNodes, IComparable
    {
        public TreeNode ParentNode { get; internal set; }

        internal Tree OwnerTree { get; set; }

        /// <summary>The tree that draws the node (through the nodes that hold it).</summary>
        public Tree Drawable => this.ParentNode?.Drawable ?? this.OwnerTree;

        public int SortIndex { get; set; }

        public virtual int CompareTo(object obj)
        {
            if (obj is not TreeNode other)
                return -1;
            int result = this.SortIndex.CompareTo(other.SortIndex);
            return result != 0 ? result : string.Compare(this.Text, other.Text, StringComparison.CurrentCulture);
        }
    }
}
