// Stand-in for the trading platform's API: a vendor's default connection, given with connection parameters that the stand-in does not use.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class Vendor
    {
        public static ConnectionInfo CreateDefaultConnectionInfo(string name, string vendorName, string iconPath, string technicalName, bool allowCreateCustomConnections, ConnectionState state, params object[] connectionParameters)
            => CreateDefaultConnectionInfo(name, vendorName, iconPath, technicalName, allowCreateCustomConnections, state);
    }
}
