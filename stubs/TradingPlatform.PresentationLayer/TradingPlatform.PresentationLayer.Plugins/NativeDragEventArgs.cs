// Stand-in for the trading platform's API: what the user dropped on a plug-in's window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeDragEventArgs
    {
        public NativeDragEventArgs(object[] data) => this.Data = data;

        public object[] Data { get; }
    }
}
