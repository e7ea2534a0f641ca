namespace VolumeAnalysisPlugin.PluginTypes.VwapPluginType
{
    /// <summary>
    /// What a VWAP row's check box asks of the chart: show or hide the VWAP line of that number.
    /// </summary>
    internal class VWAPChartActionDetails
    {
        public int Index { get; set; }

        public bool Visibility { get; set; }
    }
}
