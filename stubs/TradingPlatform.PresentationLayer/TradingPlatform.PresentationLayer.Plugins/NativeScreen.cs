// Stand-in for the trading platform's API: one screen and the area that windows may use on it.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeScreen
    {
        public NativeScreen(Rectangle workingArea) => this.WorkingArea = workingArea;

        public Rectangle WorkingArea { get; }
    }
}
