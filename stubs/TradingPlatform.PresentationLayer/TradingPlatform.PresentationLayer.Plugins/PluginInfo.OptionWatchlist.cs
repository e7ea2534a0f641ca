// Stand-in for the trading platform's API: the plug-in's folder as a path prefix under the storage (empty when it has
// none).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginInfo
    {
        public string FolderRelativePath => string.IsNullOrEmpty(this.FolderName) ? string.Empty : this.FolderName + "//";
    }
}
