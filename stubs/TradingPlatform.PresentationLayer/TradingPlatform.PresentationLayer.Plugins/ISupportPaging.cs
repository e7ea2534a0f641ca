// Stand-in for the trading platform's API: a panel whose pages (tabs) the platform's hotkeys step through.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface ISupportPaging
    {
        void MoveNext();

        void MovePrevious();
    }
}
