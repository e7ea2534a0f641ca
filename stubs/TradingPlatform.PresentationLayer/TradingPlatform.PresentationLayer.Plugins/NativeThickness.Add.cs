// Stand-in for the trading platform's API: margins grown on some sides (e.g. below a toolbar).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial struct NativeThickness
    {
        public NativeThickness Add(double left, double top, double right, double bottom) =>
            new NativeThickness(this.Left + left, this.Top + top, this.Right + right, this.Bottom + bottom);

        public NativeThickness AddTop(double top) => this.Add(0, top, 0, 0);

        public override string ToString() => $"{this.Left},{this.Top},{this.Right},{this.Bottom}";
    }
}
