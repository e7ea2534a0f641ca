/*
 * Kinds of position figure, each with readable Description text. None is 0, and profit/loss is
 * split by unit: currency, ticks, points, and gross or net currency.
 */
using System.ComponentModel;
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer
{
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    public enum PositionInfoTypeEnum
    {
        [Description("None")]
        None,

        [Description("Currency")]
        PLByCurrency,

        [Description("Ticks")]
        PLByTicks,

        [Description("Average open price")]
        AverageOpenPrice,

        [Description("Break even")]
        BreakEven,

        [Description("Net QTY")]
        NetQTY,

        [Description("Long/Short qty")]
        LongShortQty,

        [Description("Long qty")]
        LongQTY,

        [Description("Short qty")]
        ShortQTY,

        [Description("Liquidation price")]
        LiquidationPrice,

        /// <summary>
        /// PLByPoints is 10 and the gross and net currency variants are 11 and 12, apart from
        /// PLByCurrency 1 and PLByTicks 2.
        /// </summary>
        [Description("Points")]
        PLByPoints,

        [Description("Currency (Gross)")]
        PLByCurrencyGross,

        [Description("Currency (Net)")]
        PLByCurrencyNet
    }
}
