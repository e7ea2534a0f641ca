// The chart panel's fields that its partial files use and that no part declares (the backing fields of its layout,
// order-entry, time & sales and power-trades properties).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace ChartPanel
{
    public partial class ChartPanel
    {
        // The splitters between the chart and its side panels.
        private INativeControl secondPanelSeparator;
        private INativeControl firstPanelSeparator;

        private bool showSideBar;
        private bool showToolBar = true;
        private bool enableEventTrading;
        private bool strikesWarningBlink;

        private bool showOe;
        private double oeQuantity;
        private string restoreOeId;
        private IList<SettingItem> pendingOeSettings;
        private PluginParameters pendingOeParameters;

        private bool timeSalesVisible;
        private IPlugin timeSalesPanel;
        private string timeSalesRestoreId;

        private bool powerTradesPanelVisible;
        private IPlugin powerTradesPanel;
        private string powerTradesRestoreId;
    }
}
