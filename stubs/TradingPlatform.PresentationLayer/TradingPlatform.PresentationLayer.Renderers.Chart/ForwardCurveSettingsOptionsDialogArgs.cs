// Stand-in for the trading platform's API: what the forward-curve contract settings screen edits for a root (its spot
// symbol, whether its fair price shows) and which of these it may change.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ForwardCurveSettingsOptionsDialogArgs
    {
        public bool AllowRoot { get; set; }
        public bool AllowSpotSymbol { get; set; }
        public bool AllowFairPrice { get; set; }
        public bool ShowFairPrice { get; set; }
        public string Root { get; set; }
        public string ConnectionID { get; set; }
        public Symbol SpotSymbol { get; set; }
        public object RootItem { get; set; }
    }
}
