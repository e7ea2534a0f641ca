// Stand-in for the trading platform's API: margins grown on each side.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial struct NativeThickness
    {
        public NativeThickness Add(double left, double top, double right, double bottom) =>
            new NativeThickness(this.Left + left, this.Top + top, this.Right + right, this.Bottom + bottom);

        public override string ToString() => $"{this.Left},{this.Top},{this.Right},{this.Bottom}";
    }
}
