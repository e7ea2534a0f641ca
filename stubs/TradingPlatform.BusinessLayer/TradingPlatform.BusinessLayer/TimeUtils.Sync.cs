// Stand-in for the trading platform's API: whether the platform's clock failed to synchronise with its time server (the
// stand-in has no time server: the machine's clock is the platform's, nothing to fail).
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public bool IsSyncFailed => this.SyncErrorMessage != null;

        public string SyncErrorMessage { get; set; }
    }
}
