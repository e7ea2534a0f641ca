// Stand-in for the trading platform's API: the thread on which a buffered graphic is drawn.
namespace TradingPlatform.BusinessLayer.Native
{
    public enum BufferedGraphicRequiredThreadType
    {
        RenderingThread,
        CurrentThread,
    }
}
