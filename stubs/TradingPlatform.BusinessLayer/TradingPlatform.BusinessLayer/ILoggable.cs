// Stand-in for the trading platform's API: a record that can be written to a log as an event and its message.
namespace TradingPlatform.BusinessLayer
{
    public partial interface ILoggable
    {
        string Event { get; }

        string Message { get; }
    }
}
