// Stand-in for the trading platform's API: the plain tree renderer of lookup panels, over the tree base of folder 001.
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    public partial class Tree : AbstractTree<TreeNode>, IHaveNodes
    {
        public Tree(IRenderingNativeControl native)
            : base(native)
        {
            this._nodes = new NodesCollection<TreeNode> { OwnerTree = this };
            this.CallAfterCreated();
        }

        public NodesCollection<TreeNode> Nodes => this._nodes;
    }
}
