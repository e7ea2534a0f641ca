// Stand-in for the trading platform's API: a plug-in's service that opens the plug-in that shows one of its items (the
// plug-in names it and its parameters for the item).
using System;

namespace TradingPlatform.PresentationLayer.Plugins.Services
{
    public partial class OpenPluginService : IPluginService
    {
        private IPlugin plugin;

        public Func<object, string> PluginNameProvider { get; set; }

        public Func<object, PluginParameters> PluginParametersProvider { get; set; }

        public void Initialize(IPlugin plugin) => this.plugin = plugin;

        /// <summary>Opens the plug-in that the provider names for the item, with the item's parameters.</summary>
        public void OpenPlugin(object item) => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = this.PluginNameProvider?.Invoke(item),
            Parameters = this.PluginParametersProvider?.Invoke(item) ?? new PluginParameters(),
            Owner = this.plugin,
        });
    }
}
