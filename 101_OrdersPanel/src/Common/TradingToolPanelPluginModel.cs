// Where a trading tool panel's help page is: its template's page among the help files.
namespace OrdersPanel.Common
{
    internal static class TradingToolPanelPluginModel
    {
        public static string GetHelpFilesPath(string templateName) => templateName + ".html";
    }
}
