// Stand-in for the trading platform's API: what a table panel offers its subclasses beside the table: the rule that
// allows its export, its alert settings screen (opened by name), and the platform's own filter and import menu items,
// which a panel may take away or hide (this stand-in has no filter popup or import, so its menus hold neither).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TablePlugin
    {
        protected const string ExportBehavior = nameof(ExportBehavior);

        protected readonly NativeMenuItem фильтровать = new NativeMenuItem { Text = loc._("Filter") };

        protected readonly NativeMenuItem importMenuItem = new NativeMenuItem { Text = loc._("Import") };

        protected void ShowAlertSettings(string pluginName) =>
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = pluginName, Parameters = new PluginParameters().Add(nameof(Table), this.table) });
    }
}
