// Stand-in for the trading platform's API: a plug-in's large icon in a list of tools (its favourite mark in its menu).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class PluginIconLargeWithFavoriteViewController : PluginIconSmallViewController
    {
        public PluginIconLargeWithFavoriteViewController(IHtmlBindable bindedObject, IPluginInfoBase pluginInfo, string templateName, string parentId)
            : base(bindedObject, pluginInfo, templateName, parentId)
        {
        }
    }
}
