/*
 * One trade: a symbol id, decimal price and volume, a timestamp with offset, and its trade type.
 */
using System.Reflection;

namespace SyteNo.API.RTD.Models;

[Obfuscation(Exclude = true)]
class IxtaRoGatewayTradeData
{
    public string SymbolId { get; set; }
    public decimal Price { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public IxtaRoGatewayTradeType Type { get; set; }
    public decimal Volume { get; set; }
}
