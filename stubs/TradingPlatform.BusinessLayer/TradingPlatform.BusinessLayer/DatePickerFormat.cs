// Stand-in for the trading platform's API: how a date picker shows its date and time.
namespace TradingPlatform.BusinessLayer
{
    public enum DatePickerFormat
    {
        Long,
        HHmm,
        yyyy_MM_dd,
        DateAndTimeWithoutDropDown,
    }
}
