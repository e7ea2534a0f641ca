namespace ChartPanel
{
    /// <summary>
    /// The folder that the chart's screens (the exporter, the favourite drawings) name as theirs by this class's name
    /// (defined nowhere in the repo).
    /// </summary>
    internal static class Screens
    {
    }
}
