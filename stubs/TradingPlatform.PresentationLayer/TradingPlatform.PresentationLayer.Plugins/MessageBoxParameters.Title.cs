// Stand-in for the trading platform's API: a message box's title.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class MessageBoxParameters
    {
        public string Title { get; set; }
    }
}
