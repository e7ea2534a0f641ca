using TradingPlatform.BusinessLayer;

namespace EmulatorBasedHelper.CustomRequests
{
    /// <summary>
    /// Asks a simulator connection to keep nothing of this session: on disconnect it saves no state
    /// and removes its temp files.
    /// </summary>
    public sealed class RequestParametersTradingSimulatorRemoveCache : RequestParameters
    {
    }
}
