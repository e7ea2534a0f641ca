/*
 * Holds ask and bid levels in two lists that the constructor creates empty. Only the constructor
 * assigns them, so neither is null.
 */
using System.Reflection;

namespace SyteNo.API.RTD.Models;

[Obfuscation(Exclude = true)]
class IxtaRoOrderBook
{
    public List<IxtaRoOrderBookItem> Asks { get; private set; }
    public List<IxtaRoOrderBookItem> Bids { get; private set; }

    public IxtaRoOrderBook()
    {
        Asks = new();
        Bids = new();
    }
}
