// Stand-in for the trading platform's API: the screens that windows open on.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeScreens
    {
        IList<NativeScreen> AllScreens { get; }
    }

    public partial class NativeScreens : INativeScreens
    {
    }
}
