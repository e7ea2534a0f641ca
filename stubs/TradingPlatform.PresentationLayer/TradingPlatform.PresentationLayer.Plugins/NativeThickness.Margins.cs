// Stand-in for the trading platform's API: one margin on all four sides, and a margin with more room at the top.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial struct NativeThickness
    {
        public NativeThickness(double uniform)
            : this(uniform, uniform, uniform, uniform)
        {
        }

        public NativeThickness AddTop(double top) => new NativeThickness(this.Left, this.Top + top, this.Right, this.Bottom);
    }
}
