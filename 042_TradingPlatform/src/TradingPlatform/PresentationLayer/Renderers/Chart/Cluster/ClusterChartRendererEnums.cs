namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The cluster renderer's columns (missing from the repo): one data source, two side by side, or the imbalance view
    /// (sell volume against buy volume). The volume analysis screen's cluster editor names them Common, Dynamic, Combined.
    /// </summary>
    public enum ClusterChartRendererDataSourceMode
    {
        Single,
        Double,
        ImbalanceView,
        Common = Single,
        Dynamic = Double,
        Combined = ImbalanceView,
    }

    /// <summary>
    /// How the cluster renderer colours a level's background (missing from the repo). ColoringByVolume2Data is an older
    /// saved value read as ColoringByVolume. The cluster editor names them in its list's order (Type0 ... differentcolor).
    /// </summary>
    public enum ClusterChartRendererBackGround
    {
        None,
        ColoringByDataType,
        ColoringByDelta,
        ColoringByTrades,
        ColoringByVolume,
        Custom,
        ColoringByVolume2Data,
        Type0 = None,
        stripesbymax = ColoringByDataType,
        type1 = ColoringByDelta,
        emptycells = ColoringByTrades,
        transparent = ColoringByVolume,
        differentcolor = Custom,
    }

    /// <summary>
    /// What the cluster renderer draws per level (missing from the repo): the values, or a histogram. The cluster editor
    /// names them Cluster and Footprint.
    /// </summary>
    public enum ClusterChartRendererVisualization
    {
        ClusterValues,
        Histogram,
        Cluster = ClusterValues,
        Footprint = Histogram,
    }

    /// <summary>What the imbalance view's maximum is measured against (missing from the repo).</summary>
    internal enum ImbalancePOCType
    {
        D3AsAZero,
        PriceLevelAsZero,
    }

    /// <summary>The side of an imbalance zone (missing from the repo; the zone's type).</summary>
    internal enum ImbalanceType
    {
        BuyImbalance,
        SellImbalance,
    }

    /// <summary>When the real-time maxima of the custom colouring are calculated again (missing from the repo).</summary>
    internal enum RealTimeCalculationMode
    {
        UpdateByNewBar,
    }
}
