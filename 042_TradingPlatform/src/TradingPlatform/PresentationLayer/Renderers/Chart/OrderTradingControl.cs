using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Tools.View.TradingTools.Controls;
using TradingPlatform.PresentationLayer.Plugins.Resources;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Plugins.LinesPro;

namespace TradingPlatform.PresentationLayer.Renderers.Chart;

internal class OrderTradingControl : TradingObjectControl
{
    private readonly TradingTextRectangle descriptionRectangle;
    private readonly TradingTextRectangle quantityRectangle;
    private readonly IOrder order;
    private readonly ChartTradingToolsRenderer renderer;
    private Rectangle clientRectangle;
    private OCOOrderLineStyle orderStyle;

    protected override string Glyph => "";

    public override bool AlreadyHasTp => order.TakeProfit is not null;

    public override bool AlreadyHasSl => order.StopLoss is not null;

    /// <summary>
    /// Collapsing hides the text parts of the plate. It also collapses the order's SL/TP bracket tools
    /// (registered under the order id and the bracket's suffix), so they follow the plate's state. Setting the same value
    /// again does nothing.
    /// </summary>
    public override bool IsCollapsed
    {
        get
        {
            return base.IsCollapsed;
        }
        set
        {
            if (base.IsCollapsed == value)
                return;
            base.IsCollapsed = value;
            quantityRectangle.IsVisible = !value;
            descriptionRectangle.IsVisible = !value;
            if (order.StopLoss is not null)
            {
                TradingToolViewBase slTool = renderer.FindTool(order.Id + Constants.Stop, typeof(BracketLineTool));
                if (slTool is not null)
                    slTool.Collapsed = IsCollapsed;
            }
            if (order.TakeProfit is null)
                return;
            TradingToolViewBase tpTool = renderer.FindTool(order.Id + Constants.Take, typeof(BracketLineTool));
            if (tpTool is null)
                return;
            tpTool.Collapsed = IsCollapsed;
        }
    }

    /// <summary>
    /// A stop-limit order is shown at its trigger price. Other orders are shown at their own price.
    /// </summary>
    private double OrderPrice => order.OrderType.Behavior != OrderTypeBehavior.StopLimit ? order.Price : order.TriggerPrice;

    /// <summary>
    /// Shown only when orders are visible, the style does not hide it (or the plate is hovered, for
    /// on-hover visibility), and trading operations allow an SL for this order.
    /// </summary>
    public override bool AllowSL
    {
        get
        {
            if (!renderer.ShowOrders)
                return false;
            switch (tradingToolStyle.SlTPVisibility)
            {
                case TradingToolBaseStyleElementVisibility.Hidden:
                    return false;
                case TradingToolBaseStyleElementVisibility.VisibleOnHover:
                    if (!IsHovered)
                        return false;
                    break;
            }
            return TradingOperations.IsOrderSlAllowed(new TradingOperationParameters() { Order = order }).Status == TradingOperationStatus.Success;
        }
    }

    public override bool AllowTP
    {
        get
        {
            if (!renderer.ShowOrders)
                return false;
            switch (tradingToolStyle.SlTPVisibility)
            {
                case TradingToolBaseStyleElementVisibility.Hidden:
                    return false;
                case TradingToolBaseStyleElementVisibility.VisibleOnHover:
                    if (!IsHovered)
                        return false;
                    break;
            }
            return TradingOperations.IsOrderTpAllowed(new TradingOperationParameters() { Order = order }).Status == TradingOperationStatus.Success;
        }
    }

    /// <summary>
    /// A style of another type skips the visibility check and falls back to the base value.
    /// </summary>
    public override bool AllowOCO
    {
        get
        {
            OCOOrderLineStyle tradingToolStyle = this.tradingToolStyle as OCOOrderLineStyle;
            if (tradingToolStyle is not null)
            {
                switch (tradingToolStyle.OCOVisibility)
                {
                    case TradingToolBaseStyleElementVisibility.Hidden:
                        return false;
                    case TradingToolBaseStyleElementVisibility.VisibleOnHover:
                        if (!IsHovered)
                            return false;
                        break;
                }
            }
            return base.AllowOCO;
        }
        set => base.AllowOCO = value;
    }

