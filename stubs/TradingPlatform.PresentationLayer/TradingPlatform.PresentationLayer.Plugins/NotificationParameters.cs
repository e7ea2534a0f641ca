// Stand-in for the trading platform's API: what a toast notification shows (its title, text and image).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NotificationParameters : PluginParameters
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Image { get; set; }
    }
}
