// Stand-in for the trading platform's API: what a message box shows and whom it answers.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class MessageBoxParameters : PluginParameters
    {
        public string Message { get; set; }
        public MessageBoxButton Buttons { get; set; }
        public MessageBoxCallback Callback { get; set; }
    }
}
