/*
 * Enumerates the two ways copied quantity can be sized, each with a Description label.
 */
using System.ComponentModel;

namespace LocalCopyTradingPanel.BusinessLayer
{
    public enum LocalCopyTradingQuantityMode
    {
        [Description("Percentage")]
        Percentage,

        [Description("Multiplier")]
        Multiplier
    }
}
