// Stand-in for the trading platform's API: the names of the shared properties and events that the chart panel and the
// plug-ins beside it (order entry, indicators, export) exchange; each gives its own name.
namespace TradingPlatform.PresentationLayer.Renderers
{
    public static partial class Constants
    {
        public const string CurrentIndicators = nameof(CurrentIndicators);
        public const string EndOfBarReplay = nameof(EndOfBarReplay);
        public const string ExportPluginData = nameof(ExportPluginData);
        public const string HistoryAggregation = nameof(HistoryAggregation);
        public const string OE_Open_Invoke = nameof(OE_Open_Invoke);
        public const string OE_Properties_Changed = nameof(OE_Properties_Changed);
        public const string OE_Selected_Symbol_Changed = nameof(OE_Selected_Symbol_Changed);
        public const string RestoreChartRange = nameof(RestoreChartRange);
        public const string SelectedIndicator = nameof(SelectedIndicator);
    }
}
