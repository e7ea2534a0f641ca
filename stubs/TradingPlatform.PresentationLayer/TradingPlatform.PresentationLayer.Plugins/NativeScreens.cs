// Stand-in for the trading platform's API: the machine's screens; here one, of a common size.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeScreens
    {
        public NativeScreen PrimaryScreen { get; } = new NativeScreen(new System.Drawing.Rectangle(0, 0, 1920, 1080));

        public NativeScreen[] AllScreens => new[] { this.PrimaryScreen };
    }
}
