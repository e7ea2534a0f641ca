// Stand-in for the trading platform's API: a wait for an answer of type T.
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class ResponseWaiter<T> : ResponseWaiterBase
    {
        public ResponseWaiter(long requestId) : base(requestId) { }

        public T Response { get; set; }
    }
}
