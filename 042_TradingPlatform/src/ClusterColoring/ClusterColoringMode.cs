namespace ClusterColoring;

/// <summary>
/// How the custom cluster colouring colours a level (missing from the repo): shaded by the value's share of the largest
/// (gradient), or in its level's own colour (the cluster renderer calls this Row).
/// </summary>
enum ClusterColoringMode
{
    Gradient,
    Levels,
    Row = Levels,
}
