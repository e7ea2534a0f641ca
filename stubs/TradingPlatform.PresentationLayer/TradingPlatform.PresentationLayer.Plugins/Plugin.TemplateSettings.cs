// Stand-in for the trading platform's API: what a plug-in's settings become when the platform saves them into a template,
// applies a template or duplicates the plug-in. The base keeps them as they are.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual object GetDuplicateParameters() => null;

        public virtual IList<SettingItem> FilterPluginSettingsBeforeSavingIntoTemplate(IList<SettingItem> settings) => settings;

        protected virtual IList<SettingItem> FilterSettingsBeforeApplyTemplate(IList<SettingItem> settings) => settings;

        protected internal virtual void ApplyTemplate(IList<SettingItem> settings) => this.Settings = this.FilterSettingsBeforeApplyTemplate(settings);
    }
}
