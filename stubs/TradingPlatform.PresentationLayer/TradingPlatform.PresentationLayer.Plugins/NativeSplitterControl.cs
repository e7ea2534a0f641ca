// Stand-in for the trading platform's API: a splitter that a window places in its grid (the user drags it to share the
// space of the rows or columns beside it).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeSplitterControl : INativeControl
    {
        public NativeSplitterControl(NativeSplitterType type) => this.Type = type;

        public NativeSplitterType Type { get; }

        public NativeLayout Layout { get; } = new NativeLayout();
    }
}
