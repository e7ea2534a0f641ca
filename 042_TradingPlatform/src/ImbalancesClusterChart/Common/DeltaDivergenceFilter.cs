namespace ImbalancesClusterChart.Common;

/// <summary>
/// Which bars show the delta divergence arrows (missing from the repo): every bar, or only bars whose high or low trend has
/// lasted the set number of bars (the cluster renderer names them All and HighLowTrend).
/// </summary>
enum DeltaDivergenceFilter
{
    AbsoluteValue,
    HighLowRatioOnly,
    All = AbsoluteValue,
    HighLowTrend = HighLowRatioOnly,
}
