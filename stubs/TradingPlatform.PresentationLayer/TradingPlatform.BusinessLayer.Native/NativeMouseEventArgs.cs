// Stand-in for the trading platform's API: a mouse event of a native control.
using System.Drawing;

namespace TradingPlatform.BusinessLayer.Native
{
    public partial class NativeMouseEventArgs
    {
        public NativeMouseEventArgs(NativeMouseButtons button, int clicks, int x, int y, int delta)
        {
            this.Button = button;
            this.Clicks = clicks;
            this.X = x;
            this.Y = y;
            this.Delta = delta;
        }

        public NativeMouseButtons Button { get; protected set; }
        public int Clicks { get; }
        public int X { get; protected set; }
        public int Y { get; protected set; }
        public int Delta { get; }
        public Point Location => new Point(this.X, this.Y);
        public bool Handled { get; set; }
    }
}
