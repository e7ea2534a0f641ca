// Stand-in for the trading platform's API: a plug-in's settings as a settings screen edits them (read from and written
// to the plug-in), set as its type's defaults, or saved as, applied from, renamed and removed from its type's templates.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginSettingsMerger : ICustomizable, ISetAsDefault, ISaveAsTemplate
    {
        public PluginSettingsMerger(IPlugin plugin) => this.Plugin = plugin;

        public IPlugin Plugin { get; }

        public IList<SettingItem> Settings
        {
            get => ((ICustomizable)this.Plugin).Settings;
            set => ((ICustomizable)this.Plugin).Settings = value;
        }

        /// <summary>The templates saved for the plug-in's type.</summary>
        public IChartObjectTemplate[] AvailableTemplates => Application.Instance.PluginTemplates.Where(t => t.PluginType == this.Plugin.GetType()).ToArray();

        /// <summary>A new plug-in of this type opens with these settings.</summary>
        public void SetAsDefault() => Application.Instance.PluginDefaults[this.Plugin.GetType()] = this.Settings;

        /// <summary>The settings that the plug-in saves into a template, under the name that the user gives (the plug-in's
        /// title proposed); a plug-in that allows no templates saves none.</summary>
        public void SaveAsTemplate()
        {
            var plugin = (Plugin)this.Plugin;
            string name = plugin.AllowSaveTemplates ? Application.Instance.AskName(plugin.Info?.Title ?? plugin.Info?.Name) : null;
            if (!string.IsNullOrEmpty(name))
                Application.Instance.PluginTemplates.Add(new PluginSettingsTemplate(plugin.GetType(), name, plugin.FilterPluginSettingsBeforeSavingIntoTemplate(this.Settings)));
        }

        public void ApplyTemplate(IChartObjectTemplate template) => ((Plugin)this.Plugin).ApplyTemplate(((PluginSettingsTemplate)template).Settings);

        public void RenameTemplate(IChartObjectTemplate template)
        {
            string name = Application.Instance.AskName(template.Name);
            if (!string.IsNullOrEmpty(name))
                ((PluginSettingsTemplate)template).Name = name;
        }

        public void RemoveTemplate(IChartObjectTemplate template) => Application.Instance.PluginTemplates.Remove((PluginSettingsTemplate)template);
    }
}
