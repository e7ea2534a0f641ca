// Stand-in for the trading platform's API: the tree takes the keyboard focus.
namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    public partial class Tree
    {
        public bool Focused { get; private set; }

        public void Focus() => this.Focused = true;
    }
}