    public override bool HighlightRequired
    {
        get => base.HighlightRequired;
        set
        {
            base.HighlightRequired = value;
            if (value && closeGlyphController.IsHovered)
            {
                // When highlighting while the close glyph is hovered, only the close glyph stays
                // highlighted and the other parts are cleared. This singles out the close action.
                quantityRectangle.HightlightRequired = descriptionRectangle.HightlightRequired = glyphController.HightlightRequired = false;
                closeGlyphController.HightlightRequired = true;
            }
            else
            {
                glyphController.HightlightRequired = value;
                descriptionRectangle.HightlightRequired = value;
                quantityRectangle.HightlightRequired = value;
                closeGlyphController.HightlightRequired = value;
            }
        }
    }

    /// <summary>
    /// Buy or sell is fixed at construction and decides the colouring of both text rectangles.
    /// </summary>
    public OrderTradingControl(
      IOrder order,
      ChartTradingToolsRenderer renderer,
      TradingToolBaseStyle style,
      BracketsTradingToolStyle bracketsStyle)
      : base(style, bracketsStyle)
    {
        bool isBuy = order.Side == Side.Buy;
        descriptionRectangle = new TradingTextRectangle(isBuy);
        quantityRectangle = new TradingTextRectangle(isBuy);
        this.order = order;
        this.renderer = renderer;
        IsBuy = isBuy;
        orderStyle = style as OCOOrderLineStyle;
    }

    public override void Initialize()
    {
        base.Initialize();
        descriptionRectangle.Font = Fonts.UbuntuRegular11;
        descriptionRectangle.TextYCorrection = -2;
        quantityRectangle.Font = Fonts.UbuntuBold10;
        quantityRectangle.Text = order.Symbol.FormatQuantity(order.TotalQuantity, true, false);
        quantityRectangle.TextAlignment = StringAlignment.Far;
        quantityRectangle.TextYCorrection = -2;
        SubscribeEvents();
    }

