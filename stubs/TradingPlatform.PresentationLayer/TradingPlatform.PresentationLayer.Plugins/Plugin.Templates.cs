// Stand-in for the trading platform's API: whether the platform may save the plug-in's settings as a template.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual bool AllowSaveTemplates => true;
    }
}
