// Stand-in for the trading platform's API: how a webhook sends its message.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum DataType
    {
        PlainText,
        JSON,
    }
}