    public override void Draw(Graphics gr, ChartWindow window)
    {
        clientRectangle = window.ClientRectangle;
        ColorResource plateStyle = IsBuy ? tradingToolStyle.BuyPlateStyle : tradingToolStyle.SellPlateStyle;
        ColorResource plateHoverStyle = IsBuy ? tradingToolStyle.BuyPlateHoverStyle : tradingToolStyle.SellPlateHoverStyle;
        Brush textBrush = IsBuy ? tradingToolStyle.BuyPlateTextStyle.Brush : tradingToolStyle.SellPlateTextStyle.Brush;
        Brush textHoverBrush = IsBuy ? tradingToolStyle.BuyPlateTextHoverStyle.Brush : tradingToolStyle.SellPlateTextHoverStyle.Brush;
        int x = Location.X;
        // With right alignment, the plate is shifted right by the widths of every element placed
        // to its left, so those elements end where the plate starts. This applies only when the
        // plate is expanded. The same conditions must be kept in the SL, TP and OCO placement
        // below, or the elements overlap.
        if (renderer is not null && renderer.TradingToolsAlignment == TradingToolsAlignment.Right && !IsCollapsed)
        {
            if (!AlreadyHasSl && AllowSL)
                x += slPreviewController.CollpasedWidth + 4;
            if (!AlreadyHasTp && AllowTP)
                x += tpPreviewController.CollpasedWidth + 4;
            if (AllowOCO)
                x += ocoGlyphController.Width + 4 + 1;
            if (tradingToolStyle.ShowPriceLabel)
                x += priceController.Rectangle.Width + 4 + 1;
        }
        glyphController.Location = new(x, Location.Y);
        // The backdrop shadow is drawn whenever the plate is expanded. A collapsed plate gets one
        // only while hovered with the price label enabled.
        if (IsHovered && tradingToolStyle.ShowPriceLabel || !IsCollapsed)
            shadowController.Draw(gr, tradingToolStyle.PlateBackgroundStyle.Brush, Rectangle);
        glyphController.Draw(gr, plateStyle.Brush, plateHoverStyle.Brush, plateStyle.Pen, plateHoverStyle.Pen, textBrush, textHoverBrush);
        descriptionRectangle.Location = new Point(glyphController.Rectangle.Right, Location.Y);
        descriptionRectangle.Draw(gr, plateStyle.Brush, plateHoverStyle.Brush, plateStyle.Pen, plateHoverStyle.Pen, textBrush, textHoverBrush);
        quantityRectangle.Location = new Point(descriptionRectangle.Rectangle.Right, Location.Y);
        quantityRectangle.Draw(gr, plateStyle.Brush, plateHoverStyle.Brush, plateStyle.Pen, plateHoverStyle.Pen, textBrush, textHoverBrush);
        closeGlyphController.Location = new(quantityRectangle.Rectangle.Right, Location.Y);
        closeGlyphController.Draw(gr, plateStyle.Brush, plateHoverStyle.Brush, plateStyle.Pen, plateHoverStyle.Pen, textBrush, textHoverBrush);
        if (tradingToolStyle.ShowPriceLabel)
        {
            if (renderer is not null && renderer.TradingToolsAlignment == TradingToolsAlignment.Right)
            {
                int priceX = glyphController.Location.X - priceController.Rectangle.Width - 4;
                priceController.Location = new(priceX, Location.Y);
            }
            else
                priceController.Location = IsCollapsed ? new(glyphController.Rectangle.Right + 4 + 1, Location.Y) : new(closeGlyphController.Rectangle.Right + 4 + 1, Location.Y);
            priceController.Draw(gr, tradingToolStyle.PriceLabelBackgroundStyle.Brush, tradingToolStyle.PriceLabelBackgroundStyle.Pen, tradingToolStyle.PriceLabelTextStyle.Brush);
        }
        // When the stop-loss preview is hovered and holds the mouse, it is drawn last so that it
        // sits on top of the take-profit preview. Otherwise the take-profit preview is drawn over
        // the stop-loss one.
        if (IsSlHovered && IsSlCaptureMouse)
        {
            this.DrawTakeProfitPreview(gr, window);
            this.DrawStopLossPreview(gr, window);
        }
        else
        {
            this.DrawStopLossPreview(gr, window);
            this.DrawTakeProfitPreview(gr, window);
        }
        if (!IsCollapsed && AllowOCO)
        {
            // Left alignment puts the OCO button after the price label (or the close glyph when
            // there is no label), then after any collapsed SL and TP previews, each taking its
            // width plus 4. Finally there is a 4 px gap and a 1 px extra. Example: label right
            // edge 200, SL width 30, TP width 30, no existing brackets gives 200+34+4+34+1 = 273.
            int ocoButtonX = (tradingToolStyle.ShowPriceLabel ? priceController.Rectangle.Right : closeGlyphController.Rectangle.Right) + (!AlreadyHasSl && AllowSL ? slPreviewController.CollpasedWidth + 4 : 0) + 4 + (!AlreadyHasTp && AllowTP ? tpPreviewController.CollpasedWidth + 4 : 0) + 1;
            // Right alignment mirrors the left layout and places the button to the left of the
            // glyph. It steps back over the OCO width, the price label and the collapsed SL/TP
            // widths, matching the offsets added to x in Draw.
            if (renderer is not null && renderer.TradingToolsAlignment == TradingToolsAlignment.Right)
                ocoButtonX = glyphController.Location.X - ocoGlyphController.Width - 4 - (tradingToolStyle.ShowPriceLabel ? priceController.Rectangle.Width + 4 : 0) - (!AlreadyHasSl && AllowSL ? slPreviewController.CollpasedWidth + 4 : 0) - (!AlreadyHasTp && AllowTP ? tpPreviewController.CollpasedWidth + 4 : 0) - 1;
            ocoGlyphController.Location = new(ocoButtonX, Location.Y);
            ocoGlyphController.Draw(gr);
        }
        base.Draw(gr, window);
    }

