// The cluster renderer's helpers stand in the folder under other names (another version's): it is joined to them here.
// The custom colouring = ClusterColoring.VolumeClusterRenderer, the imbalance settings = ImbalancesClusterChartSettings,
// the imbalance data of the bars (zones, per-bar caches and levels) = ImbalanceZoneCalculator, BarVolumeCache,
// PriceLevelInfo, the merged levels of a compressed bar = ClusterData's running values; the colourings' bases are
// Plugins.Clusters' (ClusterColoringType, DefaultClusterColoringType, ColorLevel, ClusterColoringLevelType).
global using CustomColoringManager = ClusterColoring.VolumeClusterRenderer;
global using ColoringModeType = ClusterColoring.ClusterColoringMode;
global using ImbalanceManager = ImbalancesClusterChart.ImbalancesClusterChartSettings;
global using DeltaDivergenceFilterType = ImbalancesClusterChart.Common.DeltaDivergenceFilter;
global using VADataStorage = TradingPlatform.PresentationLayer.Renderers.Chart.ImbalanceZoneCalculator;
global using ImbalanceData = TradingPlatform.PresentationLayer.Renderers.Chart.BarVolumeCache;
global using ImbalanceLevelData = TradingPlatform.PresentationLayer.Renderers.Chart.PriceLevelInfo;
global using ImbalanceZone = TradingPlatform.PresentationLayer.Renderers.Chart.ImbalanceZone;
global using ClusterItemAggregator = ClusterData.IVolumeDeltaValue;
global using SingleFieldClusterItemAggregator = ClusterData.VolumeDeltaMaxValue;
global using DoubleFieldClusterItemAggregator = ClusterData.VolumeDeltaPairMaxValue;
global using ClusterLevelsColoring = TradingPlatform.PresentationLayer.Plugins.Clusters.ClusterColoringType;
global using DeltaLevelsColoringBase = TradingPlatform.PresentationLayer.Plugins.Clusters.DefaultClusterColoringType;
global using ClusterColoringLevelItem = TradingPlatform.PresentationLayer.Plugins.Clusters.ColorLevel;
global using ClusterLevelType = TradingPlatform.PresentationLayer.Plugins.Clusters.ClusterColoringLevelType;
