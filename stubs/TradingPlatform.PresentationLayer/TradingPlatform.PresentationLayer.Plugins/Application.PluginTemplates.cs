// Stand-in for the trading platform's API: what the platform keeps of a plug-in type's settings (the defaults that a new
// plug-in of the type opens with, and the named templates saved from its settings screen), and its name dialog. The
// stand-in has no dialog window: the run that plays the user answers it (proposed name to the name given; none keeps
// the proposed name, an empty answer cancels).
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public Dictionary<Type, IList<SettingItem>> PluginDefaults { get; } = new Dictionary<Type, IList<SettingItem>>();

        public List<PluginSettingsTemplate> PluginTemplates { get; } = new List<PluginSettingsTemplate>();

        public Func<string, string> NameDialog { get; set; }

        internal string AskName(string proposed) => this.NameDialog == null ? proposed : this.NameDialog(proposed);
    }
}
