// Stand-in for the trading platform's API: where the message box window opens.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class MessageBoxParameters
    {
        public NativeWindowDefaultPositionType WindowDefaultPositionType { get; set; }
    }
}
