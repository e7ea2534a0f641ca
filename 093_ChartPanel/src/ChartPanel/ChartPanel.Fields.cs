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

        private bool 쒃쓥;
        private bool 쒃쒺 = true;
        private bool 쒃쒚;
        private bool 쒃쓇;

        private bool 쒃쒂;
        private double 쒃쒩;
        private string 쒃쓉;
        private IList<SettingItem> 쒃쒝;
        private PluginParameters 쒃쓦;

        private bool 쒃쒼;
        private IPlugin 쒃쓰;
        private string 쒃쒶;

        private bool 쒃쒔;
        private IPlugin 쒃쓙;
        private string 쒃쒕;
    }
}
