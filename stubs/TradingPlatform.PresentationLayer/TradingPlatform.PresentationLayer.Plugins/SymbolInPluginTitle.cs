// Stand-in for the trading platform's API: the title part that names the plug-in's current symbol.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class SymbolInPluginTitle : ICustomPluginTitle
    {
        private readonly Plugin plugin;

        public SymbolInPluginTitle(Plugin plugin)
        {
            this.plugin = plugin;
        }

        public virtual string Text => this.plugin.CurrentSymbol == null ? string.Empty : " " + this.plugin.CurrentSymbol.Name;

        public virtual ICustomPluginTitleUpdateType UpdateType => ICustomPluginTitleUpdateType.LANGUAGE_AND_TITLE_CHANGE;

        public virtual ICustomPluginTitleType Type => ICustomPluginTitleType.TITLE_PROPERTY;
    }
}
