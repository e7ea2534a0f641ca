/*
 * Holds the string keys that the market depth panel passes around. Every key except
 * AbbreviateVolumes is built with nameof, so its value is exactly its own identifier, and renaming
 * a constant also changes its string value. All of them are compile-time constants, so they can be
 * used in switch cases and attribute arguments as well as in ordinary calls.
 */
using TradingPlatform.BusinessLayer.Configurations;

namespace LadderViewPanelPlugins
{
    /// <summary>
    /// The names that the market depth panel uses: its plug-in's name and texts, the keys of its settings' groups and
    /// the items of its menu. Each holds its own name, the abbreviate-volumes key the platform's general setting.
    /// </summary>
    internal static class LadderViewConstants
    {
        /// <summary>
        /// This is the only key that differs from its own name. It takes the platform's
        /// abbreviations table id, so it names the same entry as the platform's own abbreviation
        /// setting rather than a panel-only one.
        /// </summary>
        public const string AbbreviateVolumes = AbbreviationsKeys.AbbreviateVolumesTableId;
        /// <summary>
        /// From here on each value is the identifier itself: MarketDepthPanelName is
        /// "MarketDepthPanelName". Two of these constants can share a value only if they share a
        /// name.
        /// </summary>
        public const string MarketDepthPanelName = nameof(MarketDepthPanelName);
        public const string MarketDepth = nameof(MarketDepth);
        public const string MarketDepthPanel = nameof(MarketDepthPanel);
        public const string Types = nameof(Types);
        public const string MarketDepthPanelTemplate = nameof(MarketDepthPanelTemplate);
        public const string MarketDepthPanelIcon = nameof(MarketDepthPanelIcon);
        public const string MarketDepthPanelHelpLink = nameof(MarketDepthPanelHelpLink);
        public const string MarketDepthSendingSource = nameof(MarketDepthSendingSource);
        /// <summary>
        /// These name the settings pages: main, layers, orders, limit order and indicators. The
        /// risk-profile hotkey opens OrdersSettings.
        /// </summary>
        public const string MainSettings = nameof(MainSettings);
        public const string LayersSettings = nameof(LayersSettings);
        public const string OrdersSettings = nameof(OrdersSettings);
        public const string LimitOrderSettings = nameof(LimitOrderSettings);
        public const string IndicatorsSettings = nameof(IndicatorsSettings);
        /// <summary>
        /// These are keys for the groups of settings inside those pages.
        /// </summary>
        public const string CommonGroup = nameof(CommonGroup);
        public const string POGroup = nameof(POGroup);
        public const string PCGroup = nameof(PCGroup);
        public const string LimitOrdersGroup = nameof(LimitOrdersGroup);
        public const string GeneralGroup = nameof(GeneralGroup);
        public const string MarketDepthGroup = nameof(MarketDepthGroup);
        public const string VolumeProfileSettings = nameof(VolumeProfileSettings);
        public const string VPGeneralGroup = nameof(VPGeneralGroup);
        public const string VPVisualGroup = nameof(VPVisualGroup);
        public const string OrderOverlayGroup = nameof(OrderOverlayGroup);
        /// <summary>
        /// These are column keys. ADR, VDR, VolumeProfile and VPColumns have no group key of their
        /// own. Most later columns are followed by the same text with Group appended.
        /// IndicatorPrice/IndPriceGroup, VolumeDetailed/VolDetailedGroup and
        /// VolumeProfileColumn/VolumeProfileGroup use a shortened group key instead.
        /// </summary>
        public const string ADR = nameof(ADR);
        public const string VDR = nameof(VDR);
        public const string VolumeProfile = nameof(VolumeProfile);
        public const string VPColumns = nameof(VPColumns);
        public const string IndicatorPrice = nameof(IndicatorPrice);
        public const string IndPriceGroup = nameof(IndPriceGroup);
        public const string Volumes = nameof(Volumes);
        public const string VolumesGroup = nameof(VolumesGroup);
        public const string VolumeDetailed = nameof(VolumeDetailed);
        public const string VolDetailedGroup = nameof(VolDetailedGroup);
        public const string Delta = nameof(Delta);
        public const string DeltaGroup = nameof(DeltaGroup);
        public const string DeltaPercentage = nameof(DeltaPercentage);
        public const string DeltaPercentageGroup = nameof(DeltaPercentageGroup);
        public const string BidAsk = nameof(BidAsk);
        public const string BidAskGroup = nameof(BidAskGroup);
        public const string VolumeProfileColumn = nameof(VolumeProfileColumn);
        public const string VolumeProfileGroup = nameof(VolumeProfileGroup);
        public const string Trades = nameof(Trades);
        public const string TradesGroup = nameof(TradesGroup);
        public const string VPCVWAP = nameof(VPCVWAP);
        public const string VPCVWAPGroup = nameof(VPCVWAPGroup);
        public const string VWAP = nameof(VWAP);
        public const string VWAPGroup = nameof(VWAPGroup);
        public const string POI = nameof(POI);
        public const string POIGroup = nameof(POIGroup);
        public const string BuyVolume = nameof(BuyVolume);
        public const string BuyVolumeGroup = nameof(BuyVolumeGroup);
        public const string SellVolume = nameof(SellVolume);
        public const string SellVolumeGroup = nameof(SellVolumeGroup);
        public const string AverageTradeSize = nameof(AverageTradeSize);
        public const string AverageTradeSizeGroup = nameof(AverageTradeSizeGroup);
        public const string MaxTradeSize = nameof(MaxTradeSize);
        public const string MaxTradeSizeGroup = nameof(MaxTradeSizeGroup);
        /// <summary>
        /// These are keys for the histogram settings and for the volume profile's depth and
        /// per-symbol options.
        /// </summary>
        public const string HistogramsSettings = nameof(HistogramsSettings);
        public const string VPDepths = nameof(VPDepths);
        public const string VPPerSymbol = nameof(VPPerSymbol);
        /// <summary>
        /// These are menu item names: symbol selection, expiration change, the order entry, limit
        /// orders and level 1 panels, and the toolbar and settings context menus.
        /// </summary>
        public const string SelectSymbol = nameof(SelectSymbol);
        public const string ChangeExpiration = nameof(ChangeExpiration);
        public const string OrderEntryPanel = nameof(OrderEntryPanel);
        public const string LimitOrdersPanel = nameof(LimitOrdersPanel);
        public const string ToolbarContextMenu = nameof(ToolbarContextMenu);
        public const string Level1Panel = nameof(Level1Panel);
        public const string SettingsContextMenu = nameof(SettingsContextMenu);
    }
}
