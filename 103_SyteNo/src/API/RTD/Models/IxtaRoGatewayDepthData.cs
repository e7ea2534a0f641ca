/*
 * One depth entry: a timestamp, a depth type, price and volume as decimals, and an int current
 * volume.
 */
using System.Reflection;

namespace SyteNo.API.RTD.Models;

[Obfuscation(Exclude = true)]
class IxtaRoGatewayDepthData
{
    public DateTimeOffset Timestamp { get; set; }
    public GatewayDepthType Type { get; set; }
    public decimal Price { get; set; }
    public decimal Volume { get; set; }
    public int CurrentVolume { get; set; }
}
