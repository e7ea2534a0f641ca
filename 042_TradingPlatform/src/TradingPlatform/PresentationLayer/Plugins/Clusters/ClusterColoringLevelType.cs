namespace TradingPlatform.PresentationLayer.Plugins.Clusters;

/// <summary>
/// How a colouring level's value is read (missing from the repo): as the value itself, or relative to the largest value, in
/// percent (the colourings' settings name the second one Relative, their base Percent).
/// </summary>
enum ClusterColoringLevelType
{
    Absolute,
    Relative,
    Percent = Relative,
}
