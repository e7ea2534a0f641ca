/*
 * One price level as a struct, so an item read from a list is an independent copy.
 */
using System.Reflection;

namespace SyteNo.API.RTD.Models;

[Obfuscation(Exclude = true)]
struct IxtaRoOrderBookItem
{
    public double Price { get; set; }
    public double Size { get; set; }
    public DateTime Time { get; set; }
}
