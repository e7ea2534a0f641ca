using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace GarmevioVendor
{
    /// <summary>The servers that a connection can choose: the server configurations embedded in this assembly.</summary>
    sealed class ConnectionServersProvider
    {
        readonly ServerConfigurationProvider configurations = new ServerConfigurationProvider();

        public List<SelectItem> GetServers() => configurations.GetItems();
    }
}