    private void DrawStopLossPreview(Graphics graphics, ChartWindow window)
    {
        if (!AllowSL)
            return;
        int right = (int)graphics.ClipBounds.Right;
        if (slPreviewController.IsCollapsed)
        {
            int x = (tradingToolStyle.ShowPriceLabel ? priceController.Rectangle.Right : closeGlyphController.Rectangle.Right) + 4 + 1;
            if (renderer is not null && renderer.TradingToolsAlignment == TradingToolsAlignment.Right)
                x = glyphController.Location.X - (tradingToolStyle.ShowPriceLabel ? priceController.Rectangle.Width + 4 : 0) - slPreviewController.CollpasedWidth - 4;
            slPreviewController.Location = new(x, Location.Y);
        }
        else
        {
            // The dragged SL price and the order price are snapped to tick size first, so the PnL,
            // tick and point figures and the shown price all refer to tradable levels.
            CurrentSLPrice = order.Symbol.RoundPriceToTickSize(CurrentSLPrice);
            double orderPrice = order.Symbol.RoundPriceToTickSize(OrderPrice);
            if (!ErrorMode)
            {
                switch (bracketsTradingToolStyle.StopLoss.PnLType)
                {
                    case ChartTradingToolsRendererPnlType.TicksAndCurrency:
                    case ChartTradingToolsRendererPnlType.Currency:
                        PnLRequestParameters pnLParams = new()
                        {
                            Symbol = order.Symbol,
                            Account = order.Account,
                            OpenPrice = order.OrderType?.Behavior == OrderTypeBehavior.StopLimit ? order.TriggerPrice : OrderPrice,
                            Side = order.Side,
                            Quantity = order.TotalQuantity,
                            ClosePrice = CurrentSLPrice
                        };
                        PnL pnl = Core.Instance.CalculatePnL(pnLParams);
                        // If the core PnL calculation returns nothing, a locally computed estimate
                        // from the same side, prices and quantity is shown instead.
                        string pnlText = pnl is null || pnl.NetPnL is null ? ClosePnL.FormatClosePnL(pnLParams.Symbol, pnLParams.Side, pnLParams.OpenPrice, pnLParams.ClosePrice, pnLParams.Quantity) : pnl.NetPnL.Format();
                        // In TicksAndCurrency mode the currency goes to the Pnl field, because
                        // Description gets the tick count from the second switch. In Currency-only
                        // mode the currency becomes the description.
                        if (bracketsTradingToolStyle.StopLoss.PnLType == ChartTradingToolsRendererPnlType.TicksAndCurrency)
                        {
                            slPreviewController.Pnl = pnlText;
                        }
                        else
                        {
                            slPreviewController.Description = pnlText;
                            slPreviewController.Pnl = null;
                        }
                        break;
                    default:
                        slPreviewController.Pnl = null;
                        break;
                }
                switch (bracketsTradingToolStyle.StopLoss.PnLType)
                {
                    case ChartTradingToolsRendererPnlType.Points:
                        string formattedPoints = order.Symbol.GetFormattedPoints(order.Side, CurrentSLPrice, orderPrice);
                        slPreviewController.Description = formattedPoints + UnitsResource.Points;
                        break;
                    case ChartTradingToolsRendererPnlType.TicksAndCurrency:
                    case ChartTradingToolsRendererPnlType.Ticks:
                        // The distance from the order price to the SL is converted to ticks and
                        // truncated toward zero by the int cast. For example, 2.7 ticks shows as
                        // 2.
                        decimal points = TicksCalculator.GetTicks(order.Symbol, orderPrice, (decimal)(CurrentSLPrice - orderPrice), false, double.NaN);
                        slPreviewController.Description = ((int)points).ToString() + UnitsResource.Ticks;
                        break;
                    case ChartTradingToolsRendererPnlType.None:
                        slPreviewController.Description = string.Empty;
                        slPreviewController.Pnl = null;
                        break;
                }
            }
            else
            {
                slPreviewController.Description = invalidPriceText;
                slPreviewController.Pnl = null;
            }
            slPreviewController.Price = order.Symbol.FormatPrice(CurrentSLPrice);
            if (renderer.TradingToolsAlignment == TradingToolsAlignment.Right)
            {
                // The expanded SL preview goes left of the glyph by its collapsed width plus 5. It
                // is pulled further left if needed, so its right edge stays 18 px inside the
                // graphics clip bounds.
                int previewX = Math.Min(glyphController.Rectangle.Left - slPreviewController.CollpasedWidth - 5, right - 13 - slPreviewController.Rectangle.Width - 5);
                slPreviewController.Location = new(previewX, slPreviewController.Location.Y);
            }
            // Left alignment draws a 4x4 marker near the plate's top-left, 5 px right of the
            // preview's X and 6 px below the plate's Y. A line is drawn from it to the expanded
            // preview.
            Rectangle rect = new(slPreviewController.Rectangle.X - 3 + 8, Location.Y - 2 + 8, 4, 4);
            if (renderer.TradingToolsAlignment == TradingToolsAlignment.Left)
            {
                graphics.DrawRectangle(bracketsTradingToolStyle.StopLoss.PriceLinePen, rect);
                graphics.DrawLine(bracketsTradingToolStyle.StopLoss.PriceLinePen, new Point(rect.Left + 2, rect.Bottom), new Point(rect.Left + 2, slPreviewController.Rectangle.Location.Y));
            }
        }
        if (AlreadyHasSl)
            return;
        slPreviewController.Draw(graphics, window);
    }

