// Stand-in for the trading platform's API: the screen or tool that sent a trading request.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class RequestParameters
    {
        public string SendingSource { get; set; }
    }
}
