/*
 * Pairs the first platform connection whose vendor name matches a string (ordinal, case-sensitive)
 * with a workspace name; ConnectionInfo is null when none matches.
 */
using System.Linq;
using TradingPlatform.BusinessLayer;
using PlatformCore = TradingPlatform.BusinessLayer.Core;

namespace WelcomeScreenPlugin;
internal class ConnectionElement
{
    public ConnectionInfo ConnectionInfo { get; private set; }

    public string WorkspaceName { get; private set; }

    public ConnectionElement(string vendorName, string workspaceName)
    {
        ConnectionInfo = PlatformCore.Instance.Connections.ConnectionsInfo.FirstOrDefault(connection => connection.VendorName.Equals(vendorName));
        WorkspaceName = workspaceName;
    }

}
