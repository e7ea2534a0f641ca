// Stand-in for the trading platform's API: what kind of connection a connection is (the modules set it on the
// connections they create, and filter lookups by it).
namespace TradingPlatform.BusinessLayer
{
    public enum ConnectionType
    {
        Unknown,
        Broker,
        DataReceiver,
        Demo,
        ExternalData,
        Local,
        LocalMemory,
        REST,
        Rt1,
        RtSp,
        Server,
        Simulation,
        TestConnection,
        Backtesting,
    }
}
