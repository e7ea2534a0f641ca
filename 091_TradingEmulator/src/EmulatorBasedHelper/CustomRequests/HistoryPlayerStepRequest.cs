using TradingPlatform.BusinessLayer;

namespace EmulatorBasedHelper.CustomRequests
{
    /// <summary>
    /// Asks a replaying emulator connection at the Slow speed to play its next quote.
    /// </summary>
    public sealed class HistoryPlayerStepRequest : RequestParameters
    {
    }
}
