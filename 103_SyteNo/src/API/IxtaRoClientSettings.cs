/*
 * Holds the REST endpoint and the market and user RTD endpoints. All three are set only through
 * the constructor, since the setters are private.
 */
using System.Reflection;

namespace SyteNo.API;

[Obfuscation(Exclude = true)]
class IxtaRoClientSettings
{
    public string RestEndPoint { get; private set; }
    public string MarketRTDEndPoint { get; private set; }
    public string UserRTDEndPoint { get; private set; }

    public IxtaRoClientSettings(string restEndPoint, string marketRTDEndPoint, string userRTDEndPoint)
    {
        RestEndPoint = restEndPoint;
        MarketRTDEndPoint = marketRTDEndPoint;
        UserRTDEndPoint = userRTDEndPoint;
    }
}
