/*
 * Two option sets for a clock: its drawing style, and 24-hour or AM/PM display.
 */
using System.Reflection;
using System.Text.Json;
using TradingPlatform.BusinessLayer;

namespace GlobalTimesPanel
{
    [Obfuscation(Exclude = true)]
    internal enum ClockStyleType
    {
        Analog,
        Digital
    }

    [Obfuscation(Exclude = true)]
    internal enum TimeFormat
    {
        Hour24,
        AMPM
    }
}
