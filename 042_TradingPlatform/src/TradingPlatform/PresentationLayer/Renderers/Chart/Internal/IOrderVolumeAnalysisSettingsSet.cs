/*
 * Shared enums and small interfaces that chart renderers use for volume analysis, context menus,
 * info windows, legends and drawing storage. None of them holds state or logic. Each enum names a
 * choice, and each interface sets the calls a renderer class must answer. Enum members without
 * explicit values are numbered from 0 in declaration order, so the first member is the default and
 * reordering members changes any stored integer. Several enums carry
 * System.ComponentModel.Description text that differs from the member name, for example "By bar"
 * for ByBar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Internal
{
    /// <summary>
    /// Default is 0 and TimeOnly is 1. Reading the Description attribute returns text such as "Time
    /// only", not the member name.
    /// </summary>
    enum TimeFormatMode
    {
        [System.ComponentModel.Description("Default")]
        Default,
        [System.ComponentModel.Description("Time only")]
        TimeOnly,
    }

    /// <summary>
    /// Ways to fold many values into one. Sum is 0, so an unset AggregationKind field reads as Sum;
    /// Last is 5.
    /// </summary>
    enum AggregationKind
    {
        Sum,
        Average,
        Min,
        Max,
        Count,
        Last
    }

    /// <summary>
    /// A disposable source of volume analysis values. Load takes a whole HistoricalData and Update
    /// takes a single IHistoryItem. Both getters read a VolumeAnalysisField for a long key.
    /// </summary>
    interface IVolumeAnalysisCalculator : IDisposable
    {
        double GetValue(VolumeAnalysisField field, long key);
        double GetPreviousValue(VolumeAnalysisField field, long key);
        void Load(HistoricalData historicalData);
        void Update(IHistoryItem historyItem);
    }

    enum VolumeDisplayMode
    {
        Total,
        Split
    }

    enum HistogramAlignment
    {
        Left,
        Center,
        Right
    }

    enum UpdateSource
    {
        History,
        Realtime,
    }

    /// <summary>
    /// HeaderSortIndex gives an item's place among header items, and DrawLabel says whether its
    /// label is drawn.
    /// </summary>
    interface ISortableHeaderItem
    {
        int HeaderSortIndex { get; }
        bool DrawLabel { get; }
    }


    /// <summary>
    /// Each member's Description is its own name in lower case, so AskSize has "asksize". Anything
    /// that looks fields up by description text uses these lowercase keys, not the member names.
    /// </summary>
    enum SymbolInfoField
    {
        [System.ComponentModel.Description("ask")]
        Ask,
        [System.ComponentModel.Description("bid")]
        Bid,
        [System.ComponentModel.Description("asksize")]
        AskSize,
        [System.ComponentModel.Description("bidsize")]
        BidSize,
        [System.ComponentModel.Description("symbol")]
        Symbol,
        [System.ComponentModel.Description("description")]
        Description,
        [System.ComponentModel.Description("symboltype")]
        SymbolType,
        [System.ComponentModel.Description("expirationdate")]
        ExpirationDate,
        [System.ComponentModel.Description("strikeprice")]
        StrikePrice,
        [System.ComponentModel.Description("exchangename")]
        ExchangeName,
        [System.ComponentModel.Description("last")]
        Last,
        [System.ComponentModel.Description("lastsize")]
        LastSize,
        [System.ComponentModel.Description("lastdatetime")]
        LastDateTime,
        [System.ComponentModel.Description("open")]
        Open,
        [System.ComponentModel.Description("high")]
        High,
        [System.ComponentModel.Description("low")]
        Low,
        [System.ComponentModel.Description("volume")]
        Volume,
        [System.ComponentModel.Description("prevclose")]
        PrevClose,
        [System.ComponentModel.Description("prevsettlement")]
        PrevSettlement,
        [System.ComponentModel.Description("openinterest")]
        OpenInterest,
        [System.ComponentModel.Description("mark")]
        Mark,
        [System.ComponentModel.Description("marksize")]
        MarkSize,
        [System.ComponentModel.Description("averagetradedprice")]
        AverageTradedPrice,
        [System.ComponentModel.Description("change")]
        Change,
        [System.ComponentModel.Description("changepercentage")]
        ChangePercentage,
        [System.ComponentModel.Description("connectionname")]
        ConnectionName,
        [System.ComponentModel.Description("fundingrate")]
        FundingRate,
        [System.ComponentModel.Description("underliername")]
        UnderlierName,
        [System.ComponentModel.Description("quoteassetvolume")]
        QuoteAssetVolume,
    };

    /// <summary>
    /// Standard is 0 and therefore the default. ByBar reads "By bar" through its Description.
    /// </summary>
    enum CalculationScope
    {
        [System.ComponentModel.Description("Standard")]
        Standard,
        [System.ComponentModel.Description("By bar")]
        ByBar,
    }

    enum QuoteSource
    {
        Bid,
        Ask,
        Last
    }

    /// <summary>
    /// None is 0 and therefore the default. The Description strings give readable wording, such as
    /// "Compare to previous" for CompareToPrevious.
    /// </summary>
    enum ValueColoringMode
    {
        [System.ComponentModel.Description("None")]
        None,
        [System.ComponentModel.Description("Compare to previous")]
        CompareToPrevious,
        [System.ComponentModel.Description("By sign")]
        BySign,
        [System.ComponentModel.Description("Selected color")]
        SelectedColor,
    }

    /// <summary>
    /// Off is 0 and the default; Include is 1 and Exclude is 2.
    /// </summary>
    enum FilterMode
    {
        Off,
        Include,
        Exclude,
    }

    enum ScrollState
    {
        Normal,
        Locked
    }

    /// <summary>
    /// Adds the two mutating calls to IVolumeAnalysisItem. Merge takes a concrete
    /// VolumeAnalysisItem rather than the interface, and Clear takes no argument.
    /// </summary>
    interface IMutableVolumeAnalysisItem : IVolumeAnalysisItem
    {
        void Merge(VolumeAnalysisItem item);
        void Clear();
    }

    /// <summary>
    /// Mouse state that an info window reads and writes on its host, plus the docking calculation.
    /// </summary>
    interface IInfoWindowHost
    {
        Point CurrentMousePosition { get; set; }
        bool IsMouseIn { get; set; }
        Point LastMouseMove { get; set; }
        bool IsMouseLeaveChart { get; set; }
        /// <summary>
        /// windowBounds is passed by ref, so the call can write a new rectangle back into the
        /// caller's variable as well as returning the docking type.
        /// </summary>
        InfoWindowDockingType CalculateDocking(ref Rectangle windowBounds, InfoWindowDockingType dockingType, Rectangle chartBounds, Rectangle clientBounds);
    }

    enum ValueUnit
    {
        [System.ComponentModel.Description("Absolute")]
        Absolute,
        [System.ComponentModel.Description("Percent")]
        Percent,
    }

    /// <summary>
    /// Besides the menu calls, every implementer must supply Compare(object, object), because the
    /// interface inherits IComparer&lt;object&gt;.
    /// </summary>
    interface IContextMenuItemsProvider : IComparer<object>
    {
        IEnumerable<MenuListItem> GetItems();
        void Select(object item);
        bool Contains(MenuListItem item);
        bool IsContextMenuExpanded { get; set; }
    }

    /// <summary>
    /// The values are +1 and -1 rather than 0 and 1, so they work as a sign. For example, a
    /// comparison result of 3 multiplied by Descending gives -3, which reverses the order.
    /// </summary>
    enum SortingDirection
    {
        Ascending = 1,
        Descending = -1
    }

    enum MenuState
    {
        Closed,
        Opened
    }

    /// <summary>
    /// Adds CreateContextMenu to the item provider. IComparer&lt;object&gt; arrives through both
    /// bases but is still a single Compare method.
    /// </summary>
    interface IContextMenuOwner : IContextMenuItemsProvider, IComparer<object>
    {
        NativeContextMenu CreateContextMenu();
    }

    interface ISymbolVolumeTypeProvider
    {
        SymbolVolumeType SymbolVolumeType { get; set; }
    }


    /// <summary>
    /// OnBarClose is 0 and the default. OnBarHighLow reads "On bar high/low" through its
    /// Description.
    /// </summary>
    enum SignalTrigger
    {
        [System.ComponentModel.Description("On bar close")]
        OnBarClose,
        [System.ComponentModel.Description("On bar high/low")]
        OnBarHighLow
    }

    enum AnchorMode
    {
        Fixed,
        Floating
    }

    interface ILabelStyle
    {
        Font LabelFont { get; set; }
        Font ValueFont { get; set; }
        Color LabelColor { get; set; }
        Color ValueColor { get; set; }
        Color BackColor { get; set; }
    }

    enum TextPosition
    {
        Above,
        Inside,
        Below,
    }

    enum SignalFilterMode
    {
        [System.ComponentModel.Description("All signals")]
        AllSignals,
        [System.ComponentModel.Description("By extremum")]
        ByExtremum,
    }

    interface IColored
    {
        Color Color { get; }
    }

    /// <summary>
    /// SaveDrawings packs a set of chart drawings into one SettingItem. LoadDrawings takes a
    /// SettingsHolder, so saving and loading work with different types.
    /// </summary>
    interface IDrawingsStorage
    {
        SettingItem SaveDrawings(IEnumerable<TradingPlatform.BusinessLayer.Chart.IDrawing> tools);
        void LoadDrawings(SettingsHolder settingHolder);
    }

    enum PanelOrientation
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// Nineteen members whose name suffix equals their value, so Layer7 is 7. Casting any int from
    /// 0 to 18 gives a named layer; casting 19 is still legal in C# but names no member.
    /// </summary>
    enum LayerIndex
    {
        Layer0,
        Layer1,
        Layer2,
        Layer3,
        Layer4,
        Layer5,
        Layer6,
        Layer7,
        Layer8,
        Layer9,
        Layer10,
        Layer11,
        Layer12,
        Layer13,
        Layer14,
        Layer15,
        Layer16,
        Layer17,
        Layer18
    }

    /// <summary>
    /// Bounds, Hover and ShortMode are read-write properties. Draw receives the Graphics, the
    /// ChartWindow and the info window items to render.
    /// </summary>
    interface IChartLegendItem
    {
        Rectangle Bounds { get; set; }
        bool Hover { get; set; }
        bool ShortMode { get; set; }
        void Draw(Graphics graphics, TradingPlatform.PresentationLayer.Renderers.Chart.ChartWindow chartWindow, List<InfoWindowItemBase> items);
    }

    /// <summary>
    /// FullHistory is 0 and the default. ChartSession is 3 and reads "Chart session" through its
    /// Description.
    /// </summary>
    enum SessionPeriod
    {
        [System.ComponentModel.Description("Full history")]
        FullHistory,
        [System.ComponentModel.Description("Daily")]
        Daily,
        [System.ComponentModel.Description("Weekly")]
        Weekly,
        [System.ComponentModel.Description("Chart session")]
        ChartSession,
    }

    /// <summary>
    /// Six summary figures, numbered from Volume 0 to AverageSize 5.
    /// </summary>
    enum SummaryField
    {
        Volume,
        Trades,
        Delta,
        BuyVolume,
        SellVolume,
        AverageSize,
    }

    interface IStateful
    {
        bool State { get; }
    }

    enum UpdateMode
    {
        OnTick,
        OnBar
    }

    enum ColorMode
    {
        Single,
        Gradient,
        Custom
    }

    enum DirectionMode
    {
        Forward,
        Backward,
    }
}
