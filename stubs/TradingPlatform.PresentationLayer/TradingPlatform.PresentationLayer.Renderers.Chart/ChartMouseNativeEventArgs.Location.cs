// Stand-in for the trading platform's API: where on the chart's control a mouse event happened.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMouseNativeEventArgs
    {
        public new Point Location
        {
            get => base.Location;
            set
            {
                this.X = value.X;
                this.Y = value.Y;
            }
        }
    }
}
