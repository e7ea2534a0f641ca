// Stand-in for the trading platform's API: the keys that a chart and the plug-ins attached to it share (the plug-in's
// custom property, the events they exchange, the parameters the chart hands on).
namespace TradingPlatform.PresentationLayer.Renderers
{
    public static partial class Constants
    {
        public const string IS_CHARTADABLE = nameof(IS_CHARTADABLE);
        public const string EVENT_ALLOW_BAR_SELECTION = nameof(EVENT_ALLOW_BAR_SELECTION);
        public const string EVENT_SET_TIME_SALES_LOAD_INTERVAL = nameof(EVENT_SET_TIME_SALES_LOAD_INTERVAL);
        // the keys that the chart panel (093) hands its time & sales the bars' interval and its formatter under
        public const string FROM_TIME_PROPERTY = "start";
        public const string TO_TIME_PROPERTY = "end";
        public const string FORMATTED_VALUE_PROVIDER_PROPERTY = "valueFormatter";
    }
}
