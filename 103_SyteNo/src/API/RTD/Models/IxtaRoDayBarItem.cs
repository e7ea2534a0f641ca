/*
 * Holds bid, ask, change, percent change, open, high, low and volume as nullable decimals, so any
 * value a message lacks stays null. The time is not nullable.
 */
using System.Reflection;

namespace SyteNo.API.RTD.Models;

[Obfuscation(Exclude = true)]
class IxtaRoDayBarItem
{
    public decimal? Bid { get; set; }
    public decimal? Ask { get; set; }
    public decimal? Change { get; set; }
    public decimal? ChangePercent { get; set; }
    public decimal? Open { get; set; }
    public decimal? High { get; set; }
    public decimal? Low { get; set; }
    public decimal? Volume { get; set; }
    public DateTime Time { get; set; }
}
