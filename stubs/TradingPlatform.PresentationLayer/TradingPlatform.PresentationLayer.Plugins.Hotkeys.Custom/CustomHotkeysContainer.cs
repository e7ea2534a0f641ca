// Stand-in for the trading platform's API: the user's own hotkeys of a plug-in type and the kinds of them it supports.
namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys.Custom
{
    public partial class CustomHotkeysContainer
    {
    }
}
