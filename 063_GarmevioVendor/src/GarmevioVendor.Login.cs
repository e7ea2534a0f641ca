using com.omnesys.rapi;
using TradingPlatform.BusinessLayer;

namespace GarmevioVendor
{
    /// <summary>
    /// What Connect calls and the pieces lack: the connection's key (which picks the rules provider) and the login
    /// task that Connect starts once the engine and its callbacks are set up, whose alerts Connect then waits for.
    /// </summary>
    public sealed partial class GarmevioVendor
    {
        /// <summary>The key of the connection with this id: its technical name; false when there is none.</summary>
        private static bool TryGetConnectionKey(string connectionId, out string connectionKey)
        {
            connectionKey = Core.Instance.Connections[connectionId]?.Info?.TechnicalName;
            return !string.IsNullOrEmpty(connectionKey);
        }

        /// <summary>
        /// Logs in with the user and password that Connect read, on the server's connection points: trading and PnL
        /// always, market data (aggregated or by order, as the rules provider says) and history when enabled.
        /// </summary>
        private void LoginEngine()
        {
            string marketData = skipMarketData ? null : 쓥쓯.AggregatedLevel2 ? serverParams.sMdCnnctPtAggregated : serverParams.sMdCnnctPt;
            lock (callbackLock)
                garmevioEngine.login(callbacksRegistrar.Callbacks, loginUserName, password, marketData, serverParams.sTsCnnctPt, serverParams.sPnLCnnctPt, connectHistory ? serverParams.sIhCnnctPt : null);
        }
    }
}