    private void DrawTakeProfitPreview(Graphics graphics, ChartWindow window)
    {
        if (!AllowTP)
            return;
        int right = (int)graphics.ClipBounds.Right;
        if (tpPreviewController.IsCollapsed)
        {
            // A collapsed TP preview sits after the collapsed SL preview, unless a stop-loss
            // already exists and so no SL preview takes up space.
            int x = (tradingToolStyle.ShowPriceLabel ? priceController.Rectangle.Right : closeGlyphController.Rectangle.Right) + (!AlreadyHasSl ? slPreviewController.CollpasedWidth + 4 : 0) + 4 + 1;
            if (renderer is not null && renderer.TradingToolsAlignment == TradingToolsAlignment.Right)
                x = glyphController.Location.X - (tradingToolStyle.ShowPriceLabel ? priceController.Rectangle.Width + 4 : 0) - tpPreviewController.CollpasedWidth - 4 - (!AlreadyHasSl ? slPreviewController.CollpasedWidth + 4 : 0);
            tpPreviewController.Location = new(x, Location.Y);
        }
        else
        {
            // The same tick snapping as for the stop loss, so the take-profit figures refer to
            // tradable prices.
            CurrentTPPrice = order.Symbol.RoundPriceToTickSize(CurrentTPPrice);
            double orderPrice = order.Symbol.RoundPriceToTickSize(OrderPrice);
            if (!ErrorMode)
            {
                switch (bracketsTradingToolStyle.TakeProfit.PnLType)
                {
                    case ChartTradingToolsRendererPnlType.TicksAndCurrency:
                    case ChartTradingToolsRendererPnlType.Currency:
                        PnLRequestParameters pnLParams = new()
                        {
                            Symbol = order.Symbol,
                            Account = order.Account,
                            OpenPrice = order.OrderType?.Behavior == OrderTypeBehavior.StopLimit ? order.TriggerPrice : OrderPrice,
                            Side = order.Side,
                            Quantity = order.TotalQuantity,
                            ClosePrice = CurrentTPPrice
                        };
                        PnL pnl = Core.Instance.CalculatePnL(pnLParams);
                        string pnlText = pnl is null || pnl.NetPnL is null ? ClosePnL.FormatClosePnL(pnLParams.Symbol, pnLParams.Side, pnLParams.OpenPrice, pnLParams.ClosePrice, pnLParams.Quantity) : pnl.NetPnL.Format();
                        if (bracketsTradingToolStyle.TakeProfit.PnLType == ChartTradingToolsRendererPnlType.TicksAndCurrency)
                        {
                            tpPreviewController.Pnl = pnlText;
                        }
                        else
                        {
                            tpPreviewController.Description = pnlText;
                            tpPreviewController.Pnl = null;
                        }
                        break;
                    default:
                        tpPreviewController.Pnl = null;
                        break;
                }
                switch (bracketsTradingToolStyle.TakeProfit.PnLType)
                {
                    case ChartTradingToolsRendererPnlType.Points:
                        string formattedPoints = order.Symbol.GetFormattedPoints(order.Side, CurrentTPPrice, orderPrice);
                        tpPreviewController.Description = formattedPoints + UnitsResource.Points;
                        break;
                    case ChartTradingToolsRendererPnlType.TicksAndCurrency:
                    case ChartTradingToolsRendererPnlType.Ticks:
                        decimal points = TicksCalculator.GetTicks(order.Symbol, orderPrice, (decimal)(CurrentTPPrice - orderPrice), false, double.NaN);
                        tpPreviewController.Description = ((int)points).ToString() + UnitsResource.Ticks;
                        break;
                    case ChartTradingToolsRendererPnlType.None:
                        tpPreviewController.Description = string.Empty;
                        tpPreviewController.Pnl = null;
                        break;
                }
            }
            else
            {
                tpPreviewController.Description = invalidPriceText;
                tpPreviewController.Pnl = null;
            }
            tpPreviewController.Price = order.Symbol.FormatPrice(CurrentTPPrice);
            if (renderer.TradingToolsAlignment == TradingToolsAlignment.Right)
            {
                // The expanded TP preview is kept left of the plate and past the SL slot. It is
                // also clamped so its right edge stays 18 px inside the clip area. Math.Min picks
                // whichever limit is further left.
                int previewX = Math.Min(glyphController.Location.X - slPreviewController.CollpasedWidth - 5 - (!AlreadyHasSl ? tpPreviewController.CollpasedWidth + 5 : 0), right - 13 - tpPreviewController.Rectangle.Width - 5);
                tpPreviewController.Location = new(previewX, tpPreviewController.Location.Y);
            }
            Rectangle rect = new(tpPreviewController.Rectangle.X - 3 + 8, Location.Y - 2 + 8, 4, 4);
            if (renderer.TradingToolsAlignment == TradingToolsAlignment.Left)
            {
                graphics.DrawRectangle(bracketsTradingToolStyle.TakeProfit.PriceLinePen, rect);
                // Unlike the stop-loss connector, this line starts at the marker's top edge rather
                // than its bottom.
                graphics.DrawLine(bracketsTradingToolStyle.TakeProfit.PriceLinePen, new Point(rect.Left + 2, rect.Top), new Point(rect.Left + 2, tpPreviewController.Rectangle.Location.Y));
            }
        }
        if (AlreadyHasTp)
            return;
        tpPreviewController.Draw(graphics, window);
    }

