// Stand-in for the trading platform's API: the names of view controllers' bindable properties.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public static partial class ViewControllerProperties
    {
        public const string Text = "Text";
        public const string Visibility = "Visible";
        public const string Command = "Command";
    }
}
