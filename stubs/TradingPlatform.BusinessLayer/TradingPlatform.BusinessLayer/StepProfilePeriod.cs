// Stand-in for the trading platform's API: the span of each of a step profile's steps.
namespace TradingPlatform.BusinessLayer
{
    public enum StepProfilePeriod
    {
        Minute,
        Hour,
        Day,
        Week,
        Month,
    }
}
