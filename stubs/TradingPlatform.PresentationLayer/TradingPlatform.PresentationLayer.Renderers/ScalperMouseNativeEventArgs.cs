// Stand-in for the trading platform's API: a mouse event over the ladder, with the price of the row under the cursor.
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public partial class ScalperMouseNativeEventArgs : NativeMouseEventArgs
    {
        public ScalperMouseNativeEventArgs(NativeMouseEventArgs mouse, double price)
            : base(mouse.Button, mouse.Clicks, mouse.X, mouse.Y, mouse.Delta)
        {
            this.Mouse = mouse;
            this.Price = price;
        }

        public NativeMouseEventArgs Mouse { get; }

        /// <summary>The price of the row under the cursor (NaN outside the rows).</summary>
        public double Price { get; }
    }
}
