/*
 * Small shared enums and interfaces for renderers. They cover item and UI states, price and
 * alignment choices, and narrow contracts for reading a position, cursor, order type or new-order
 * preview and for closing at a price. None of them holds logic. Enum members without explicit
 * values count from 0 in declaration order, so the first member of each enum is its default value.
 */
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Internal
{
    enum ActivationState
    {
        Inactive,
        Active
    }

    enum PriceLevelSide
    {
        Upper,
        Lower
    }

    /// <summary>
    /// PositionPrice is a double and PositionSide is a BusinessLayer Side; both are read-only for
    /// callers.
    /// </summary>
    interface IPositionInfoProvider
    {
        Double PositionPrice { get; }
        Side PositionSide { get; }
    }

    enum ExpandState
    {
        Collapsed,
        Expanded,
    }

    enum DrawingOrder
    {
        Background,
        Foreground
    }

    enum PriceAlignment
    {
        Top,
        Middle,
        Bottom,
    }

    enum ValueSign
    {
        Positive,
        Negative
    }

    /// <summary>
    /// AutoSizeColumns is read-only. ApplyColumnSizes and FitAllColumnsWidth are separate calls
    /// that take no arguments.
    /// </summary>
    interface IColumnsAutoSize
    {
        bool AutoSizeColumns { get; }
        void ApplyColumnSizes();
        void FitAllColumnsWidth();
    }

    enum ItemPlacement
    {
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// Close takes only a price, so the implementer itself determines what gets closed.
    /// </summary>
    interface IClosableAtPrice
    {
        void Close(double price);
    }

    enum HighlightState
    {
        Normal,
        Hovered,
        Pressed
    }

    enum DataSourceKind
    {
        Trades,
        Quotes,
        Combined
    }

    enum CornerPosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    interface INewOrderPreview
    {
        double MouseOnPrice { get; }
        System.Drawing.Pen NewOrderRectanglePen { get; }
    }

    /// <summary>
    /// Five bar price choices. ThisBarClose is 0 and the default, and only NewBarOpen refers to a
    /// bar other than this one.
    /// </summary>
    enum BarPriceSource
    {
        [System.ComponentModel.Description("This bar Close")]
        ThisBarClose,
        [System.ComponentModel.Description("This bar Open")]
        ThisBarOpen,
        [System.ComponentModel.Description("This bar High")]
        ThisBarHigh,
        [System.ComponentModel.Description("This bar Low")]
        ThisBarLow,
        [System.ComponentModel.Description("New bar Open")]
        NewBarOpen,
    }

    interface IOrderTypeProvider
    {
        OrderType OrderType { get; }
    }

    enum UpdateKind
    {
        Full,
        Partial,
    }

    enum ElementKind
    {
        None,
        Line,
        Area,
        Label,
        Marker
    }

    enum LabelVisibility
    {
        Hidden,
        Visible
    }

    interface ICursorLocationProvider
    {
        System.Drawing.Point CurCursorLocation { get; }
    }

    enum CalculationMode
    {
        Absolute,
        Relative
    }

    /// <summary>
    /// None is 0 and the default. The other three reset triggers read "By time", "By trades count"
    /// and "By price change".
    /// </summary>
    enum ResetMode
    {
        [System.ComponentModel.Description("None")]
        None,
        [System.ComponentModel.Description("By time")]
        ByTime,
        [System.ComponentModel.Description("By trades count")]
        ByTradesCount,
        [System.ComponentModel.Description("By price change")]
        ByPriceChange,
    }

    enum ResetState
    {
        Idle,
        Running,
        Completed,
    }

    enum TrendDirection
    {
        Up,
        Flat,
        Down
    }

    /// <summary>
    /// None 0, Vertical 1, Horizontal 2, All 3. All equals Vertical | Horizontal (1 | 2 = 3),
    /// although the enum is not marked [Flags].
    /// </summary>
    enum GridLinesMode
    {
        [System.ComponentModel.Description("None")]
        None,
        [System.ComponentModel.Description("Vertical")]
        Vertical,
        [System.ComponentModel.Description("Horizontal")]
        Horizontal,
        [System.ComponentModel.Description("All")]
        All
    }

    enum LevelKind
    {
        Bid,
        Ask,
        Last,
    }
}
