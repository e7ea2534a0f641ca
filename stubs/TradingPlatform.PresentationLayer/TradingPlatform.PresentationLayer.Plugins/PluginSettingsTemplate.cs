// Stand-in for the trading platform's API: a plug-in's settings saved as a named template of its type.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public class PluginSettingsTemplate : IChartObjectTemplate
    {
        public PluginSettingsTemplate(Type pluginType, string name, IList<SettingItem> settings) => (this.PluginType, this.Name, this.Settings) = (pluginType, name, settings);

        public Type PluginType { get; }

        public string Name { get; set; }

        public IList<SettingItem> Settings { get; }
    }
}
