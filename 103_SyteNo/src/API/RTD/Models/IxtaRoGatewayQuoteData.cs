/*
 * Quote data with a nullable symbol and symbol name, and last price, best bid, best ask, change,
 * open, high, low and volume as nullable decimals. It also has two optional timestamps, and any
 * field a message lacks stays null.
 */
using System.Reflection;

namespace SyteNo.API.RTD.Models;

[Obfuscation(Exclude = true)]
class IxtaRoGatewayQuoteData
{
    public string? Symbol { get; set; }
    public string? SymbolName { get; set; }
    public decimal? LastPrice { get; set; }
    public decimal? BestBid { get; set; }
    public decimal? BestAsk { get; set; }
    public decimal? Change { get; set; }
    public decimal? ChangePercent { get; set; }
    public decimal? Open { get; set; }
    public decimal? High { get; set; }
    public decimal? Low { get; set; }
    public decimal? Volume { get; set; }
    public DateTimeOffset? LastUpdated { get; set; }
    public DateTimeOffset? Timestamp { get; set; }
}
