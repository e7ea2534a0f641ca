// Stand-in for the trading platform's API: a listed item that the user named (a saved template of a plug-in).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPluginInfoBaseRenamable : IPluginInfoBase
    {
    }
}
