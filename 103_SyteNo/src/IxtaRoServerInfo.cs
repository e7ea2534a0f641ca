/*
 * Fixed record of one server's name, REST endpoint and two real-time addresses, one for market
 * data and one for user data. The setters are private, so only the constructor sets them.
 */
using System.Reflection;

namespace SyteNo
{
    [Obfuscation(Exclude = true)]
    internal class IxtaRoServerInfo
    {
        public string Name { get; private set; }
        public string RestEndpoint { get; private set; }

        public string MarketRTD { get; private set; }
        public string UserRTD { get; private set; }

        public IxtaRoServerInfo(string name, string restEndpoint, string marketData, string userData)
        {
            this.Name = name;
            this.RestEndpoint = restEndpoint;
            this.MarketRTD = marketData;
            this.UserRTD = userData;
        }
    }
}
