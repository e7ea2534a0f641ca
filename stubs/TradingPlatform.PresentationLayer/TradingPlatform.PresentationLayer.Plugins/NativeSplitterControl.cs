// Stand-in for the trading platform's API: a splitter that a plug-in places between its window's controls (the stand-in
// keeps where it sits; it is not dragged).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeSplitterControl : INativeControl
    {
        public NativeSplitterControl(NativeSplitterType type) => this.Type = type;

        public NativeSplitterType Type { get; }

        public NativeLayout Layout { get; } = new NativeLayout();
    }
}
