/*
 * Quote values as doubles: bid and ask, each with its size, and a time.
 */
using System.Reflection;

namespace SyteNo.API.RTD.Models;

[Obfuscation(Exclude = true)]
class IxtaRoQuoteItem
{
    public double Bid { get; set; }
    public double BidSize { get; set; }
    public double Ask { get; set; }
    public double AskSize { get; set; }
    public DateTime Time { get; set; }
}
