/*
 * The last trade, with price and size as doubles, a side given as a gateway trade type, and a
 * time.
 */
using System.Reflection;

namespace SyteNo.API.RTD.Models;

[Obfuscation(Exclude = true)]
class IxtaRoLastItem
{
    public double Price { get; set; }
    public double Size { get; set; }
    public IxtaRoGatewayTradeType Side { get; set; }
    public DateTime Time { get; set; }
}
