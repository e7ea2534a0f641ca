/*
 * Supplies connection settings and the list of selectable servers. CreateClientSettings builds the
 * REST base address by wrapping a server's RestEndpoint between a prefix and a suffix from
 * StringTable, and passes both real-time addresses through unchanged. Server entries come from
 * numbered StringTable accessors, so each IxtaRoServerInfo takes its name, REST domain and two hub
 * addresses from the same index.
 */
using SyteNo.API;
using System.Collections.Generic;
using System.Reflection;
using TradingPlatform.BusinessLayer;
using static SyteNo.StringTable;

namespace SyteNo
{
    [Obfuscation(Exclude = true)]
    internal class IxtaRoUtils
    {
        /// <summary>
        /// For an endpoint value E the address is https_protocol() + E + api_subdomain() joined
        /// with no separators. RestEndpoint must therefore hold neither of the pieces those
        /// accessors add, or they will appear twice.
        /// </summary>
        internal static IxtaRoClientSettings CreateClientSettings(string restEndpoint, string marketRTD, string userRTD)
        {
            return new IxtaRoClientSettings(https_protocol() + restEndpoint + api_subdomain(), marketRTD, userRTD);
        }

        /// <summary>
        /// A new list is built on every read, so a caller may change its copy without affecting
        /// other callers. Each read also evaluates the StringTable accessors and the branding check
        /// again.
        /// </summary>
        public static List<IxtaRoServerInfo> AvailableServers
        {
            get
            {
                var servers = new List<IxtaRoServerInfo>()
                {
                    new IxtaRoServerInfo(ServerName01(), RestDomain01(), MarketHub01(), UserHub01()),
                    new IxtaRoServerInfo(ServerName02(), RestDomain02(), MarketHub02(), UserHub02()),
                    new IxtaRoServerInfo(ServerName03(), RestDomain03(), MarketHub03(), UserHub03()),
                    new IxtaRoServerInfo(ServerName04(), RestDomain04(), MarketHub04(), UserHub04()),
                    new IxtaRoServerInfo(ServerName05(), RestDomain05(), MarketHub05(), UserHub05()),
                    new IxtaRoServerInfo(ServerName06(), RestDomain06(), MarketHub06(), UserHub06()),
                    new IxtaRoServerInfo(ServerName07(), RestDomain07(), MarketHub07(), UserHub07()),
                    new IxtaRoServerInfo(ServerName08(), RestDomain08(), MarketHub08(), UserHub08()),
                    new IxtaRoServerInfo(ServerName09(), RestDomain09(), MarketHub09(), UserHub09()),
                    new IxtaRoServerInfo(ServerName10(), RestDomain10(), MarketHub10(), UserHub10()),
                    new IxtaRoServerInfo(ServerName11(), RestDomain11(), MarketHub11(), UserHub11()),
                    new IxtaRoServerInfo(ServerName12(), RestDomain12(), MarketHub12(), UserHub12()),
                    new IxtaRoServerInfo(ServerName13(), RestDomain13(), MarketHub13(), UserHub13()),
                    new IxtaRoServerInfo(ServerName14(), RestDomain14(), MarketHub14(), UserHub14()),
                    new IxtaRoServerInfo(ServerName15(), RestDomain15(), MarketHub15(), UserHub15()),
                    new IxtaRoServerInfo(ServerName16(), RestDomain16(), MarketHub16(), UserHub16()),
                    new IxtaRoServerInfo(ServerName17(), RestDomain17(), MarketHub17(), UserHub17()),
                    new IxtaRoServerInfo(ServerName18(), RestDomain18(), MarketHub18(), UserHub18()),
                    new IxtaRoServerInfo(ServerName19(), RestDomain19(), MarketHub19(), UserHub19()),
                    new IxtaRoServerInfo(ServerName20(), RestDomain20(), MarketHub20(), UserHub20())
                };
                if (Core.Instance.BrandingInformation.ApplicationName == BrandedApplicationName())
                {
                    servers.Add(new IxtaRoServerInfo(BrandedServerName(), BrandedRestDomain(), BrandedMarketHub(), BrandedUserHub()));
                }

                servers = new List<IxtaRoServerInfo>()
                {
                    new IxtaRoServerInfo(ServerName17(), RestDomain17(), MarketHub17(), UserHub17()),
                };

                return servers;
            }
        }
    }
}
