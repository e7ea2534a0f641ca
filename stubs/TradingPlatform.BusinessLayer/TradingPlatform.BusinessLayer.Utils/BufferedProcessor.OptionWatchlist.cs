// Stand-in for the trading platform's API: how many pushed items still wait (059's option watchlist clears its progress
// text once no drop waits).
namespace TradingPlatform.BusinessLayer.Utils
{
    public abstract partial class BufferedProcessor<T>
    {
        public int QueueDepth => this.queue?.Count ?? 0;
    }
}
