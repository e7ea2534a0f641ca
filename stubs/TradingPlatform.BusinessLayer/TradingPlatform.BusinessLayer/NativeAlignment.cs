// Stand-in for the trading platform's API: a horizontal alignment (of a text, a label, an item).
namespace TradingPlatform.BusinessLayer
{
    public enum NativeAlignment
    {
        Left,
        Center,
        Right
    }
}
