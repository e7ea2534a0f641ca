// Stand-in for the trading platform's API: what the control center asks of the application: closing it without the
// confirmations (once the user confirmed), its dispatcher, creating a plug-in by name, the favourite time zones, telling
// the panels that the settings changed, and the templates manager.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public bool AllowCloseApplicationWithoutConfirmation { get; set; }

        public INativeDispatcher Dispatcher { get; } = new ApplicationDispatcher();

        public TemplatesManager TemplatesManager { get; } = new TemplatesManager();

        public List<TradingPlatform.BusinessLayer.TimeZone> FavoriteTimeZones { get; } = new List<TradingPlatform.BusinessLayer.TimeZone>();

        public event Action SettingsUpdated;

        public void OnUpdateSettings() => this.SettingsUpdated?.Invoke();

        /// <summary>Opens the plug-in of that name, as ApplicationCommandOpenPlugin does, and hands it to the callback.</summary>
        public void CreatePlugin(string name, PluginParameters parameters, Action<IPlugin> callback, CreatePluginInitialInfo initialInfo, Workspace workspace, IPlugin owner) =>
            this.SendCommand(new ApplicationCommandOpenPlugin { Name = name, Parameters = parameters, CommandCallback = callback, CreatePluginInitialInfo = initialInfo, Owner = owner });
    }
}
