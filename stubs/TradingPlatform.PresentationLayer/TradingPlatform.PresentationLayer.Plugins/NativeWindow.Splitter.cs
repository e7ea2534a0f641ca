// Stand-in for the trading platform's API: the splitters that a plug-in places in its window.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public List<NativeSplitterControl> Splitters { get; } = new List<NativeSplitterControl>();

        public INativeControl CreateSplitterControl(NativeSplitterType type)
        {
            var splitter = new NativeSplitterControl(type);
            this.Splitters.Add(splitter);
            return splitter;
        }
    }
}
