// Stand-in for the trading platform's API: the margins or padding of a native control (left, top, right, bottom).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial struct NativeThickness
    {
        public NativeThickness(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public NativeThickness Add(int left, int top, int right, int bottom) =>
            new NativeThickness(this.Left + left, this.Top + top, this.Right + right, this.Bottom + bottom);

        public NativeThickness AddTop(int top) => this.Add(0, top, 0, 0);

        public override string ToString() => $"{this.Left},{this.Top},{this.Right},{this.Bottom}";
    }
}
