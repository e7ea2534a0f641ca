// Stand-in for the trading platform's API: the plug-in's title and whether its window's header and border are drawn
// (a plug-in embedded in another one hides them).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public string Title => this.Window?.Title ?? this.Info?.Title;

        public virtual bool HeaderVisible { get; set; } = true;

        public bool BorderVisible { get; set; } = true;
    }
}
