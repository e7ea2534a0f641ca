/*
 * Maps a numeric code to a display text. Codes 1 through 7 each get their own text, and any other
 * value, including 0 or a negative number, gets a shared fallback.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace SyteNo;

/// <summary>Gives the display text of a numeric code.</summary>
interface IInfoTextProvider
{
    string GetText(int number);
}

class IxtaRoInfoProvider : IInfoTextProvider
{
    public string GetText(int number)
        => number switch
        {
            1 => b.l.쓢쓅(),
            2 => b.l.쓢쓬(),
            3 => b.l.쓢쒰(),
            4 => b.l.쓢쓁(),
            5 => b.l.쓢쒝(),
            6 => b.l.쓢쓦(),
            7 => b.l.쓢쒂(),
            _ => b.l.쓢쒩(),
        };
}
