using System.Drawing;

namespace ImbalancesClusterChart.Common;

/// <summary>The brushes of one imbalance level's zones, buy and sell (missing from the repo).</summary>
class ImbalanceBrushPair
{
    public SolidBrush BuyBrush { get; set; }

    public SolidBrush SellBrush { get; set; }
}
