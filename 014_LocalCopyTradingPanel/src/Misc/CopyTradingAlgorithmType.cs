/*
 * Lists the two copy algorithms, request copying and portfolio copying, each labelled with a
 * Description.
 */
using System.ComponentModel;

namespace LocalCopyTradingPanel.Misc
{
    public enum CopyTradingAlgorithmType
    {
        [Description("Requests copying")]
        RequestCopying,

        [Description("Portfolio copying")]
        PortfolioCopying
    }
}
