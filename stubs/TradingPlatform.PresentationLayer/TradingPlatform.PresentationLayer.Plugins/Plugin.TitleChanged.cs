// Stand-in for the trading platform's API: a plug-in's title with its details (as its window shows it), and the event
// raised when its title is made anew.
using System;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public event Action<Plugin> OnTitleChanged;

        public string TitleWithDetails => this.Title;

        private void RaiseTitleChanged() => this.OnTitleChanged?.Invoke(this);

        /// <summary>Hands the argument to the panels linked with this one (a plug-in that links).</summary>
        protected void PublishLinking(LinkingScope scope, object argument) => (this as ILinkable)?.PublishLinking(scope, argument);
    }
}
