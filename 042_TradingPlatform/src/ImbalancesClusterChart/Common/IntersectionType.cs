namespace ImbalancesClusterChart.Common;

/// <summary>
/// Which part of a later bar ends an imbalance zone that it reaches (missing from the repo): its whole range
/// (Rectangle), or its body.
/// </summary>
enum IntersectionType
{
    Rectangle,
    Circle,
}
