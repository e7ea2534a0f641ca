// Stand-in for the trading platform's API: how serious a message that a plug-in shows is (its colour).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum SeverityType
    {
        Normal,
        Warning,
        Danger,
    }
}
