/*
 * Draws a chart's trading objects as interactive tool views: working orders with their take-profit
 * and stop-loss lines, position lines, close orders attached to positions, and historical user
 * trades. It also turns mouse clicks into orders in quick order-entry mode. A data provider
 * created in the constructor supplies orders, positions and loaded trades. RepopulateTools
 * rebuilds the whole tool list from that provider whenever the symbol, account or loaded trades
 * change, while the public Add and Remove methods patch single tools in between. DrawAllTools
 * stacks tools whose labels overlap into groups and draws collapsed groups as summary panels;
 * those panel rectangles are kept for hit tests in mouse-down and cursor tracking. Mouse move
 * records the cursor that Draw uses for the quick-order plates, and mouse down records the press
 * point that a click is measured against before an order is sent or handed to a confirmation
 * plugin.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.LocalOrders;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading;
using TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;
using TradingPlatform.PresentationLayer.Renderers.LadderView;

namespace TradingPlatform.PresentationLayer.Renderers.Chart;

/// <summary>
/// The public Add and Remove methods keep the tool list in step with single orders, positions and
/// trades between full rebuilds done by RepopulateTools.
/// </summary>
public sealed class ChartTradingToolsRenderer : ChartToolRenderer, ICurrentAccount, IChartTradingObjectsCache
{
  private const int PlateMargin = 5;
  private const int PlateSpacing = 12;
  private const int PlateLineHeight = 18;
  private const int PlateOffsetY = 24;

  /// <summary>
  /// Style for position lines; its Visible flag backs ShowPositions and its PnLType backs the
  /// PnLType property.
  /// </summary>
  internal readonly PositionTradingToolStyle positionStyle;
  /// <summary>
  /// Style for order lines; its Visible flag backs ShowOrders, its OffsetPercentage sets the width
  /// of the number panel in DrawAllTools, and its plate brushes colour the quick-order plates.
  /// </summary>
  internal readonly Plugins.LinesPro.OCOOrderLineStyle orderStyle;
  /// <summary>
  /// Supplies the current order parameters for quick orders and places them; every tool created
  /// here also receives it.
  /// </summary>
  internal readonly IGetOrderParameters orderParametersProvider;
  /// <summary>
  /// When true, QuickOEMode is off and GetContextMenu returns null.
  /// </summary>
  public bool NotTradingContext;
  private Account currentAccount;
  public bool ShowingOE;
  public bool IsOCOMode;
  private bool mouseTradeEnabled;
  private bool reduceOnlyMode;
  public bool ShowOEPanel;
  /// <summary>
  /// Created in the constructor with this renderer; it receives the current symbol and account and
  /// answers GetOrders, GetPositions and LoadedUserTrades for RepopulateTools.
  /// </summary>
  private ChartTradingToolsDataProvider dataProvider;
  private const string ConfirmOrderPlacementPluginName = "ConfirmOrderPlacement";
  private TradingToolsAlignment tradingToolsAlignment;
  private string activeSelectionTrade;
  /// <summary>
  /// Last cursor position from ProcessMouseMove; Draw places the quick-order plates around it and
  /// ProcessMouseClick tests it against the window.
  /// </summary>
  private Point mouseLocation;
  /// <summary>
  /// Press point from ProcessMouseDown; ProcessMouseClick compares it with the release point so
  /// that a drag of more than 5 px in either axis does not place an order.
  /// </summary>
  private Point mouseDownLocation;
  /// <summary>
  /// Parameters of the last quick order sent for confirmation; PopulateConfirmPlugin reads it
  /// later, after the plugin lookup or open has called back.
  /// </summary>
  private PlaceOrderRequestParameters pendingOrderParameters;
  /// <summary>
  /// ID of the confirmation plugin last opened; when set, a new quick order first looks that plugin
  /// up by ID instead of opening another one.
  /// </summary>
  private string confirmPluginId;
  private string loadingTradesText;
  private string loadingProgressText;
  /// <summary>
  /// Only the height is fixed; Draw recomputes X, Y and Width on every frame while historical
  /// trades load.
  /// </summary>
  private Rectangle loadingPlateRectangle = new()
  {
    Height = 20
  };

  private readonly BracketsTradingToolStyle bracketsStyle;
  private readonly TradeToolStyle tradeStyle;
  private Font loadingFont;
  private Brush loadingBackBrush;
  private Brush loadingTextBrush;
  private readonly StringFormat leftCenterFormat = new()
  {
    Alignment = StringAlignment.Near,
    LineAlignment = StringAlignment.Center
  };
  /// <summary>
  /// Passed to the historical trade load; Progress&lt;T&gt; raises ProgressChanged through the
  /// synchronization context captured when it was created, and the handler rebuilds
  /// loadingProgressText.
  /// </summary>
  private readonly global::System.Progress<float> tradesLoadingProgress = new();

  public bool MouseTradeEnabled
  {
    get => mouseTradeEnabled;
    // Turning mouse trading off also resets the quick-order state.
    set
    {
      mouseTradeEnabled = value;
      if (!mouseTradeEnabled)
      {
        ResetQuickOrderState();
      }
    }
  }

  public bool QuickOEMode
  {
    // True only when the chart is a trading context, mouse trading is on, the hovered tool does
    // not block it, the chart is not loading and the mouse is not over the info window.
    get => (!NotTradingContext && MouseTradeEnabled &&
            (HoverTool == null || HoverTool.쓐쒻 == null || !HoverTool.쓐쒻.쑽쓰) && !Chart.LoadingNow &&
            !Chart.InfoWindowRenderer.IsMouseIn);
  }

  public bool ReduceOnlyMode
  {
    get => reduceOnlyMode;
    set => reduceOnlyMode = value;
  }

  public bool ShowOrders
  {
    get => orderStyle.Visible;
    set => orderStyle.Visible = value;
  }

  public bool ShowPositions
  {
    get => positionStyle.Visible;
    set => positionStyle.Visible = value;
  }

  public bool ShowTakeProfit
  {
    get => bracketsStyle.TakeProfit.Visible;
    set => bracketsStyle.TakeProfit.Visible = value;
  }

  public bool ShowStopLoss
  {
    get => bracketsStyle.StopLoss.Visible;
    set => bracketsStyle.StopLoss.Visible = value;
  }

  public bool ShowTrades
  {
    get => tradeStyle.Visible;
    // Setting the same value does nothing; switching trades on starts a historical trade load,
    // switching them off only hides the tools.
    set
    {
      if (tradeStyle.Visible == value)
      {
        return;
      }

      tradeStyle.Visible = value;
      if (value)
      {
        LoadHistoricalTrades();
      }
    }
  }

  public ChartTradingToolsRendererPnlType PnLType
  {
    get => positionStyle.PnLType;
    set => positionStyle.PnLType = value;
  }

  private bool continuousMultiplePlacementMode;

  public bool ContinuousMultiplePlacementMode
  {
    get => continuousMultiplePlacementMode;
    set => continuousMultiplePlacementMode = value;
  }

  public bool ShowTradeBillets
  {
    get => tradeStyle.ShowTradeBillets;
    set => tradeStyle.ShowTradeBillets = value;
  }

  public string ActiveSelectionTrade
  {
    get => activeSelectionTrade;
    set => activeSelectionTrade = value;
  }

  public TradingToolsAlignment TradingToolsAlignment
  {
    get => tradingToolsAlignment;
    set => tradingToolsAlignment = value;
  }

  /// <summary>
  /// Both caches are shared by every TradeTool created in CreateTradeTool.
  /// </summary>
  private readonly Dictionary<int, List<TradeTool>> firstTradeToolsCache = new();
  private readonly Dictionary<int, List<TradeTool>> secondTradeToolsCache = new();

  public TradingToolsGroupingMode TradingToolsGroupingMode
  {
    get => groupingMode;
    set => groupingMode = value;
  }

  /// <summary>
  /// DrawAllTools runs its grouping pass for any mode whose underlying value is not 0.
  /// </summary>
  private TradingToolsGroupingMode groupingMode = TradingToolsGroupingMode.Offset;
  private int itemTextPadding = 4; // padding between item texts
  private int itemRightPadding = 3; // padding before item right border
  /// <summary>
  /// Groups built by the last DrawAllTools; ProcessMouseDown uses them to expand a clicked
  /// collapsed panel and AllowTrackCursor to stop cursor tracking over a panel. Null until the
  /// first draw.
  /// </summary>
  private List<ToolGroup>? toolGroups;
  /// <summary>
  /// This field and the pens and brushes below are created in ThemeChanged and stay null until it
  /// runs.
  /// </summary>
  private Font? groupFont;
  private SolidBrush? groupItemBackBrush;
  private Pen? groupItemBorderPen;
  private Pen? groupItemHoverBorderPen;
  private Pen? groupBackPen;
  private Brush? groupTextBrush;
  private Brush? buyBrush;
  private Brush? sellBrush;
  private Brush? groupPanelBrush;

  public override TradingPlatform.BusinessLayer.Symbol CurrentSymbol
  {
    get => base.CurrentSymbol;
    set
    {
      // The data provider is pointed at the new symbol before the rebuild, since RepopulateTools
      // reads orders and positions from it.
      base.CurrentSymbol = value;
      dataProvider.Instrument = value;
      RepopulateTools();
    }
  }

  public Account CurrentAccount
  {
    get => currentAccount;
    set
    {
      currentAccount = value;
      dataProvider.Account = value;
      // Rebuilds tools for the new account, then reloads trades if they are shown, because loaded
      // trades belong to the account.
      RepopulateTools();

      if (ShowTrades)
      {
        LoadHistoricalTrades();
      }
    }
  }

  public ChartTradingToolsRenderer(IGetOrderParameters сhartPanelContext,
    Chart chart,
    ChartNewToolRenderer newToolRenderer,
    IModifierKeys modifierKeys)
    : base(-1L, chart, null, newToolRenderer, modifierKeys)
  {
    // The styles must exist before the property setters at the end of the constructor, which write
    // straight into them.
    positionStyle = new PositionTradingToolStyle();
    orderStyle = new Plugins.LinesPro.OCOOrderLineStyle(Constants.Order);

    bracketsStyle = new BracketsTradingToolStyle();
    tradeStyle = new TradeToolStyle();
    // Style changes call OnTradeStyleChanged, which may start a trade reload.
    tradeStyle.AddChangedListener(OnTradeStyleChanged);
    tradeStyle.IsBackground = false;

    orderParametersProvider = сhartPanelContext;
    UseAntialiasForDrawing = false;
    // The data provider is created before Resubscribe and before any setter that reaches it
    // through RepopulateTools or LoadHistoricalTrades.
    dataProvider = new ChartTradingToolsDataProvider(this);
    Chart.LoadHistoryNewFinished += OnLoadHistoryNewFinished;
    tradesLoadingProgress.ProgressChanged += OnTradesLoadingProgressChanged;
    dataProvider.Resubscribe();

    PnLType = ChartTradingToolsRendererPnlType.Currency;
    ShowPositions = true;
    ShowOrders = true;
    ShowStopLoss = true;
    ShowTakeProfit = true;
    // ShowTrades starts false here, so the setter returns at once when the style is already hidden
    // and no trade load starts during construction.
    ShowTrades = false;
  }

  public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer,
    object? advParams = null)
  {
    // advParams must be a ChartRendererDrawingAdvancedParams; the method reads the main price
    // series and the drawing-type tag from it.
    ChartRendererDrawingAdvancedParams drawingParams = (ChartRendererDrawingAdvancedParams)advParams!;
    if (drawingParams.MainPriceRenderer.Series is not ChartCashItemSeries chartCashItemSeries)
    {
      return;
    }

    // With no current drawing type in the tag, nothing is drawn.
    if (!drawingParams.Tag.TryGetValue(ChartRendererDrawingAdvancedParamsEnum.CurrentDrawingType,
      out dynamic? currentDrawingType))
    {
      return;
    }

    // In Picture drawing mode the tools are drawn only when the trade style is a background layer;
    // the constructor sets IsBackground to false.
    if ((ChartToolRendererDrawingType)currentDrawingType == ChartToolRendererDrawingType.Picture &&
        !tradeStyle.IsBackground)
    {
      return;
    }

    // While trades load, a progress plate is drawn at the bottom left: 10 px in and 29 px above
    // the bottom. For a window whose client area ends at Y 500, the 20 px plate spans Y 471 to 491
    // and is 5 px wider than the text.
    if (dataProvider.IsHistoricalTradesLoading)
    {
      loadingPlateRectangle.X = window.ClientRectangle.X + 10;
      loadingPlateRectangle.Y = window.ClientRectangle.Bottom - 29;
      loadingPlateRectangle.Width = (int)gr.MeasureString(loadingProgressText, loadingFont).Width + 5;
      PlateDrawHelper.DrawPlate(gr, loadingPlateRectangle, 9, string.Empty, loadingBackBrush, default(Color), null, false, null, loadingFont, false, false, 2);
      // The 5 px shift leaves a left margin for the text inside the plate.
      loadingPlateRectangle.X += 5;
      gr.DrawString(loadingProgressText, loadingFont, loadingTextBrush, loadingPlateRectangle, leftCenterFormat);
    }

    base.Draw(gr, window, windowsContainer, advParams);

    try
    {
      // Clips the trade lines to the window so that lines to off-screen points do not paint over
      // other windows.
      gr.SetClip(window.ClientRectangle);

      if (ShowTrades)
      {
        // Trade points are grouped by position ID; a trade without one is keyed by the empty
        // string, so all such trades share a single line.
        Dictionary<string, List<TradeLinePoint>> dictionary = new Dictionary<string, List<TradeLinePoint>>();
        foreach (ToolView tool in tools)
        {
          if (tool is not TradeTool tradeTool || !tradeTool.IsOnScreen)
          {
            continue;
          }

          Trade screen = tradeTool.Trade;
          string key = screen.PositionId ?? string.Empty;
          if (!dictionary.TryGetValue(key, out var value))
          {
            value = dictionary[key] = new List<TradeLinePoint>();
          }

          value.Add(new TradeLinePoint
          {
            X = tradeTool.ScreenX,
            Y = tradeTool.ScreenY,
            PositionId = key,
            Side = screen.Side,
            DateTime = screen.DateTime,
            IsSelected = tradeTool.쓐쓜.CurrentState == SelectionState.Selected,
            Tool = tradeTool
          });
        }

        // The previous smoothing mode is saved and restored after the trade lines so that later
        // drawing keeps its own setting.
        SmoothingMode smoothingMode = gr.SmoothingMode;
        gr.SmoothingMode = SmoothingMode.AntiAlias;
        foreach (KeyValuePair<string, List<TradeLinePoint>> item in dictionary)
        {
          List<TradeLinePoint> tradePoints = item.Value;
          // A group needs at least two points and at least one trade tool that is not collapsed
          // before a line is drawn.
          if (tradePoints.Count <= 1 || !tradePoints.Any(x => !x.Tool.Collapsed))
          {
            continue;
          }

          // Sorting by trade time makes the line follow the order of the fills, not their order in
          // the tool list.
          tradePoints.Sort(TradeLinePointTimeComparer.Instance);
          // The line starts one pixel left of the first trade's point.
          int x2 = tradePoints[0].X - 1;
          int y = tradePoints[0].Y;
          GraphicsPath graphicsPath = new GraphicsPath();
          for (int i = 1; i < tradePoints.Count; i++)
          {
            graphicsPath.AddLine(x2, y, tradePoints[i].X, tradePoints[i].Y);
            x2 = tradePoints[i].X;
            y = tradePoints[i].Y;
          }

          gr.DrawPath(tradeStyle.LinePen, graphicsPath);
        }

        gr.SmoothingMode = smoothingMode;
      }
    }
    catch
    {
    }
    finally
    {
      gr.ResetClip();
    }

    if (QuickOEMode)
    {
      // Plates appear only while the cursor is inside this window's client area and the chart
      // reports the mouse inside.
      if (window.ClientRectangle.Contains(mouseLocation) && drawingParams.EvnorixChart.MouseIn)
      {
        try
        {
          double price = 0;
          // The cursor Y is turned into a price in the series' own space: absolute data is used as
          // is, relative and log data are reverted through their converters, and the result is
          // rounded to the tick size. With no settings the data type counts as Absolute.
          switch (chartCashItemSeries.settings?.DataType ?? ChartCashItemSeriesDataType.Absolute)
          {
            case ChartCashItemSeriesDataType.Absolute:
              price = CurrentSymbol.RoundPriceToTickSize(window.PointsConverter.GetDataY(mouseLocation.Y));
              break;
            case ChartCashItemSeriesDataType.Relative:
              price = CurrentSymbol.RoundPriceToTickSize(
                chartCashItemSeries.settings.relativeDataConverter.Revert(
                  window.PointsConverter.GetDataY(mouseLocation.Y)));
              break;
            case ChartCashItemSeriesDataType.Log:
              price = CurrentSymbol.RoundPriceToTickSize(chartCashItemSeries.settings.logDataConverter
                .Revert(window.PointsConverter.GetDataY(mouseLocation.Y)));
              break;
          }

          // The rounded price is placed against the current quote as above the ask, below the bid,
          // inside the spread, or without quote.
          OCOMouseClickPosition ocoMouseClickPosition =
            GetMouseClickPosition(price);

          // Without a usable quote a single plate is centred over the cursor, 24 px above it and
          // at least 50 px wide, and the buy and sell plates are not drawn.
          if (ocoMouseClickPosition == OCOMouseClickPosition.NoQuote)
          {
            string noQuoteText = loc._(global::글.글온.GetBalanceSnapshot, null, global::글.글온.BalanceSnapshot);
            int plateWidth = (int)Math.Max(gr.MeasureString(noQuoteText, TradingToolViewBase.tradeFont).Width + 10f, 50f);
            Rectangle rc = new Rectangle(mouseLocation.X - plateWidth / 2, mouseLocation.Y - 24, plateWidth, 16);
            gr.FillRectangle(orderStyle.SellPlateStyle.Brush, rc);
            gr.DrawString(noQuoteText, TradingToolViewBase.tradeFont,
              new SolidBrush(
                Application.Instance.Themes.SelectedTheme.SecondaryBackColor),
              rc, Utils.StringFormatCenterCenter);
            return;
          }

          // The quantity shown on both plates comes from the current order parameters requested
          // with no order type.
          PlaceOrderRequestParameters placeOrderRequestParameters =
            orderParametersProvider.CurrentPlaceOrderParameters(null);
          string quantity =
            CurrentSymbol.FormatQuantity(placeOrderRequestParameters.Quantity, true);
          // Draws the buy plate left of the cursor and the sell plate right of it; either is
          // skipped when no order type matches its button and zone.
          DrawQuickOrderPlate(gr, isBuy: true, ocoMouseClickPosition, quantity);
          DrawQuickOrderPlate(gr, isBuy: false, ocoMouseClickPosition, quantity);
        }
        catch (Exception ex)
        {
          Core.Instance.Loggers.Log(ex);
        }
      }
    }
  }

  /// <summary>
  /// Which plate is which depends on the system swap-buttons setting. isRightButton means the plate belongs
  /// to the right button, and that plate uses sell colours. The buy plate always sits to the left
  /// of the cursor and the sell plate to the right, 10 px away and 24 px above.
  /// </summary>
  private void DrawQuickOrderPlate(Graphics gr, bool isBuy, OCOMouseClickPosition ocoMouseClickPosition, string quantity)
  {
    bool swapButtons = Application.Instance.Environment.SystemParameters.SwapButtons;
    bool isRightButton = (swapButtons && isBuy) || (!swapButtons && !isBuy);
    // The order type comes from the same button and zone table as ProcessMouseClick uses; with no
    // match no plate is drawn.
    OrderType orderType = GetOrderType(
        isRightButton ? NativeMouseButtons.Right : NativeMouseButtons.Left, ocoMouseClickPosition,
        CurrentSymbol.ConnectionId);
    if (orderType == null)
    {
      return;
    }

    // The right-button plate and the left-button plate use different format strings, each given
    // the quantity and the order type name.
    string text = isRightButton
        ? loc._(
            string.Format(loc._(global::글.글온.LifeJournal, null, global::글.글온.BalanceSnapshot),
                quantity, orderType.Name), null, global::글.글온.BalanceSnapshot)
        : loc._(string.Format(loc._(global::글.글온.WhiteMoss, null, global::글.글온.BalanceSnapshot),
            quantity, orderType.Name), null, global::글.글온.BalanceSnapshot);
    // Plate width is the text width plus 10, at least 50. For text 73.4 px wide it is 83, and with
    // the cursor at X 400 the buy plate starts at 400 - 83 - 10 = 307.
    int plateWidth = (int)Math.Max(gr.MeasureString(text, TradingToolViewBase.tradeFont).Width + 10f, 50f);
    int x = isBuy ? mouseLocation.X - plateWidth - 10 : mouseLocation.X + 10;
    Rectangle rectangle = new Rectangle(x, mouseLocation.Y - 24, plateWidth, 16);
    Brush brush = (isRightButton ? orderStyle.SellPlateStyle.Brush : orderStyle.BuyPlateStyle.Brush);
    Brush textBrush = (isRightButton ? orderStyle.SellPlateTextStyle.Brush : orderStyle.BuyPlateTextStyle.Brush);
    gr.FillRectangle(brush, rectangle);
    gr.DrawString(text, TradingToolViewBase.tradeFont, textBrush, rectangle, Utils.StringFormatCenterCenter);
  }

  public override bool FindMinMax(out double min, out double max, ChartWindow window)
  {
    // Starting from the extreme values lets any counted price replace them; when no tool is
    // counted, min stays at double.MaxValue and max at double.MinValue, and the method still
    // returns true.
    min = double.MaxValue;
    max = double.MinValue;
    foreach (var toolView in tools)
    {
      if (toolView is not TradingToolViewBase tradingToolViewBase)
      {
        continue;
      }

      // Exact type checks are used, so a subclass of PositionLineTool, LimitStopTradingTool or
      // BracketLineTool is not hidden by these flags.
      var toolType = tradingToolViewBase.GetType();
      if (!ShowPositions && toolType == typeof(PositionLineTool))
      {
        continue;
      }

      if (!ShowOrders && (toolType == typeof(LimitStopTradingTool) || toolType == typeof(BracketLineTool)))
      {
        continue;
      }

      // Trades of type TradeTool count toward the range only when IsOnScreen is set, the same test used when
      // drawing trade lines.
      if (toolView is TradeTool tradeTool && !tradeTool.IsOnScreen)
      {
        continue;
      }

      if (tradingToolViewBase.Price > max)
      {
        max = tradingToolViewBase.Price;
      }

      if (tradingToolViewBase.Price < min)
      {
        min = tradingToolViewBase.Price;
      }
    }

    // Tool prices are absolute, so for relative and log series min and max are converted into the
    // series space the chart scales in; absolute series keep them unchanged.
    switch (Chart.cashItemSeriesSettings.DataType)
    {
      case ChartCashItemSeriesDataType.Relative:
        min = Chart.cashItemSeriesSettings.relativeDataConverter.Calculate(min);
        max = Chart.cashItemSeriesSettings.relativeDataConverter.Calculate(max);
        break;
      case ChartCashItemSeriesDataType.Log:
        min = Chart.cashItemSeriesSettings.logDataConverter.Calculate(min);
        max = Chart.cashItemSeriesSettings.logDataConverter.Calculate(max);
        break;
    }

    return true;
  }

  public override bool SkipTool(ToolView tool, bool ignoreTimeFrameCheck = false, IChartWindow? window = null)
  {
    // A tool is skipped when its own Visible flag is off or when a collapsed group panel stands in
    // for it.
    if (tool is TradingToolViewBase { Visible: false }
        || tool is ITradingToolVisualGroupingSupport { InGroup: true, CollapsedByGroup: true })
    {
      return true;
    }

    return false;
  }

  protected override void ProcessSelectionList(int x, int y, Rectangle screenRectangle)
  {
  }

  /// <summary>
  /// Unhooks the two handlers added in the constructor, disposes the data provider and removes the
  /// trade style listener before base disposal.
  /// </summary>
  public override void Dispose()
  {
    if (Chart != null)
    {
      Chart.LoadHistoryNewFinished -= OnLoadHistoryNewFinished;
    }

    if (tradesLoadingProgress != null)
    {
      tradesLoadingProgress.ProgressChanged -= OnTradesLoadingProgressChanged;
    }

    dataProvider?.Dispose();
    tradeStyle?.RemoveChangedListener(OnTradeStyleChanged);
    base.Dispose();
  }

  protected override void Subscribe()
  {
  }

  protected override void Unsubscribe()
  {
  }

  public override void Localize()
  {
    // This text is the prefix of the loading progress label built in
    // OnTradesLoadingProgressChanged.
    loadingTradesText = loc._(global::글.글온.CurrencyAccounts, null, global::글.글온.BalanceSnapshot);
    base.Localize();
  }

  public override bool ProcessMouseDown(ChartMouseNativeEventArgs e)
  {
    try
    {
      // Without valid chart data no mouse input is handled.
      if (!Chart.HasCorrectData)
      {
        return false;
      }

      if (e.Button != NativeMouseButtons.Left && e.Button != NativeMouseButtons.Right)
      {
        return false;
      }

      // The press point is stored before any early return so that ProcessMouseClick can measure
      // the drag distance of every left or right press.
      mouseDownLocation = e.Location;
      // In quick order mode a press inside the main window is consumed here and not passed to the
      // tools or the base class, so it cannot start a drag or selection.
      if (QuickOEMode && e.Window != null)
      {
        if (e.Window.ClientRectangle.Contains(mouseLocation) && e.Window.IsMainWindow)
        {
          e.NeedRedraw = true;
          return true;
        }
      }

      // A press on a collapsed group panel expands it by clearing CollapsedByGroup and Collapsed
      // on each member; the next DrawAllTools then shows the tools separately.
      if (toolGroups != null)
      {
        foreach (ToolGroup item in toolGroups)
        {
          if (item.Collapsed && item.Rectangle.Contains(e.Location))
          {
            foreach (ITradingToolVisualGroupingSupport groupTool in item.Tools)
            {
              groupTool.CollapsedByGroup = false;
              ((TradingToolViewBase)groupTool).Collapsed = false;
            }

            e.NeedRedraw = true;
            return true;
          }
        }
      }

      // Updates the hovered tool from the press point before the base class handles selection and
      // dragging.
      ProcessHoverTool(e, e.Location.X, e.Location.Y);
      return base.ProcessMouseDown(e);
    }
    catch (Exception ex)
    {
      Core.Instance.Loggers.Log(ex);
    }

    return false;
  }

  public override bool ProcessMouseMove(ChartMouseNativeEventArgs e)
  {
    try
    {
      if(!Chart.HasCorrectData)
      {
        return false;
      }

      // The base class and each tool see the move before the location is stored.
      base.ProcessMouseMove(e);
      foreach (ToolView toolView in tools)
      {
        toolView.HandleMouseMove(e);
      }

      mouseLocation = e.Location;

      // In quick order mode every move inside the main window asks for a redraw so the plates
      // follow the cursor.
      if (QuickOEMode && e.Window != null)
      {
        if (e.Window.ClientRectangle.Contains(mouseLocation) && e.Window.IsMainWindow)
        {
          e.NeedRedraw = true;
          return true;
        }
      }

      // While tools are being dragged the move is reported as handled.
      if (MovingTools.Count > 0)
      {
        return true;
      }
    }
    catch (Exception ex)
    {
      Core.Instance.Loggers.Log(ex);
    }

    return false;
  }

  public override bool ProcessMouseUp(ChartMouseNativeEventArgs e)
  {
    if (!Chart.HasCorrectData)
    {
      return false;
    }

    // The hovered tool is refreshed on release unless its state blocks it.
    if (HoverTool != null && (HoverTool.쓐쒻 == null || !HoverTool.쓐쒻.쑽쓰))
    {
      ProcessHoverTool(e, e.Location.X, e.Location.Y);
    }

    return base.ProcessMouseUp(e);
  }

  public override bool ProcessMouseClick(ChartMouseNativeEventArgs e)
  {
    try
    {
      if (QuickOEMode && e.Window != null)
      {
        if (e.Window.ClientRectangle.Contains(mouseLocation) && e.Window.IsMainWindow)
        {
          // GetDistance returns true when the release is more than 5 px from the press in either
          // axis, so only a click that stays within 5 px places an order.
          if (!GetDistance(mouseDownLocation, e.Location, 5.0))
          {
            // Converts the click Y to a price the same way as Draw: relative and log data are
            // reverted, absolute data is kept, and the result is rounded to the tick size below.
            double dataY = e.Window.PointsConverter.GetDataY(e.Y);

            switch (Chart.cashItemSeriesSettings is { DataType: ChartCashItemSeriesDataType.Relative })
            {
              case true when Chart.cashItemSeriesSettings != null:
                dataY = Chart.cashItemSeriesSettings.relativeDataConverter.Revert(dataY);
                break;
              default:
              {
                if (Chart.cashItemSeriesSettings is { DataType: ChartCashItemSeriesDataType.Log } &&
                    Chart.cashItemSeriesSettings != null)
                {
                  dataY = Chart.cashItemSeriesSettings.logDataConverter.Revert(dataY);
                }

                break;
              }
            }

            dataY = CurrentSymbol.RoundPriceToTickSize(dataY);
            OCOMouseClickPosition mouseClickPosition = GetMouseClickPosition(dataY);

            // Without a quote no order type can be chosen, so the click is not handled.
            if (mouseClickPosition == OCOMouseClickPosition.NoQuote)
            {
              return false;
            }

            if (orderParametersProvider != null)
            {
              // The button and the price zone pick the order type; for example a left click above
              // the ask picks a stop type and a left click below the bid picks a limit type.
              OrderType? orderType = GetOrderType(e.Button, mouseClickPosition, CurrentSymbol.ConnectionId);
              if (orderType == null)
              {
                ResetQuickOrderState();
                return false;
              }

              // In reduce-only mode the click is dropped when the rules manager does not allow
              // reduce-only for the current account and symbol.
              if (ReduceOnlyMode &&
                  Core.Instance.RulesManager.IsAllowed(Constants.ReduceOnly, CurrentAccount, CurrentSymbol)
                      .Status != TradingOperationStatus.Allowed)
              {
                return false;
              }

              // The provider fills in quantity and other parameters for the chosen type; a result
              // without an order type or with invalid parameters cancels the click.
              PlaceOrderRequestParameters placeOrderRequestParameters =
                  orderParametersProvider.CurrentPlaceOrderParameters(orderType);
              if (placeOrderRequestParameters.OrderType == null)
              {
                ResetQuickOrderState();
                return false;
              }

              if (!placeOrderRequestParameters.IsValid())
              {
                ResetQuickOrderState();
                return false;
              }

              // A stop type takes the clicked price as its trigger price; every other behaviour
              // takes it as the limit price.
              if (placeOrderRequestParameters.OrderType.Behavior == OrderTypeBehavior.Stop)
              {
                placeOrderRequestParameters.TriggerPrice = dataY;
              }
              else
              {
                placeOrderRequestParameters.Price = dataY;
              }

              // The side follows the physical button: left buys, right sells.
              placeOrderRequestParameters.Side = e.Button == NativeMouseButtons.Left ? Side.Buy : Side.Sell;

              // In reduce-only mode the reduce-only parameter is added as true when missing, or
              // set to true when present.
              if (ReduceOnlyMode)
              {
                var reduceOnlorderTypeAdditionalParameter =
                  placeOrderRequestParameters.AdditionalParameters.GetItemByName(Constants.
                      ReduceOnly);
                if (reduceOnlorderTypeAdditionalParameter == null)
                {
                  reduceOnlorderTypeAdditionalParameter =
                      new SettingItemBoolean(Constants.ReduceOnly, true);
                  var items = placeOrderRequestParameters.AdditionalParameters;
                  items.Add(reduceOnlorderTypeAdditionalParameter);
                  placeOrderRequestParameters.AdditionalParameters = items;
                }
                else
                {
                  reduceOnlorderTypeAdditionalParameter.Value = true;
                }
              }


              // The order type validates the final parameters; a failure is shown to the user and
              // nothing is placed.
              var validateResult = placeOrderRequestParameters.OrderType.ValidateOrderRequestParameters(placeOrderRequestParameters);
              if (validateResult.State == ValidateState.Failed)
              {
                Application.Instance.Notifications.ShowError(validateResult.Reason);
                return false;
              }

              Core.Instance.Loggers.Log(Chart?.SendingSource + Constants.TradingOperations);
              // Stored before either plugin command because both callbacks populate the
              // confirmation plugin from this field.
              pendingOrderParameters = placeOrderRequestParameters;
              // With the edit panel on, mouse trading is switched off and the order goes to the
              // confirmation plugin: the one already known by ID when there is one, otherwise a
              // newly opened plugin.
              if (ShowOEPanel)
              {
                Chart?.CommandProcessor.ExecuteCommand(
                    new MouseTradingChartCommand(Chart, false));
                if (!string.IsNullOrEmpty(confirmPluginId))
                {
                  Application.Instance.SendCommand(new ApplicationCommandGetPluginByID
                  {
                    ID = confirmPluginId,
                    CommandCallback = (plugin) => OnConfirmPluginFound(plugin),
                  });
                }
                else
                {
                  Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                  {
                    Name = Constants.ConfirmOrderPlacement,
                    CommandCallback = (plugin) => PopulateConfirmPlugin(plugin),
                  });
                }
              }
              else
              {
                // Without the panel the order is placed directly and OnOrderPlaced decides whether
                // mouse trading stays on.
                orderParametersProvider.TryPlaceOrder(placeOrderRequestParameters, OnOrderPlaced);
              }

              // The click is reported as handled once an order has been sent or handed to the
              // plugin.
              return true;
            }
          }
        }
      }
    }
    catch (Exception ex)
    {
      Core.Instance.Loggers.Log(ex);
      ResetQuickOrderState();
    }

    return false;
  }

  private void PopulateConfirmPlugin(IPlugin? plugin)
  {
    // The plugin ID is remembered for later clicks; a null plugin clears it so the next order
    // opens a new plugin.
    if (plugin != null)
    {
      confirmPluginId = plugin.ID;
      if (pendingOrderParameters != null)
      {
        plugin.Populate(new PluginParameters().Add(Constants.ConfirmPlacementParameters, pendingOrderParameters));
      }
    }
    else
    {
      confirmPluginId = null;
    }
  }

  private static OrderType? GetOrderType(NativeMouseButtons button, OCOMouseClickPosition position,
    string connectionId)
  {
    // Order types come from the symbol's connection; without a connection or business objects
    // every case returns null.
    var ordertypes = Core.Instance.Connections[connectionId]?.BusinessObjects?.OrderTypes!;
    // Each zone picks the first order type whose behaviour matches and whose Usage has the lowest
    // bit set. Left button: above gives Stop, spread and below give Limit. Right button: above and
    // spread give Limit, below gives Stop.
    if (button == NativeMouseButtons.Left)
    {
      switch (position)
      {
        case OCOMouseClickPosition.Above:
          {
            if (ordertypes is null)
            {
              return null;
            }
            return ordertypes.FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Stop && ((int)t.Usage & 1) == 1);
          }
        case OCOMouseClickPosition.Spread:
          {
            if (ordertypes is null)
            {
              return null;
            }
            return ordertypes.FirstOrDefault(t =>
                    t.Behavior == OrderTypeBehavior.Limit && ((int)t.Usage & 1) == 1);
          }
        case OCOMouseClickPosition.Below:
          {
            if (ordertypes is null)
            {
              return null;
            }
            return ordertypes.FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Limit && ((int)t.Usage & 1) == 1);
          }
      }
    }
    else if (button == NativeMouseButtons.Right)
    {
      switch (position)
      {
        case OCOMouseClickPosition.Above:
          {
            if (ordertypes is null)
            {
              return null;
            }
            return ordertypes.FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Limit && ((int)t.Usage & 1) == 1);
          }
        case OCOMouseClickPosition.Spread:
          {
            if (ordertypes is null)
            {
              return null;
            }
            return ordertypes.FirstOrDefault(t =>
                  t.Behavior == OrderTypeBehavior.Limit && ((int)t.Usage & 1) == 1);
          }
        case OCOMouseClickPosition.Below:
          {
            if (ordertypes is null)
            {
              return null;
            }
            return ordertypes.FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Stop && ((int)t.Usage & 1) == 1);
          }
      }
    }

    // Other buttons and the NoQuote zone have no order type.
    return null;
  }

  private OCOMouseClickPosition GetMouseClickPosition(double price)
  {
    // Without a symbol there is no quote.
    if (CurrentSymbol == null)
    {
      return OCOMouseClickPosition.NoQuote;
    }

    // The ask is tested first, so a price at or above it is Above even when the bid is equal or
    // higher. With ask 101.25 and bid 101.00, 101.25 is Above, 101.00 is Below and 101.10 is
    // Spread.
    if (!double.IsNaN(CurrentSymbol.Ask) && price >= CurrentSymbol.Ask)
    {
      return OCOMouseClickPosition.Above;
    }

    if (!double.IsNaN(CurrentSymbol.Bid) && price <= CurrentSymbol.Bid)
    {
      return OCOMouseClickPosition.Below;
    }

    // Spread needs both quotes; with only the bid known, a price above it falls through to
    // NoQuote, while one at or below it is still Below.
    if (!double.IsNaN(CurrentSymbol.Ask) && !double.IsNaN(CurrentSymbol.Bid) &&
        price < CurrentSymbol.Ask && price > CurrentSymbol.Bid)
    {
      return OCOMouseClickPosition.Spread;
    }

    return OCOMouseClickPosition.NoQuote;
  }

  private void ResetQuickOrderState()
  {
  }


  private static bool GetDistance(Point first, Point second, double density)
  {
    // Absolute differences per axis; the result is true when either exceeds density. From (10,10)
    // to (14,16), dx is 4 and dy is 6, so with density 5 it is true.
    int firstX = first.X >= second.X ? first.X - second.X : second.X - first.X;
    int firstY = first.Y >= second.Y ? first.Y - second.Y : second.Y - first.Y;
    return firstX > density || firstY > density;
  }

  public void AddOrder(IOrder order)
  {
    // Tools are matched on both ID and exact type, so one order ID can have several tools of
    // different types.
    TradingToolViewBase? orderTool = FindTool(order.Id, typeof(LimitStopTradingTool));
    if (orderTool == null)
    {
      // An order without a position ID is a working order and gets a LimitStopTradingTool with its
      // bracket lines; one with a position ID is a close order drawn as a position bracket.
      if (string.IsNullOrEmpty(order.PositionId))
      {
        tools.Add(new LimitStopTradingTool(order, orderParametersProvider, this, orderStyle, bracketsStyle));
        // Sorting after each insert keeps the list in ToolViewComparer order: higher prices first.
        tools.Sort(new ToolViewComparer());
        UpdateBracketTools(order);
      }
      else
      {
        // A close order's bracket tool is looked up under the order's own ID, unlike the
        // take-profit and stop-loss lines of a working order.
        TradingToolViewBase? bracketTool = FindTool(order.Id, typeof(BracketLineTool));
        if (bracketTool == null)
        {
          var newBracketTool = CreatePositionBracketTool(order);
          if (newBracketTool != null)
          {
            tools.Add(newBracketTool);
            tools.Sort(new ToolViewComparer());
          }
        }
        else
        {
          bracketTool.Updated();
        }
      }
    }
    else
    {
      // An existing tool is told the order changed, and its bracket lines are added, updated or
      // removed to match.
      orderTool.Updated();
      UpdateBracketTools(order);
    }

    // Every order change refreshes all tools of type LimitStopTradingTool through Refresh, because one order can affect
    // how the others show.
    RefreshOrderTools();
  }

  public void AddNewTrade(Trade trade)
  {
    // Trade tools are appended without sorting.
    TradingToolViewBase? tradingToolViewBase = FindTool(trade.Id, typeof(TradeTool));
    if (tradingToolViewBase == null)
    {
      tools.Add(CreateTradeTool(trade));
    }
    else
    {
      tradingToolViewBase.Updated();
    }
  }

  private void UpdateBracketTools(IOrder order)
  {
    List<TradingToolViewBase> list = new List<TradingToolViewBase>();
    // Single bracket lines are drawn only when the order has at most one stop-loss and one
    // take-profit item; with more of either kind, both single lines are removed.
    var hasMultipleBrackets = order.StopLossItems.Length > 1 || order.TakeProfitItems.Length > 1;
    if (order.TakeProfit is not null && !hasMultipleBrackets)
    {
      // Take-profit and stop-loss lines are looked up by the order ID with Constants.Take or
      // Constants.Stop appended.
      TradingToolViewBase? takeProfitTool = FindTool(order.Id + Constants.Take, typeof(BracketLineTool));
      if (takeProfitTool == null)
      {
        tools.Add(new BracketLineTool(order, null, orderParametersProvider, this, isSl: false, bracketsStyle.TakeProfit));
        tools.Sort(new ToolViewComparer());
      }
      else
      {
        takeProfitTool.Updated();
      }
    }
    else
    {
      TradingToolViewBase? takeProfitTool = FindTool(order.Id + Constants.Take, typeof(BracketLineTool));
      if (takeProfitTool != null)
      {
        list.Add(takeProfitTool);
      }
    }

    if (order.StopLoss is not null && !hasMultipleBrackets)
    {
      TradingToolViewBase? stopLossTool = FindTool(order.Id + Constants.Stop, typeof(BracketLineTool));
      if (stopLossTool == null)
      {
        tools.Add(new BracketLineTool(order, null, orderParametersProvider, this, isSl: true, bracketsStyle.StopLoss));
        tools.Sort(new ToolViewComparer());
      }
      else
      {
        stopLossTool.Updated();
      }
    }
    else
    {
      TradingToolViewBase? stopLossTool = FindTool(order.Id + Constants.Stop, typeof(BracketLineTool));
      if (stopLossTool != null)
      {
        list.Add(stopLossTool);
      }
    }

    // Tools to drop are collected first and removed together, which also disposes them.
    RemoveTools(list);
  }

  public void AddPosition(Position position)
  {
    // A position already shown only gets Updated; a new one is inserted in sorted order.
    TradingToolViewBase? obj = FindTool(position.Id, typeof(PositionLineTool));
    if (obj == null)
    {
      tools.Add(new PositionLineTool(position, orderParametersProvider, this, positionStyle, bracketsStyle));
      tools.Sort(new ToolViewComparer());
      foreach (ToolView tool in tools)
      {
        // Adding a position refreshes every tool of type BracketLineTool whose Position is null.
        if (tool is BracketLineTool { Position: null } riskAndRewardLineTool)
        {
          riskAndRewardLineTool.Updated();
        }
      }
    }
    else
    {
      obj.Updated();
    }
  }

  public void RemoveOrder(IOrder order)
  {
    List<TradingToolViewBase> list = new List<TradingToolViewBase>();
    // Uses the same key rule as AddOrder: with no PositionId the tool type is LimitStopTradingTool, otherwise
    // BracketLineTool.
    TradingToolViewBase? obj = FindTool(order.Id,
      string.IsNullOrEmpty(order.PositionId) ? typeof(LimitStopTradingTool) : typeof(BracketLineTool));
    if (obj != null)
    {
      list.Add(obj);
    }

    // Bracket lines are removed only when the order still reports a take-profit or stop-loss; a
    // line whose bracket is already gone stays in the list.
    if (order.TakeProfit is not null)
    {
      TradingToolViewBase? tradingToolViewBase = FindTool(order.Id + Constants.Take, typeof(BracketLineTool));
      if (tradingToolViewBase != null)
      {
        list.Add(tradingToolViewBase);
      }
    }

    if (order.StopLoss is not null)
    {
      TradingToolViewBase? stopLossTool = FindTool(order.Id + Constants.Stop, typeof(BracketLineTool));
      if (stopLossTool != null)
      {
        list.Add(stopLossTool);
      }
    }

    RemoveTools(list);
    RefreshOrderTools();
  }

  public void RemovePosition(Position position)
  {
    List<TradingToolViewBase> list = new List<TradingToolViewBase>();
    TradingToolViewBase? item = FindTool(position.Id, typeof(PositionLineTool));
    if (item != null)
    {
      list.Add(item);
    }

    RemoveTools(list);
  }

  private void RemoveTools(List<TradingToolViewBase> toDelete)
  {
    // Each tool is removed from the list and then disposed; null entries are skipped.
    foreach (TradingToolViewBase item in toDelete)
    {
      if (item != null)
      {
        tools.Remove(item);
        item.Dispose();
      }
    }
  }

  public void OnHistoricalTradesLoadingFinished(Trade[] trades)
  {
    // The loaded trades are read again from the data provider inside RepopulateTools, which
    // rebuilds every tool.
    RepopulateTools();
  }

  private void LoadHistoricalTrades()
  {
    // Trades are requested only for a fully loaded symbol and a non-empty main series, since the
    // range comes from its bars.
    if (CurrentSymbol?.State != BusinessObjectState.Fully)
    {
      return;
    }

    if (!(Chart.MainCashItemSeries?.Count > 0))
    {
      return;
    }

    // The range runs from the left time of the first bar to the right edge of the last bar, read
    // as UTC ticks.
    DateTime fromTime = Chart.MainCashItemSeries.CashItem[0].TimeLeft;
    DateTime toTime = new DateTime(Chart.MainCashItemSeries.CashItem[Chart.MainCashItemSeries.Count - 1].TicksRight, DateTimeKind.Utc);
    dataProvider.LoadHistoricalUserTradesAsync(fromTime, toTime, tradesLoadingProgress);
  }

  private void OnTradesLoadingProgressChanged(object sender, float e)
  {
    // The progress value is divided by 100 before the percent format, so a value of 42 becomes
    // 0.42 and prints as 42 percent in the current culture's format.
    loadingProgressText = $"{loadingTradesText}{(global::글.글온.Trust)}{e / 100f:P}{(global::글.글온.Yearbook)}";
  }

  private void OnTradeStyleChanged(bool s)
  {
    if (!ShowTrades)
    {
      return;
    }

    // A style change reloads trades only while trades are shown and the change flag is true.
    if (s)
    {
      LoadHistoricalTrades();
    }
  }

  private void RefreshOrderTools()
  {
    foreach (ToolView tool in tools)
    {
      if (tool is LimitStopTradingTool limitStopTradingTool)
      {
        limitStopTradingTool.Refresh();
      }
    }
  }

  /// <summary>
  /// New history changes the first and last bar, so trades are reloaded for the new range when
  /// shown.
  /// </summary>
  private void OnLoadHistoryNewFinished(CashItem item, bool isJustLoaded)
  {
    if (ShowTrades)
    {
      LoadHistoricalTrades();
    }
  }

  internal TradingToolViewBase? FindTool(string toolId, Type toolType)
  {
    for (int i = 0; i < tools.Count; i++)
    {
      // An exception while reading one tool is logged and the scan continues with the next tool.
      try
      {
        if (tools[i] is not TradingToolViewBase tradingToolViewBase || tradingToolViewBase.ID != toolId ||
            tradingToolViewBase.GetType() != toolType)
        {
          continue;
        }

        return tradingToolViewBase;
      }
      catch (Exception ex)
      {
        Core.Instance.Loggers.Log(ex);
      }
    }

    return null;
  }

  public override void RepopulateTools()
  {
    // Before the provider is ready the current tools are kept as they are.
    if (dataProvider == null || !dataProvider.IsReady)
    {
      return;
    }

    // Old tools are disposed and cleared before the new list is built from the provider.
    ClearTools();
    List<IOrder> orders = dataProvider.GetOrders();
    List<TradingPlatform.BusinessLayer.Position> positions = dataProvider.GetPositions();
    List<Trade> loadedUserTrades = dataProvider.LoadedUserTrades;
    List<ToolView> list = new List<ToolView>();
    foreach (IOrder item in orders)
    {
      if (string.IsNullOrEmpty(item.PositionId))
      {
        list.Add(new LimitStopTradingTool(item, orderParametersProvider, this, orderStyle, bracketsStyle));
        // Same single-bracket rule as UpdateBracketTools: take-profit and stop-loss lines only
        // with at most one item of each kind.
        if (item.StopLossItems.Length <= 1 && item.TakeProfitItems.Length <= 1)
        {
          if (item.TakeProfit is not null)
          {
            list.Add(new BracketLineTool(item, null, orderParametersProvider, this, isSl: false, bracketsStyle.TakeProfit));
          }

          if (item.StopLoss is not null)
          {
            list.Add(new BracketLineTool(item, null, orderParametersProvider, this, isSl: true, bracketsStyle.StopLoss));
          }
        }
      }
      else
      {
        // Close orders with a position ID become position brackets when CreatePositionBracketTool
        // accepts their type; others get no tool.
        var riskAndRewardLineTool = CreatePositionBracketTool(item);
        if (riskAndRewardLineTool != null)
        {
          list.Add(riskAndRewardLineTool);
        }
      }
    }

    foreach (TradingPlatform.BusinessLayer.Position position in positions)
    {
      list.Add(new PositionLineTool(position, orderParametersProvider, this, positionStyle, bracketsStyle));
    }

    for (int i = 0; i < loadedUserTrades.Count; i++)
    {
      list.Add(CreateTradeTool(loadedUserTrades[i]));
    }

    // The new list replaces the old one in one assignment, then working order tools are refreshed
    // against each other.
    tools = list;
    RefreshOrderTools();
  }

  private void ClearTools()
  {
    // Each tool is disposed before the list is emptied.
    foreach (ToolView tool in tools)
    {
      tool?.Dispose();
    }

    tools.Clear();
  }

  public override global::TradingPlatform.PresentationLayer.Plugins.NativeContextMenu? GetContextMenu(
    NativeMouseEventArgs e, ChartBase chart)
  {
    // No menu in a non-trading context, when the hovered tool is not a trading tool, or while
    // trading is locked.
    if (NotTradingContext)
    {
      return null;
    }

    if (!(HoverTool is TradingToolViewBase))
    {
      return null;
    }

    if (Utils.LockTrading)
    {
      return null;
    }

    // A hidden kind of tool falls back to the base class menu.
    if (!ShowPositions && HoverTool.GetType() == typeof(PositionLineTool))
    {
      return base.GetContextMenu(e, chart);
    }

    if (!ShowOrders && HoverTool.GetType() == typeof(LimitStopTradingTool))
    {
      return base.GetContextMenu(e, chart);
    }

    if (!ShowTrades && HoverTool.GetType() == typeof(TradeTool))
    {
      return base.GetContextMenu(e, chart);
    }

    // Tools being dragged are updated before the menu is built.
    if (MovingTools.Count > 0)
    {
      foreach (TradingToolViewBase item in MovingTools.OfType<TradingToolViewBase>())
      {
        item.Updated();
      }
    }

    // The hovered tool gets a fresh move event with the chart's improved arguments before its menu
    // items are built.
    HoverTool.HandleMouseMove(chart.ImproveArgs(e));
    List<NativeMenuItem> list = new List<NativeMenuItem>();
    // A position gets close and modify items and a breakeven submenu: one command without offset,
    // commands with the extra arguments 1 to 5, a separator, and one built with removeSl.
    if (HoverTool is PositionLineTool hovTool)
    {
      Position position = hovTool.Position;
      list.Add(new ClosePositionChartCommand(position).ToNativeMenuItem(Chart.CommandProcessor));
      list.Add(new ModifyPositionChartCommand(position).ToNativeMenuItem(Chart.CommandProcessor));
      NativeMenuItem breakevenMenuItem = new()
      {
        Text = loc._(global::글.글온.ProtectorSpot, null, global::글.글온.BalanceSnapshot),
        Items = new List<NativeMenuItem>
        {
          new ModifySlToBreakevenChartCommand(position).ToNativeMenuItem(Chart.CommandProcessor),
          new ModifySlToBreakevenChartCommand(position, 1).ToNativeMenuItem(Chart.CommandProcessor),
          new ModifySlToBreakevenChartCommand(position, 2).ToNativeMenuItem(Chart.CommandProcessor),
          new ModifySlToBreakevenChartCommand(position, 3).ToNativeMenuItem(Chart.CommandProcessor),
          new ModifySlToBreakevenChartCommand(position, 4).ToNativeMenuItem(Chart.CommandProcessor),
          new ModifySlToBreakevenChartCommand(position, 5).ToNativeMenuItem(Chart.CommandProcessor),
          new NativeMenuSeparator(),
          new ModifySlToBreakevenChartCommand(position, 0, removeSl: true).ToNativeMenuItem(Chart.CommandProcessor)
        }
      };
      list.Add(breakevenMenuItem);
    }
    else if (HoverTool is BracketLineTool riskAndRewardLineTool)
    {
      // A tool of type BracketLineTool with a Position gets the cancel, modify-position and quantity items. One
      // without Position gets cancel-bracket for its own stop-loss or take-profit side.
      if (riskAndRewardLineTool.Position != null)
      {
        IOrder order = riskAndRewardLineTool.CloseOrder;
        list.Add(new CancelOrderChartCommand(Chart, order).ToNativeMenuItem(Chart.CommandProcessor));
        list.Add(new ModifyPositionChartCommand(riskAndRewardLineTool.Position).ToNativeMenuItem(Chart
          .CommandProcessor));
        list.Add(CreateIncreaseMenuItem(order));
        list.Add(CreateDecreaseMenuItem(order));
      }
      else
      {
        IOrder parentOrder = riskAndRewardLineTool.ParentOrder;
        list.Add(new CancelBracketChartCommand(parentOrder,
          riskAndRewardLineTool.isSl ? CloseOrderType.StopLoss : CloseOrderType.TakeProfit).ToNativeMenuItem(Chart
          .CommandProcessor));
        list.Add(new ModifyOrderChartCommand(parentOrder).ToNativeMenuItem(Chart.CommandProcessor));
        list.Add(CreateIncreaseMenuItem(parentOrder));
        list.Add(CreateDecreaseMenuItem(parentOrder));
      }
    }
    else if (HoverTool is not TradeTool)
    {
      // A working order gets cancel, modify, change-to-market, quantity step up and down, and
      // price step up and down by one.
      if (HoverTool is LimitStopTradingTool limitStopTradingTool)
      {
        IOrder limitOrder = limitStopTradingTool.Order;
        list.Add(new CancelOrderChartCommand(Chart, limitOrder).ToNativeMenuItem(Chart.CommandProcessor));
        list.Add(new ModifyOrderChartCommand(limitOrder).ToNativeMenuItem(Chart.CommandProcessor));
        list.Add(new ChangeToMarketChartCommand(limitOrder).ToNativeMenuItem(Chart.CommandProcessor));
        list.Add(CreateIncreaseMenuItem(limitOrder));
        list.Add(CreateDecreaseMenuItem(limitOrder));
        NativeMenuItem tickUpMenuItem = new OrderPriceStepChartCommand(limitOrder, 1, Chart.SendingSource).ToNativeMenuItem(Chart.CommandProcessor);
        tickUpMenuItem.Text = global::글.글온.Preview;
        list.Add(tickUpMenuItem);
        NativeMenuItem tickDownMenuItem = new OrderPriceStepChartCommand(limitOrder, -1, Chart.SendingSource).ToNativeMenuItem(Chart.CommandProcessor);
        tickDownMenuItem.Text = global::글.글온.Hyori;
        list.Add(tickDownMenuItem);
      }
    }

    // A trade tool reaches this point with an empty list, so it gets an empty menu, not null.
    return new NativeContextMenu(Array.Empty<NativeMenuItem>()) { Items = list };
  }

  internal override NativeCursors GetCursorToDisplayOBM(ChartMouseNativeEventArgs args)
  {
    if (!Chart.HasCorrectData)
    {
      return NativeCursors.None;
    }

    // Cursor and label both come from the hovered trading tool; without one there is none.
    if (HoverTool is TradingToolViewBase hoverTool)
    {
      return hoverTool.쒁(args);
    }

    return NativeCursors.None;
  }

  internal override string? GetLabelToDisplayOBM(ChartMouseNativeEventArgs args)
  {
    if (HoverTool is TradingToolViewBase hoverTool)
    {
      return hoverTool.쓺(args);
    }

    return null;
  }

  public override void ThemeChanged(bool applyToTable)
  {
    base.ThemeChanged(applyToTable);
    positionStyle.OnThemeChanged();
    orderStyle.OnThemeChanged();
    bracketsStyle.OnThemeChanged();
    tradeStyle.OnThemeChanged();
    // Fonts, pens and brushes for the loading plate and the group panels are rebuilt from the
    // selected theme on every theme change.
    loadingFont = new Font(global::글.글온.NeonWords, 10f, FontStyle.Regular, GraphicsUnit.Pixel);
    loadingBackBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SecondaryBackColor);
    loadingTextBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor);
    groupFont = global::TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.UbuntuRegular11;
    groupItemBackBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryBackColor);
    groupItemBorderPen = new Pen(Application.Instance.Themes.SelectedTheme.PrimaryBackColor);
    groupItemHoverBorderPen = new Pen(Application.Instance.Themes.SelectedTheme.SecondaryTextColor);
    groupBackPen = new Pen(Application.Instance.Themes.SelectedTheme.SecondaryBackColor);
    groupTextBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor);
    buyBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.BuyColor);
    sellBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SellColor);
    // Alpha 204 of 255 makes the group panel 80 percent opaque.
    groupPanelBrush = new SolidBrush(Color.FromArgb(204, Application.Instance.Themes.SelectedTheme.SecondaryBackColor));
  }

  public override IList<SettingItem> Settings
  {
    get
    {
      // Items are added in order; an exception is logged and the items added before it are still
      // returned inside the outer group.
      var settingItemGroup = new List<SettingItem>();
      try
      {
        settingItemGroup.Add(new SettingItemBoolean(Constants.ShowEditPanel, ShowOEPanel, 10)
        { Text = loc._(global::글.글온.Endless, null, global::글.글온.BalanceSnapshot) });

        var placeAlignment = new List<SelectItem>
        {
          new(Constants.Quick, 0) { Text = loc._(Constants.Quick, null, global::글.글온.BalanceSnapshot) },
          new(Constants.Confirm, 1) { Text = loc._(Constants.Confirm, null, global::글.글온.BalanceSnapshot) }
        };
        // The placement selector shows value 1 when ContinuousMultiplePlacementMode is on and
        // value 0 when it is off; First requires a matching item.
        settingItemGroup.Add(new SettingItemSelectorLocalized(Constants.ConfirmOrderPlacement,
          placeAlignment.First(IsSelectedPlacementMode),
          placeAlignment, 0)
        { SortIndex = 20, Text = loc._(global::글.글온.FoundationSprinkle, null, global::글.글온.BalanceSnapshot) });

        List<SelectItem> list = new List<SelectItem>
        {
          new(Constants.Left, 0) { Text = loc._(Constants.Left, null, global::글.글온.BalanceSnapshot) },
          new(Constants.Right, 1) { Text = loc._(Constants.Right, null, global::글.글온.BalanceSnapshot) }
        };
        settingItemGroup.Add(new SettingItemSelectorLocalized(Constants.TradingToolsAlignment,
          list.First(IsSelectedAlignment), list, 0) { SortIndex = 30, Text = loc._(global::글.글온.BarracksSneeze, null, global::글.글온.BalanceSnapshot) });

        List<SelectItem> groupingModes = new List<SelectItem>
        {
          new(Constants.Stack, 0) { Text = loc._(Constants.Stack, null, global::글.글온.BalanceSnapshot) },
          new(Constants.Combined, 1) { Text = loc._(Constants.Combined, null, global::글.글온.BalanceSnapshot) },
          new(Constants.None, 2) { Text = loc._(Constants.None, null, global::글.글온.BalanceSnapshot) }
        };
        // Grouping mode selector values 0, 1 and 2 are compared with the integer value of
        // TradingToolsGroupingMode.
        settingItemGroup.Add(new SettingItemSelectorLocalized(Constants.TradingToolsGroupingMode,
          groupingModes.First(IsSelectedGroupingMode), groupingModes, 0) { SortIndex = 35, Text = loc._(global::글.글온.NeonWords, null, global::글.글온.BalanceSnapshot) });

        settingItemGroup.Add(new SettingItemGroup(Constants.RendererPosition, positionStyle.Settings));
        settingItemGroup.Add(new SettingItemGroup(Constants.TickSizeFactor, orderStyle.Settings));
        settingItemGroup.Add(new SettingItemGroup(Constants.RendererOCO, bracketsStyle.Settings));
        settingItemGroup.Add(new SettingItemGroup(Constants.RendererTrade, tradeStyle.Settings));
      }
      catch (Exception ex)
      {
        Core.Instance.Loggers.Log(ex);
      }

      // Everything is wrapped in one group under Constants.RendererTrading, which the setter reads
      // back.
      return new List<SettingItem>
      {
        new SettingItemGroup(Constants.RendererTrading, settingItemGroup)
      };
    }
    set
    {
      try
      {
        // The setter reads the same keys the getter writes; a missing key leaves that value
        // unchanged.
        SettingsHolder settingsHolder = new SettingsHolder(value);
        if (settingsHolder.TryGetValue(Constants.RendererTrading, out var tradingSetting))
        {
          Dictionary<string, SettingItem> dictionary = new SettingsHolder((List<SettingItem>)tradingSetting.Value);
          if (dictionary.TryGetValue(Constants.ShowEditPanel, out var showEditPanelSetting))
          {
            ShowOEPanel = (bool)showEditPanelSetting.Value;
          }

          if (dictionary.TryGetValue(Constants.ConfirmOrderPlacement, out var placementSetting))
          {
            // Selector value 1 turns continuous multiple placement on; any other value turns it
            // off.
            ContinuousMultiplePlacementMode = (int)((SelectItem)placementSetting.Value).Value == 1;
          }

          if (dictionary.TryGetValue(Constants.TradingToolsAlignment, out var alignmentSetting))
          {
            TradingToolsAlignment = (TradingToolsAlignment)(int)((SelectItem)alignmentSetting.Value).Value;
          }

          if (dictionary.TryGetValue(Constants.TradingToolsGroupingMode, out var groupingModeSetting))
          {
            TradingToolsGroupingMode =
              (TradingToolsGroupingMode)(int)((SelectItem)groupingModeSetting.Value).Value;
          }

          if (dictionary.TryGetValue(Constants.RendererPosition, out var styleSetting))
          {
            if (styleSetting.Value is IList<SettingItem> settings)
            {
              positionStyle.Settings = settings;
            }
          }

          if (dictionary.TryGetValue(Constants.TickSizeFactor, out var orderStyleSetting))
          {
            if (orderStyleSetting.Value is IList<SettingItem> settings)
            {
              orderStyle.Settings = settings;
            }
          }

          if (dictionary.TryGetValue(Constants.RendererOCO, out var bracketsStyleSetting))
          {
            if (bracketsStyleSetting.Value is IList<SettingItem> settings)
            {
              bracketsStyle.Settings = settings;
            }
          }

          if (dictionary.TryGetValue(Constants.RendererTrade, out styleSetting))
          {
            if (styleSetting.Value is IList<SettingItem> settings)
            {
              tradeStyle.Settings = settings;
            }
          }
        }
      }
      catch (Exception exception)
      {
        Console.Out.WriteLine(exception.StackTrace);
      }
    }
  }

  public override void ApplyNewSnapMode(bool useSnap)
  {
    // Snapping is always disabled for trading tools, whatever is requested.
    base.ApplyNewSnapMode(false);
  }

  private BracketLineTool? CreatePositionBracketTool(IOrder order)
  {
    BracketLineTool? obj = null;
    // A close order of limit behaviour becomes a take-profit line; a close order of stop or
    // stop-limit behaviour becomes a stop-loss line; anything else returns null and gets no tool.
    if (order.OrderType.Behavior == OrderTypeBehavior.Limit && order.OrderType.Usage.HasFlag(OrderTypeUsage.CloseOrder))
    {
      obj = new BracketLineTool(null, order, orderParametersProvider, this, isSl: false, bracketsStyle.TakeProfit);
    }
    else if (order.OrderType.Behavior == OrderTypeBehavior.Stop ||
             order.OrderType.Behavior == OrderTypeBehavior.StopLimit)
    {
      if (order.OrderType.Usage.HasFlag(OrderTypeUsage.CloseOrder))
      {
        obj = new BracketLineTool(null, order, orderParametersProvider, this, isSl: true, bracketsStyle.StopLoss);
      }
    }

    return obj;
  }

  private TradeTool CreateTradeTool(Trade trade)
  {
    // Clicking any trade's billet toggles ShowTradeBillets for all trades.
    TradeTool obj = new TradeTool(trade, firstTradeToolsCache, secondTradeToolsCache, this, tradeStyle);
    obj.SetBilletClickHandler(ToggleTradeBillets);
    return obj;
  }


  protected override void DrawAllTools(Graphics gr, ChartWindow window, ChartRendererDrawingAdvancedParams param)
  {
    // The number panel width is OffsetPercentage of the window width; for 10 percent and an 800 px
    // window it is 80 px.
    double offsetFraction = orderStyle.OffsetPercentage / 100.0;
    List<ToolGroup> list = new List<ToolGroup>();
    var rect = window.ClientRectangle;
    int numberPanelSize = (int)(offsetFraction * rect.Width);
    // Visible tools that support grouping, copied and sorted from highest to lowest price of their
    // first point.
    List<ITradingToolVisualGroupingSupport> groupingTools = tools.ToList()
      .Where(t => t is TradingToolViewBase { Visible: true })
      .Where(t => t is ITradingToolVisualGroupingSupport)
      .OrderByDescending(t => t.dataCacheTool.Points[0][1])
      .Cast<ITradingToolVisualGroupingSupport>()
      .ToList();
    // Every candidate's group state is reset for the current alignment before a new grouping is
    // built.
    groupingTools.ForEach(delegate (ITradingToolVisualGroupingSupport t)
    {
      t.ResetGroupState(TradingToolsAlignment);
    });
    // Tools with TradeWasModified stay out of grouping and out of the highlight passes below,
    // which use this same filtered list.
    groupingTools = groupingTools.Where((ITradingToolVisualGroupingSupport tvb) => !tvb.TradeWasModified).ToList();
    if (TradingToolsGroupingMode != 0)
    {
      int lastTakenRow = -1;
      // Each tool takes a slot of 10 px, or 6 px in overlay mode, so overlaid labels stack more
      // tightly.
      int slotHeight = 10;
      if (TradingToolsGroupingMode == TradingToolsGroupingMode.OffsetWithOverlay)
      {
        slotHeight = 6;
      }

      ITradingToolVisualGroupingSupport? lastShiftTradingTool = null;
      ToolGroup? lastShiftToolGroupInfo = null;
      foreach (ITradingToolVisualGroupingSupport tradingTool in groupingTools)
      {
        // Tools more than 100 px outside the window are ignored and do not move lastTakenRow.
        var screenY = (int)window.PointsConverter.GetScreenY(tradingTool.OriginalPrice);
        if (screenY < rect.Top - 100 || screenY > rect.Bottom + 100)
        {
          continue;
        }

        // Grouping pass. The tools arrive sorted by price from high to low, so their screen Y
        // grows down the list. lastTakenRow holds the last pixel row taken by the previous tool, and slotHeight
        // is the height of one slot (10, or 6 with overlay). If a tool's slot would start above
        // that row, it is pushed down to just below the previous one and joins that tool's group.
        // For example, with slotHeight = 10 and a tool at Y 100, lastTakenRow becomes 109. A next tool at Y 105
        // gives slotTop = 95, which is less than 109, so it moves to Y 119 and lastTakenRow becomes 128.
        int slotTop = screenY - slotHeight;
        // lastTakenRow starts at -1, so the first tool can never be shifted. The lastTakenRow > 0 test also keeps a
        // previous tool whose slot ends at row 0 or above from pulling the next one into a group.
        if (lastTakenRow > 0 && slotTop < lastTakenRow)
        {
          // The group is created at the first overlap and also receives the previous tool, which
          // stays at its own Y.
          if (lastShiftToolGroupInfo == null)
          {
            list.Add(lastShiftToolGroupInfo = new ToolGroup());
            lastShiftToolGroupInfo.Add(lastShiftTradingTool!, lastShiftTradingTool == HoverTool);
          }

          lastShiftToolGroupInfo.Add(tradingTool, tradingTool == HoverTool);

          // A shifted tool moves the next row down too, so close tools cascade: with slot 10,
          // tools at 100, 105 and 108 end at 100, 119 and 138.
          tradingTool.ShiftedYCoord = screenY = lastTakenRow + slotHeight;
        }
        else
        {
          // A gap ends the current group, so the next overlap starts a new one.
          lastShiftToolGroupInfo = null;
        }

        lastTakenRow = screenY + slotHeight - 1;
        lastShiftTradingTool = tradingTool;
      }

      // In a group holding the hovered tool, only that tool draws its pointer.
      foreach (ToolGroup group in list)
      {
        if (!group.HasHoverTool)
        {
          continue;
        }

        foreach (ITradingToolVisualGroupingSupport groupTool in group.Tools)
        {
          groupTool.DrawPointer = groupTool == HoverTool;
        }
      }
    }

    if (list.Count > 0)
    {
      // The close of the last bar is the current price used to pick each panel's anchor tool.
      var currentPrice = Chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.End][PriceType.Close];

      SmoothingMode smoothingMode = gr.SmoothingMode;
      gr.SmoothingMode = SmoothingMode.None;
      foreach (ToolGroup group in list)
      {
        // A group collapses into a panel when any member is collapsed on its own or already
        // collapsed by the group.
        if (group.Tools.Any(x => x is TradingToolViewBase { Collapsed: true })
            || group.Tools.Any(x => x.CollapsedByGroup))
        {
          group.Collapsed = true;
          // The panel is drawn at the Y of the member whose price is nearest the current price.
          var nearestLineTool = group.Tools.First();
          foreach (var groupTool in group.Tools)
          {
            if (Math.Abs(currentPrice - groupTool.OriginalPrice) < Math.Abs(currentPrice - nearestLineTool.OriginalPrice))
            {
              nearestLineTool = groupTool;
            }
          }

          var screenY = (int)window.PointsConverter.GetScreenY(nearestLineTool.OriginalPrice);
          int y2 = screenY - 4;

          // Counts and buy and sell quantities per kind of tool, feeding both the measuring and
          // the drawing passes.
          GroupSummary containerSizeA = CalculateGroupSummary(group.Tools);
          Queue<GroupInfoItem> infoItems = new Queue<GroupInfoItem>();
          Symbol symbol = Chart.Model.Symbol;
          // panelLeft is the left edge and px the running right edge of the panel. Both start past the
          // left number panel, whose width is OffsetPercentage of the window width.
          int panelLeft = rect.Left + 7 + numberPanelSize;
          int px = panelLeft + 10;
          // Measure and draw calls must use the same arguments in the same order: both skip kinds
          // with no quantity, so each draw dequeues the item measured for it.
          MeasureGroupItem(gr, containerSizeA.PositionsCount + "L", containerSizeA.PositionsBuyQuantity, containerSizeA.PositionsSellQuantity, infoItems, symbol, screenY, ref px, ref panelLeft);
          MeasureGroupItem(gr, containerSizeA.LimitOrdersCount + "s", containerSizeA.LimitOrdersBuyQuantity, containerSizeA.LimitOrdersSellQuantity, infoItems, symbol, screenY, ref px, ref panelLeft);
          MeasureGroupItem(gr, containerSizeA.StopOrdersCount + "M", containerSizeA.StopOrdersBuyQuantity, containerSizeA.StopOrdersSellQuantity, infoItems, symbol, screenY, ref px, ref panelLeft);
          MeasureGroupItem(gr, containerSizeA.LocalLimitOrdersCount + "m", containerSizeA.LocalLimitOrdersBuyQuantity, containerSizeA.LocalLimitOrdersSellQuantity, infoItems, symbol, screenY, ref px, ref panelLeft);
          MeasureGroupItem(gr, containerSizeA.LocalStopOrdersCount + "p", containerSizeA.LocalStopOrdersBuyQuantity, containerSizeA.LocalStopOrdersSellQuantity, infoItems, symbol, screenY, ref px, ref panelLeft);
          MeasureGroupItem(gr, containerSizeA.StopLossCount + "S", containerSizeA.StopLossBuyQuantity, containerSizeA.StopLossSellQuantity, infoItems, symbol, screenY, ref px, ref panelLeft);
          MeasureGroupItem(gr, containerSizeA.TakeProfitCount + "P", containerSizeA.TakeProfitBuyQuantity, containerSizeA.TakeProfitSellQuantity, infoItems, symbol, screenY, ref px, ref panelLeft);

          // For right alignment every item is shifted so that the row ends numberPanelSize from
          // the window's right edge.
          int offsetX = (TradingToolsAlignment == TradingToolsAlignment.Right) ? (rect.Right - px - numberPanelSize) : 0;
          foreach (GroupInfoItem infoItem in infoItems)
          {
            Rectangle itemRectangle = infoItem.Rectangle;
            itemRectangle.X += offsetX;
            infoItem.Rectangle = itemRectangle;
          }

          GroupInfoItem firstInfoItem = infoItems.Peek();
          Rectangle panelRectangle = new Rectangle(firstInfoItem.Rectangle.Location, new Size((TradingToolsAlignment == TradingToolsAlignment.Right) ? px : (px - firstInfoItem.Rectangle.Left), firstInfoItem.Rectangle.Height));
          // Inflated by 3 px for the panel plate, then shrunk back; the inner rectangle becomes
          // the hit area for mouse-down and cursor tracking.
          panelRectangle.Inflate(3, 3);
          PlateDrawHelper.DrawPlate(gr, panelRectangle, 7, global::글.글온.Coal, groupPanelBrush, Color.Empty, null, false, null, null, RectangleEdgeFilter.All, Point.Empty, 2, 0);
          panelRectangle.Inflate(-3, -3);
          group.Rectangle = panelRectangle;
          // While the mouse is over the panel, its items are drawn with the hover border pen.
          bool frontPanelHovered = Chart.lastMouseMoveArgs is not null && group.Rectangle.Contains(Chart.lastMouseMoveArgs.Location);
          bool includesPanelHoveredTool = false;
          DrawGroupItem(gr, containerSizeA.PositionsCount + "L", containerSizeA.PositionsBuyQuantity, containerSizeA.PositionsSellQuantity, infoItems, symbol, y2, frontPanelHovered, ref includesPanelHoveredTool);
          DrawGroupItem(gr, containerSizeA.LimitOrdersCount + "s", containerSizeA.LimitOrdersBuyQuantity, containerSizeA.LimitOrdersSellQuantity, infoItems, symbol, y2, frontPanelHovered, ref includesPanelHoveredTool);
          DrawGroupItem(gr, containerSizeA.StopOrdersCount + "M", containerSizeA.StopOrdersBuyQuantity, containerSizeA.StopOrdersSellQuantity, infoItems, symbol, y2, frontPanelHovered, ref includesPanelHoveredTool);
          DrawGroupItem(gr, containerSizeA.LocalLimitOrdersCount + "m", containerSizeA.LocalLimitOrdersBuyQuantity, containerSizeA.LocalLimitOrdersSellQuantity, infoItems, symbol, y2, frontPanelHovered, ref includesPanelHoveredTool);
          DrawGroupItem(gr, containerSizeA.LocalStopOrdersCount + "p", containerSizeA.LocalStopOrdersBuyQuantity, containerSizeA.LocalStopOrdersSellQuantity, infoItems, symbol, y2, frontPanelHovered, ref includesPanelHoveredTool);
          DrawGroupItem(gr, containerSizeA.StopLossCount + "S", containerSizeA.StopLossBuyQuantity, containerSizeA.StopLossSellQuantity, infoItems, symbol, y2, frontPanelHovered, ref includesPanelHoveredTool);
          DrawGroupItem(gr, containerSizeA.TakeProfitCount + "P", containerSizeA.TakeProfitBuyQuantity, containerSizeA.TakeProfitSellQuantity, infoItems, symbol, y2, frontPanelHovered, ref includesPanelHoveredTool);
          // Collapse moves from the single tools to the group: each member is marked
          // CollapsedByGroup, which SkipTool hides, and its own Collapsed flag is cleared.
          group.Tools.ForEach(delegate (ITradingToolVisualGroupingSupport t)
          {
            t.CollapsedByGroup = true;
          });
          group.Tools.ForEach(delegate (ITradingToolVisualGroupingSupport t)
          {
            ((TradingToolViewBase)t).Collapsed = false;
          });
          // The hovered tool is now hidden behind the panel, so it stops being the hover tool.
          if (group.HasHoverTool)
          {
            HoverTool = null;
          }
        }
        else
        {
          group.Collapsed = false;
        }
      }

      gr.SmoothingMode = smoothingMode;
    }

    // Highlights are cleared and bind lines are shown on every tool only while nothing is hovered.
    foreach (TradingToolViewBase toolView in groupingTools)
    {
      toolView.HighlightRequired = false;
      toolView.DrawBindLines = HoverTool == null;
    }

    string? currGroupId = null;
    IOrder? currOrder= null;
    TradingPlatform.BusinessLayer.Position? currPos = null;
    // The hovered tool sets the order, position and order group that related tools are highlighted
    // for.
    if (HoverTool != null)
    {
      if (HoverTool is PositionLineTool positionLineTool)
      {
        currPos = positionLineTool.Position;
        positionLineTool.DrawBindLines = true;
      }
      else if (HoverTool is LimitStopTradingTool limitStopTradingTool)
      {
        currOrder = limitStopTradingTool.Order;
        currGroupId = limitStopTradingTool.Order.GroupId;
        limitStopTradingTool.DrawBindLines = true;
      }
      else if (HoverTool is BracketLineTool ocoLineTool)
      {
        if (ocoLineTool.ParentOrder != null)
        {
          currOrder = ocoLineTool.ParentOrder;
        }
        else if (ocoLineTool.Position != null)
        {
          currPos = ocoLineTool.Position;
        }

        ocoLineTool.DrawBindLines = true;
      }

      foreach (TradingToolViewBase toolView in groupingTools)
      {
        if (toolView is BracketLineTool ocoLineTool)
        {
          // A tool of type BracketLineTool is highlighted when it belongs to the hovered order (ParentOrder) or the
          // hovered position (Position). The null checks stop two unrelated tools from matching on a
          // shared null.
          ocoLineTool.HighlightRequired = ocoLineTool.ParentOrder == currOrder && currOrder != null || ocoLineTool.Position == currPos && currPos != null;
          ocoLineTool.DrawBindLines = ocoLineTool.HighlightRequired;
        }
        else if (toolView is PositionLineTool positionTool)
        {
          positionTool.HighlightRequired = positionTool.Position == currPos;
          positionTool.DrawBindLines = positionTool.HighlightRequired;
        }
        else if (toolView is LimitStopTradingTool limitStopTradingTool)
        {
          // Working orders are highlighted when they are the hovered order or share its group ID,
          // but only the hovered order draws bind lines.
          bool isHoveredOrder = limitStopTradingTool.Order == currOrder;
          bool isInHoveredGroup = false;
          if (currGroupId != null)
          {
            isInHoveredGroup = limitStopTradingTool.Order.GroupId == currGroupId;
          }

          limitStopTradingTool.HighlightRequired = isHoveredOrder || isInHoveredGroup;
          limitStopTradingTool.DrawBindLines = isHoveredOrder;
        }
      }
    }

    // Drawing order: ordinary tools first, then held-back highlighted tools, then the hovered
    // tool, so that highlighted and hovered tools paint on top.
    var evnorixChart = param.EvnorixChart;
    List<ToolView> heldBackTools = new List<ToolView>();
    foreach (var tool in tools)
    {
      try
      {
        if (SkipTool(tool, false, window))
        {
          continue;
        }

        // Screen points are updated for each tool that is not skipped, including the hovered one,
        // before any drawing that reads them.
        tool.UpdateScreenPoints(window, evnorixChart.MainCashItemSeries);
        if (tool == HoverTool)
        {
          continue;
        }

        if (tool is TradingToolViewBase highlightRequiredTool && highlightRequiredTool.HighlightRequired)
        {
          heldBackTools.Add(tool);
          continue;
        }

        // The base class's highlighted tool is marked as needing a highlight and held back like
        // the others.
        if (tool == HightlightedTool)
        {
          if (tool is TradingToolViewBase highlightedTool)
          {
            highlightedTool.HighlightRequired = true;
          }

          heldBackTools.Add(tool);
          continue;
        }

        tool.Draw(gr, window, param);
      }
      catch (Exception ex)
      {
        Core.Instance.Loggers.Log(ex);
      }
    }

    foreach (ToolView toolView in heldBackTools)
    {
      toolView.Draw(gr, window, param);
    }

    HoverTool?.Draw(gr, window, param);
    // Expanded groups get connector lines from each label to its real price; collapsed groups were
    // drawn as panels above.
    foreach (ToolGroup group in list)
    {
      if (group.Collapsed)
      {
        continue;
      }

      // The connector column sits 5 px right of the widest label in the group.
      int connectorX = 0;
      foreach (ITradingToolVisualGroupingSupport groupTool in group.Tools)
      {
        connectorX = Math.Max(connectorX, groupTool.MaxX);
      }

      connectorX += 5;
      PointF[] vecs =
      [
        new PointF(0f, 0f),
        new PointF(0f, 0f),
        new PointF(0f, 0f),
        new PointF(0f, 0f)
      ];
      // When the group holds the hovered tool, only its connector is drawn.
      for (int j = 0; j < group.Tools.Count; j++)
      {
        if (!group.HasHoverTool || group.Tools[j] == HoverTool)
        {
          Pen pen = group.Tools[j].PriceLinePen;
          if (pen == null)
          {
            continue;
          }

          // A shifted tool gets a four-point path: right from its label at the shifted Y, down or
          // up to its original Y at the connector column, then right to the window edge.
          if (group.Tools[j].ShiftedYCoord.HasValue)
          {
            // With left alignment each member's vertical segment is offset by 5 px per index, so
            // members 0, 1 and 2 use offsets 0, 5 and 10; right alignment uses 4 for all.
            int segmentOffset = j * 5;
            if (TradingToolsAlignment == TradingToolsAlignment.Right)
            {
              segmentOffset = 4;
            }

            vecs[0].X = group.Tools[j].MaxX + 1;
            vecs[0].Y = group.Tools[j].ShiftedYCoord!.Value - 1;
            vecs[1].X = connectorX + segmentOffset;
            vecs[1].Y = group.Tools[j].ShiftedYCoord!.Value - 1;
            vecs[2].X = connectorX + segmentOffset;
            vecs[2].Y = group.Tools[j].OriginalYCoord;
            vecs[3].X = rect.Right;
            vecs[3].Y = group.Tools[j].OriginalYCoord;
            gr.DrawLines(pen, vecs);
          }
          else
          {
            // A tool without a shifted Y gets a straight line from its label to the right edge.
            gr.DrawLine(pen, group.Tools[j].MaxX + 1, group.Tools[j].OriginalYCoord, rect.Right,
              group.Tools[j].OriginalYCoord);
          }
        }
      }
    }

    // Kept for the hit tests in ProcessMouseDown and AllowTrackCursor.
    toolGroups = list;
    try
    {
      // Links between orders of one group are drawn only when orders are shown.
      if (!ShowOrders)
      {
        return;
      }

      // Hovering a position, or an order without a group, draws no links; hovering a grouped order
      // limits the links to its group.
      if ((currOrder != null || currPos != null) && currGroupId == null)
      {
        return;
      }

      Dictionary<string, List<LimitStopTradingTool>> dictionary = new Dictionary<string, List<LimitStopTradingTool>>();
      for (int l = 0; l < tools.Count; l++)
      {
        if (tools[l] is not LimitStopTradingTool limitStopTradingTool2 || limitStopTradingTool2.Order == null ||
            string.IsNullOrEmpty(limitStopTradingTool2.Order.GroupId) ||
            (currGroupId != null && limitStopTradingTool2.Order.GroupId != currGroupId) || SkipTool(limitStopTradingTool2, false))
        {
          continue;
        }

        if (!dictionary.TryGetValue(limitStopTradingTool2.Order.GroupId, out var value))
        {
          dictionary[limitStopTradingTool2.Order.GroupId] = value = new List<LimitStopTradingTool>();
        }

        value.Add(limitStopTradingTool2);
      }
      var rightOfWindow = (int)gr.ClipBounds.Right;
      foreach (KeyValuePair<string, List<LimitStopTradingTool>> ordersOfGroup in dictionary)
      {
        // A group with one visible order has nothing to link.
        if (ordersOfGroup.Value.Count <= 1)
        {
          continue;
        }

        List<Point> points = new List<Point>();
        foreach (LimitStopTradingTool orderTool in ordersOfGroup.Value)
        {
          // Links attach one pixel above the tool's first screen point, or above its shifted Y
          // when the grouping pass moved it.
          int linkY = orderTool.screenPoints[0][1] - 1;

          if (orderTool is ITradingToolVisualGroupingSupport tradingTool && tradingTool.ShiftedYCoord.HasValue)
          {
            linkY = tradingTool.ShiftedYCoord!.Value - 1;
          }

          // Each order gets a short tick beside the number panel, and one line then joins all
          // ticks of the group. With right alignment, an 800 px clip edge and an 80 px panel the
          // joining points sit at X 711.
          if (TradingToolsAlignment == TradingToolsAlignment.Left)
          {
            points.Add(new Point(2 + numberPanelSize, linkY));
            gr.DrawLine(TradingToolViewBase.bindLinePen, 2 + numberPanelSize, linkY, 6 + numberPanelSize, linkY);
          }
          else
          {
            points.Add(new Point(rightOfWindow - 4 - 5 - numberPanelSize, linkY));
            gr.DrawLine(TradingToolViewBase.bindLinePen, rightOfWindow - 4 - 6 - numberPanelSize, linkY,
                rightOfWindow - 8 - 5 - 4 - numberPanelSize, linkY);
          }
        }

        gr.DrawLines(TradingToolViewBase.bindLinePen, points.ToArray());
      }
    }
    catch (Exception ex)
    {
      Core.Instance.Loggers.Log(ex);
    }
  }

  /// <summary>
  /// The bid and ask arguments receive the buy and sell quantities from GroupSummary; an item with
  /// neither is not measured and adds no queue entry.
  /// </summary>
  private void MeasureGroupItem(Graphics gr, string quantityText, double bid, double ask, Queue<GroupInfoItem> infoItems, Symbol symbol, int y,
    ref int rightEdge, ref int leftEdge)
  {
    if (bid <= 0.0 && ask <= 0.0)
    {
      return;
    }

    GroupInfoItem infoItem = new GroupInfoItem();
    SizeF sizeF = gr.MeasureString(quantityText, groupFont);
    // Each text adds its measured width minus 3 plus 4 px padding. With panelLeft 100 and
    // rightEdge 110, a 20 px label reaches 127 and a 30 px buy text 158, then 162 after the
    // closing padding.
    rightEdge += (infoItem.LabelWidth = (int)sizeF.Width - 3) + itemTextPadding;
    if (bid > 0.0)
    {
      infoItem.BuyText = symbol.FormatQuantity(bid, TradingPlatform.PresentationLayer.Renderers.Chart.Chart.DisplayQuantityInLots);
      sizeF = gr.MeasureString(infoItem.BuyText, groupFont);
      rightEdge += (infoItem.BuyWidth = (int)sizeF.Width - 3) + itemTextPadding;
    }

    if (ask > 0.0)
    {
      infoItem.SellText = symbol.FormatQuantity(ask, TradingPlatform.PresentationLayer.Renderers.Chart.Chart.DisplayQuantityInLots);
      sizeF = gr.MeasureString(infoItem.SellText, groupFont);
      rightEdge += (infoItem.SellWidth = (int)sizeF.Width - 3) + itemTextPadding;
    }

    rightEdge = rightEdge + itemTextPadding;
    // The item rectangle runs from leftEdge, not from where the texts began, so the first item
    // includes the 10 px that DrawGroupItem leaves for its icon; for the example it is X 100,
    // width 62.
    infoItem.Rectangle = new Rectangle(leftEdge, y - 11, rightEdge - leftEdge, 17);
    infoItems.Enqueue(infoItem);
    rightEdge += itemRightPadding;
    // After 3 px right padding the next item starts where this one ended, at 165 in the example,
    // with no extra icon space.
    leftEdge = rightEdge;
  }

  private void DrawGroupItem(Graphics gr, string quantityText, double bid, double ask, Queue<GroupInfoItem> infoItems, Symbol symbol, int y,
      bool linearGradientBrushRequired, ref bool includesFrontPanelHoveredTool)
  {
    if (bid <= 0.0 && ask <= 0.0)
    {
      return;
    }

    // Dequeues the item measured for these same arguments; skipping kinds with no quantity keeps
    // the queue aligned.
    GroupInfoItem infoItem = infoItems.Dequeue();
    PlateDrawHelper.DrawPlate(gr, infoItem.Rectangle, 3, global::글.글온.Coal, groupItemBackBrush, Color.Empty, linearGradientBrushRequired ? groupItemHoverBorderPen : groupItemBorderPen, false, null, null, RectangleEdgeFilter.All, Point.Empty, 2, 0);
    int textX = infoItem.Rectangle.Left;
    // Only the first drawn item gets the icon and a 10 px text shift; the ref flag stops later
    // items from drawing it again.
    if (!includesFrontPanelHoveredTool)
    {
      string iconText = global::글.글온.HangerCrystalRainbow;
      gr.DrawString(iconText, global::TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.IconsFont12, Brushes.White, textX - 3, y + 3, leftCenterFormat);
      textX += 10;
      includesFrontPanelHoveredTool = true;
    }

    textX += itemTextPadding;
    gr.DrawString(quantityText, groupFont, groupTextBrush, textX, y, leftCenterFormat);
    textX += infoItem.LabelWidth;
    if (bid > 0.0)
    {
      textX += itemTextPadding;
      gr.DrawString(infoItem.BuyText, groupFont, buyBrush, textX, y, leftCenterFormat);
      textX += infoItem.BuyWidth;
    }

    if (ask > 0.0)
    {
      // The sell text sits 2 px closer than the other texts.
      textX += itemTextPadding - 2;
      gr.DrawString(infoItem.SellText, groupFont, sellBrush, textX, y, leftCenterFormat);
      textX += infoItem.SellWidth;
    }
  }

  /// <summary>
  /// Positions count by side of the position, bracket lines by their stop-loss flag and side, and
  /// working orders by local or not and by type. Any order type other than Constants.Limit counts
  /// as a stop order.
  /// </summary>
  private GroupSummary CalculateGroupSummary(List<ITradingToolVisualGroupingSupport> containerTradingTools)
  {
    GroupSummary summary = new GroupSummary();
    foreach (ITradingToolVisualGroupingSupport containerTradingTool in containerTradingTools)
    {
      if (containerTradingTool is PositionLineTool positionLineTool)
      {
        if (positionLineTool.Position.Side == Side.Buy)
        {
          summary.PositionsBuyQuantity += positionLineTool.Position.Quantity;
        }
        else
        {
          summary.PositionsSellQuantity += positionLineTool.Position.Quantity;
        }

        summary.PositionsCount++;
      }
      else if (containerTradingTool is BracketLineTool riskAndRewardLineTool)
      {
        if (riskAndRewardLineTool.isSl)
        {
          if (riskAndRewardLineTool.Side == Side.Buy)
          {
            summary.StopLossBuyQuantity += riskAndRewardLineTool.TotalQuantity;
          }
          else
          {
            summary.StopLossSellQuantity += riskAndRewardLineTool.TotalQuantity;
          }

          summary.StopLossCount++;
        }
        else
        {
          if (riskAndRewardLineTool.Side == Side.Buy)
          {
            summary.TakeProfitBuyQuantity += riskAndRewardLineTool.TotalQuantity;
          }
          else
          {
            summary.TakeProfitSellQuantity += riskAndRewardLineTool.TotalQuantity;
          }

          summary.TakeProfitCount++;
        }
      }
      else
      {
        // Only tools of type LimitStopTradingTool with a non-null Order are counted in the order rows. Other tool
        // types in a group add nothing.
        if (!(containerTradingTool is LimitStopTradingTool limitStopTradingTool) || limitStopTradingTool.Order == null)
        {
          continue;
        }

        // Local orders are counted apart from server orders, each split into limit and other
        // types.
        if (limitStopTradingTool.Order is LocalOrder)
        {
          if (limitStopTradingTool.Order.OrderTypeId == Constants.Limit)
          {
            if (((ITradingObject)limitStopTradingTool.Order).Side == Side.Buy)
            {
              summary.LocalLimitOrdersBuyQuantity += limitStopTradingTool.Order.TotalQuantity;
            }
            else
            {
              summary.LocalLimitOrdersSellQuantity += limitStopTradingTool.Order.TotalQuantity;
            }

            summary.LocalLimitOrdersCount++;
          }
          else
          {
            if (((ITradingObject)limitStopTradingTool.Order).Side == Side.Buy)
            {
              summary.LocalStopOrdersBuyQuantity += limitStopTradingTool.Order.TotalQuantity;
            }
            else
            {
              summary.LocalStopOrdersSellQuantity += limitStopTradingTool.Order.TotalQuantity;
            }

            summary.LocalStopOrdersCount++;
          }

          continue;
        }

        if (limitStopTradingTool.Order.OrderTypeId == Constants.Limit)
        {
          if (((ITradingObject)limitStopTradingTool.Order).Side == Side.Buy)
          {
            summary.LimitOrdersBuyQuantity += limitStopTradingTool.Order.TotalQuantity;
          }
          else
          {
            summary.LimitOrdersSellQuantity += limitStopTradingTool.Order.TotalQuantity;
          }

          summary.LimitOrdersCount++;
        }
        else
        {
          if (((ITradingObject)limitStopTradingTool.Order).Side == Side.Buy)
          {
            summary.StopOrdersBuyQuantity += limitStopTradingTool.Order.TotalQuantity;
          }
          else
          {
            summary.StopOrdersSellQuantity += limitStopTradingTool.Order.TotalQuantity;
          }

          summary.StopOrdersCount++;
        }
      }
    }

    return summary;
  }

  public override bool AllowTrackCursor
  {
    get
    {
      bool allowTrackCursor = base.AllowTrackCursor;
      // Cursor tracking is turned off while the last mouse position lies over a group panel.
      if (allowTrackCursor && toolGroups != null)
      {
        if (Chart.lastMouseMoveArgs is not null)
        {
          foreach (ToolGroup group in toolGroups)
          {
            if (group.Rectangle.Contains(Chart.lastMouseMoveArgs.Location))
            {
              return false;
            }
          }
        }
      }

      return allowTrackCursor;
    }
  }

  /// <summary>
  /// One step up in quantity for the order; the decrease item uses -1.
  /// </summary>
  private NativeMenuItem CreateIncreaseMenuItem(IOrder obj) {
    NativeMenuItem nativeMenuItem = new OrderQuantityStepChartCommand(obj, 1, Chart.SendingSource).ToNativeMenuItem(Chart.CommandProcessor);
    nativeMenuItem.Text = global::글.글온.SheBuiltAHome;
    return nativeMenuItem;
  }

  private NativeMenuItem CreateDecreaseMenuItem(IOrder obj) {
    NativeMenuItem nativeMenuItem = new OrderQuantityStepChartCommand(obj, -1, Chart.SendingSource).ToNativeMenuItem(Chart.CommandProcessor);
    nativeMenuItem.Text = global::글.글온.DandelionAndFern;
    return nativeMenuItem;
  }

  /// <summary>
  /// A plugin found by its stored ID is filled and brought to front; when none is found a new one
  /// is opened by name and filled in its callback.
  /// </summary>
  private void OnConfirmPluginFound(IPlugin plugin) {
    if (plugin != null) {
      PopulateConfirmPlugin(plugin);
      plugin.Window.BringToFront();
    } else {
      Application.Instance.SendCommand(new ApplicationCommandOpenPlugin() {
        Name = "ConfirmOrderPlacement",
        CommandCallback = delegate(IPlugin e) {
          PopulateConfirmPlugin(e);
        }
      });
    }
  }

  private void OnOrderPlaced() {
    // Mouse trading stays on after a placement only when exactly Ctrl is held or continuous
    // placement is on; Ctrl combined with another modifier does not match and turns it off.
    if (Chart.ModifierKeys.ModifierKeys != NativeModifierKeys.Ctrl && !ContinuousMultiplePlacementMode) {
      Chart.CommandProcessor.ExecuteCommand(new MouseTradingChartCommand(Chart, new bool?(false)));
    } else {
      Chart.ActionWasContinuedByPressedCTRL = true;
    }
  }

  /// <summary>
  /// The selector helpers match a select item by its integer value against the current setting.
  /// </summary>
  private bool IsSelectedPlacementMode(SelectItem item) => (int) item.Value == (ContinuousMultiplePlacementMode ? 1 : 0);

  private bool IsSelectedAlignment(SelectItem selectItem) => (int) selectItem.Value == (int) TradingToolsAlignment;

  private bool IsSelectedGroupingMode(SelectItem selectItem) => (int) selectItem.Value == (int) TradingToolsGroupingMode;

  private void ToggleTradeBillets()
  {
    ShowTradeBillets = !ShowTradeBillets;
  }

  /// <summary>
  /// Screen position, key and time of one trade, used to draw the trade lines in Draw.
  /// </summary>
  private class TradeLinePoint {
    public int X;
    public int Y;
    public string PositionId;
    public Side Side;
    public DateTime DateTime;
    public bool IsSelected;
    public TradeTool Tool;
  }

  /// <summary>
  /// Orders trade points from earliest to latest.
  /// </summary>
  private class TradeLinePointTimeComparer : IComparer<TradeLinePoint>
  {
    public static TradeLinePointTimeComparer Instance = new TradeLinePointTimeComparer();

    public int Compare(TradeLinePoint x, TradeLinePoint y)
    {
      return DateTime.Compare(x.DateTime, y.DateTime);
    }
  }

  /// <summary>
  /// Sort order for tools: higher price first; at equal price positions come before other tools;
  /// then earlier time first. Two orders at 100 and 101 sort as 101, 100.
  /// </summary>
  private class ToolViewComparer : IComparer<ToolView>
  {
    public int Compare(ToolView x, ToolView y) {
      if (x.dataCacheTool != null && y.dataCacheTool != null)
      {
        double priceDifference = x.dataCacheTool.Points[0][1] - y.dataCacheTool.Points[0][1];
        switch (priceDifference)
        {
          case > 0.0:
            return -1;
          case < 0.0:
            return 1;
        }
      }

      // Position tools rank 0 and all others rank 1, so a position leads at equal price.
      int xOrder = x is PositionLineTool ? 0 : 1;
      int yOrder = y is PositionLineTool ? 0 : 1;
      int orderDifference = xOrder - yOrder;
      switch (orderDifference)
      {
        case > 0:
          return 1;
        case < 0:
          return -1;
      }

      // The first coordinate of the first point is compared as time, earlier first.
      double timeDifference = x.dataCacheTool.Points[0][0] - y.dataCacheTool.Points[0][0];
      switch (timeDifference)
      {
        case > 0.0:
          return 1;
        case < 0.0:
          return -1;
        default:
          return 0;
      }
    }
  }

  /// <summary>
  /// Tools whose labels were stacked by the grouping pass, whether the hovered tool is among them,
  /// and whether the group is drawn collapsed as a panel.
  /// </summary>
  private class ToolGroup
  {
    public bool HasHoverTool;
    private bool collapsed;
    private Rectangle rectangle;

    public bool Collapsed
    {
      get => collapsed;
      set => collapsed = value;
    }

    public Rectangle Rectangle
    {
      get => rectangle;
      set => rectangle = value;
    }

    public List<ITradingToolVisualGroupingSupport> Tools = new();

    public void Add(ITradingToolVisualGroupingSupport tradingTool, bool isHoverTool)
    {
      Tools.Add(tradingTool);
      if (isHoverTool)
      {
        HasHoverTool = true;
      }

      // Each tool added to a group also updates its own group state.
      tradingTool.InitiateGroupState();
    }
  }

  /// <summary>
  /// Per group totals for the summary panel: a count and buy and sell quantities for each kind of
  /// tool.
  /// </summary>
  private class GroupSummary
  {
    public int PositionsCount;
    public int LimitOrdersCount;
    public int StopOrdersCount;
    public int LocalLimitOrdersCount;
    public int LocalStopOrdersCount;
    public int StopLossCount;
    public int TakeProfitCount;
    public double PositionsBuyQuantity;
    public double LimitOrdersBuyQuantity;
    public double StopOrdersBuyQuantity;
    public double LocalLimitOrdersBuyQuantity;
    public double LocalStopOrdersBuyQuantity;
    public double StopLossBuyQuantity;
    public double TakeProfitBuyQuantity;
    public double PositionsSellQuantity;
    public double LimitOrdersSellQuantity;
    public double StopOrdersSellQuantity;
    public double LocalLimitOrdersSellQuantity;
    public double LocalStopOrdersSellQuantity;
    public double StopLossSellQuantity;
    public double TakeProfitSellQuantity;
  }

  /// <summary>
  /// Measured layout of one panel item, filled by MeasureGroupItem and read by DrawGroupItem.
  /// </summary>
  private class GroupInfoItem
  {
    public Rectangle Rectangle;
    public string BuyText;
    public string SellText;
    public int BuyWidth;
    public int SellWidth;
    public int LabelWidth;
  }
}
