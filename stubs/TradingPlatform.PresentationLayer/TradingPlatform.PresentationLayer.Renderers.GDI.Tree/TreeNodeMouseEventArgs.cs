// Stand-in for the trading platform's API: a mouse event on a tree node.
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    public partial class TreeNodeMouseEventArgs
    {
        public TreeNodeMouseEventArgs(TreeNode node, NativeMouseButtons button = NativeMouseButtons.Left, int clicks = 1, int delta = 0, int x = 0, int y = 0)
        {
            this.Node = node;
            this.Button = button;
            this.Clicks = clicks;
            this.Delta = delta;
            this.X = x;
            this.Y = y;
        }

        public TreeNode Node { get; }
        public NativeMouseButtons Button { get; }
        public int Clicks { get; }
        public int Delta { get; }
        public int X { get; }
        public int Y { get; }
    }
}