    public override bool CheckMouseDown(ChartMouseNativeEventArgs e)
    {
        // SL/TP previews capture the mouse only while no bracket of that kind exists yet. OCO
        // capture needs the OCO button to be allowed.
        IsSlCaptureMouse = slPreviewController.CheckIsMouseIn(((NativeMouseEventArgs)e).Location) && !AlreadyHasSl;
        IsTpCaptureMouse = tpPreviewController.CheckIsMouseIn(((NativeMouseEventArgs)e).Location) && !AlreadyHasTp;
        IsOCOCaptureMouse = ocoGlyphController.CheckIsMouseIn(((NativeMouseEventArgs)e).Location) && AllowOCO;
        int closeGlyphDown = closeGlyphController.CheckMouseDown(e) ? 1 : 0;
        // The plate captures the mouse on any of its parts, the shadow area or a hit on the price
        // line.
        IsMouseCaptured = (glyphController.CheckMouseDown(e) || closeGlyphDown != 0 || descriptionRectangle.CheckMouseDown(e) || quantityRectangle.CheckMouseDown(e) || tradingToolStyle.ShowPriceLabel && priceController.CheckIsMouseIn(((NativeMouseEventArgs)e).Location)) || ShadowController.GetShadowRect(Rectangle).Contains(((NativeMouseEventArgs)e).Location) || this.IsPriceLineHit(((NativeMouseEventArgs)e).Location);
        if (AllowOCO)
            ocoGlyphController.CheckMouseDown(e);
        ((NativeMouseEventArgs)e).Handled = IsOCOCaptureMouse || closeGlyphDown != 0;
        return IsMouseCaptured;
    }

