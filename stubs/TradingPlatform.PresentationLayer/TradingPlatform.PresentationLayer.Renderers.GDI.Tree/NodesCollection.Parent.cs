// Stand-in for the trading platform's API: a node's child nodes tell each node who holds it; a child is found by its tag.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    public partial class NodesCollection<T>
    {
        /// <summary>The node whose children these are (null for a tree's top nodes).</summary>
        public TreeNode OwnerNode { get; set; }

        /// <summary>The tree whose top nodes these are (null for a node's children).</summary>
        public Tree OwnerTree { get; set; }

        public new void Add(T item)
        {
            this.Adopt(item);
            base.Add(item);
        }

        public new void Insert(int index, T item)
        {
            this.Adopt(item);
            base.Insert(index, item);
        }

        public new void AddRange(IEnumerable<T> items)
        {
            var list = items.ToList();
            list.ForEach(this.Adopt);
            base.AddRange(list);
        }

        /// <summary>The first of these nodes whose tag equals the value.</summary>
        public TreeNode FindByTagValue(object value) => this.OfType<TreeNode>().FirstOrDefault(node => Equals(node.Tag, value));

        private void Adopt(T item)
        {
            if (item is TreeNode node)
            {
                node.ParentNode = this.OwnerNode;
                node.OwnerTree = this.OwnerTree;
            }
        }
    }
}
