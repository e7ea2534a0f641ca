namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// The cluster renderer as the volume analysis screen's cluster editor sets it (missing from the repo: the members
    /// that its editor calls).
    /// </summary>
    public interface IClusterChartRenderer
    {
        VolumeAnalysisField DataSource1 { get; set; }

        VolumeAnalysisField DataSource2 { get; set; }

        ClusterChartRendererDataSourceMode DataSourceMode { get; set; }

        ClusterChartRendererBackGround BackGround { get; set; }

        ClusterChartRendererVisualization Visualization { get; set; }
    }
}
