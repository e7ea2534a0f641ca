// Stand-in for the trading platform's API: a title part that a plug-in adds to its window's title (or menu entry).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface ICustomPluginTitle
    {
        string Text { get; }

        ICustomPluginTitleUpdateType UpdateType { get; }

        ICustomPluginTitleType Type { get; }
    }
}