    public override bool CheckIsMouseIn(Point point)
    {
        // Hover flags are cleared before each hit test, so only the parts under the current point
        // end up hovered.
        this.ResetHoverState();
        bool isHit = ShadowController.GetShadowRect(Rectangle).Contains(point) || this.IsPriceLineHit(point);
        bool isOverGlyph = glyphController.CheckIsMouseIn(point);
        bool isOverCloseGlyph = closeGlyphController.CheckIsMouseIn(point);
        // A point far off-screen is passed when that bracket already exists, so its preview never
        // reports a hover.
        slPreviewController.CheckIsMouseIn(AlreadyHasSl ? new Point(-10000, -10000) : point);
        tpPreviewController.CheckIsMouseIn(AlreadyHasTp ? new Point(-10000, -10000) : point);
        bool isOverDescription = descriptionRectangle.CheckIsMouseIn(point);
        bool isOverQuantity = quantityRectangle.CheckIsMouseIn(point);
        bool isOverPriceLabel = tradingToolStyle.ShowPriceLabel && priceController.CheckIsMouseIn(point);
        bool isOverOcoGlyph = ocoGlyphController.CheckIsMouseIn(point);
        if (isOverDescription || isOverQuantity || isOverPriceLabel)
        {
            IsBodyHovered = true;
            descriptionRectangle.IsHovered = true;
            quantityRectangle.IsHovered = true;
            glyphController.IsHovered = true;
        }
        if (isOverGlyph)
        {
            glyphController.Text = IsCollapsed ? "" : "";
            glyphController.Font = Fonts.IconsFont10;
            glyphController.IsHovered = true;
        }
        // Hovering the close glyph clears body hover, so only the close button appears active.
        if (isOverCloseGlyph)
        {
            closeGlyphController.IsHovered = true;
            descriptionRectangle.IsHovered = false;
            quantityRectangle.IsHovered = false;
            glyphController.IsHovered = false;
        }
        if (isOverOcoGlyph)
            ocoGlyphController.IsHovered = true;
        ProcessSlTpMoving(point.Y);
        // Only a hit on the shadow area or the price line counts as the control being under the
        // mouse.
        return isHit;
    }

    private bool IsPriceLineHit(Point point)
    {
        Pen priceLinePen = GetPriceLinePen();
        // The price line is hit-testable only when expanded and when the style shows the line and
        // allows moving by it.
        return !IsCollapsed && orderStyle.ShowPriceLine && orderStyle.MovedByLine && DrawPriceLine && priceLinePen is not null && CheckIsLineSelectedHelper(point, Rectangle, clientRectangle, GetLineYCoord(), GetPriceLinePen(), tradingToolStyle.PriceLineType);
    }

    /// <summary>
    /// The list is read by position: 0 is quantity, 3 is description, 4 is the price label. It must
    /// hold at least five items.
    /// </summary>
    public override void SetDescription(List<string> description)
    {
        quantityRectangle.Text = description[0];
        descriptionRectangle.Text = description[3];
        priceController.Text = description[4];
    }

    public override void ProcessMouseUp()
    {
        base.ProcessMouseUp();
        IsMouseCaptured = false;
    }

    /// <summary>
    /// Resets the glyph text and size and clears every hover flag, including the OCO button's.
    /// </summary>
    private protected virtual void ResetHoverState()
    {
        IsBodyHovered = false;
        glyphController.Text = Glyph;
        descriptionRectangle.IsHovered = false;
        quantityRectangle.IsHovered = false;
        closeGlyphController.IsHovered = false;
        glyphController.IsHovered = false;
        glyphController.Font = Fonts.IconsFont12;
        ocoGlyphController.IsHovered = false;
    }

    public override void OnThemeChanged()
    {
        base.OnThemeChanged();
        // The rectangles are checked for null before use, since a theme change might come before
        // they are set.
        descriptionRectangle?.OnThemeChanged();
        quantityRectangle?.OnThemeChanged();
    }
}
