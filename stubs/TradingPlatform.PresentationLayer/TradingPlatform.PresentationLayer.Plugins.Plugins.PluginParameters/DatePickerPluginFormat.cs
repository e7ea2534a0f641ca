// Stand-in for the trading platform's API: what a date-range picker lets the user pick (dates, dates with times, the
// connection's time ranges...).
namespace TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters
{
    public enum DatePickerPluginFormat
    {
        Date,
        DateTime,
        Connection,
        Full,
        SingleTwoDates,
    }
}
