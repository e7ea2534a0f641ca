/*
 * Builds right-click menu rows for attaching a stop loss or take profit to an order or a position,
 * and draws a table cell that can show a trailing-stop icon. Each builder overload takes a
 * reference price, then resolves an order type that allows TP/SL for the item's connection. It
 * turns each entry of OffsetTicks into a row whose Tag is an SlTpHolder, and every such row shares
 * the entry handler. The price rows sit around optional rows for the existing SL and TP, with a
 * separator between the two groups.
 */
using System.Collections.Generic;
using System.Drawing;
using OrdersPanel.Common;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.SlTp
{
	/// <summary>
	/// Class, which encapsulates the logic for creating sl/tp context menu.
	/// </summary>
	internal class SlTpContextMenuBuilder
	{
		/// <summary>
		/// Order-based overload. An empty list is returned when there is no order or no usable
		/// price, so callers can show it without a null check.
		/// </summary>
		public static List<NativeMenuItem> CreateSlTpMenuItems(NativeMenuItemHandler 
			entryOrderRequestHandler, NativeMenuItemHandler 
			slRequestHandler, NativeMenuItemHandler tpRequestHandler, IOrder orderByPrice)
		{
			List<NativeMenuItem> nativeMenuItems = new List<NativeMenuItem>();

			if (orderByPrice == null)
				return nativeMenuItems;

			double orderByPriceEntryPrice = orderByPrice.Price;

			// A stop-limit order is measured from its trigger price rather than its limit price.
			if (orderByPrice.OrderType?.Behavior == OrderTypeBehavior.StopLimit)
				orderByPriceEntryPrice = orderByPrice.TriggerPrice;

			// A NaN price would make every computed level meaningless, so no rows at all are
			// built.
			if (double.IsNaN(orderByPriceEntryPrice))
				return nativeMenuItems;

			Symbol entrySymbol = orderByPrice.Symbol;

			// A stop loss sits against the position's direction. A buy gets -1, so offsets go
			// below entry, and a sell gets +1, so they go above it.
			int slDirection = orderByPrice.Side == Side.Buy ? -1 : 1;

			// Tries the first order type and falls back to the second when the first is missing or
			// does not allow TP/SL.
			var entryOrderType = Core.Instance.GetOrderType(a.al.쓢쓩(), orderByPrice.ConnectionId);

			if (entryOrderType == null || !entryOrderType.Usage.HasFlag(OrderTypeUsage.TPSL))
				entryOrderType = Core.Instance.GetOrderType(a.al.쓗(), orderByPrice.ConnectionId);

			//check for SL
			if (entryOrderType != null && entryOrderType.Usage.HasFlag(OrderTypeUsage.TPSL))
			{
				// The loop runs backwards, from 100 down to 5, so the SL rows end with the level
				// nearest to entry just above the separator.
				for (int i = OffsetTicks.Length - 1; i >= 0; --i)
				{
					var val = OffsetTicks[i];

					// The level is the entry price moved by the signed offset. For a buy and val
					// 20, this is CalculatePrice(entry, -20).
					double slPrice = entrySymbol.CalculatePrice(orderByPriceEntryPrice, slDirection * val);
					string entryPriceText = a.al.쓢쒅() + val + a.al.쓢쓭() + entrySymbol.FormatPrice(slPrice);
					SlTpHolder sltp = null;

					// The fallback type, or any type that measures in offsets, stores the raw tick
					// count. Any other type stores the computed absolute price.
					if (entryOrderType.Id == a.al.쓗() || entryOrderType.SLTPPriceMeasurement == PriceMeasurement.Offset)
					{
						sltp = SlTpHolder.CreateSL(val, PriceMeasurement.Offset);
					}
					else
					{
						sltp = SlTpHolder.CreateSL(slPrice, PriceMeasurement.Absolute);
					}

					// The handler reads the Tag to learn which level was picked, because all price
					// rows share this one handler.
					nativeMenuItems.Add(new NativeMenuItem()
					{
						Text = entryPriceText,
						Tag = sltp,
						Action = entryOrderRequestHandler
					});
				}
			}

			//sl row
			if (slRequestHandler != null)
			{
				// This row is disabled unless the order already carries a stop loss.
				nativeMenuItems.Add(new NativeMenuItem()
				{
					Text = loc._(a.al.쓢쒖(), null, a.al.쓢쓶()),
					Enabled = orderByPrice != null && orderByPrice.StopLoss != null,
					Action = slRequestHandler,
				});
			}

			// The separator is added even when both handler rows are skipped.
			nativeMenuItems.Add(new NativeMenuSeparator());

			//tp row
			if (tpRequestHandler != null)
			{
				nativeMenuItems.Add(new NativeMenuItem()
				{ 
					Text = loc._(a.al.쓢쓂(), null, a.al.쓢쓶()),
					Enabled = orderByPrice != null && orderByPrice.TakeProfit != null,
					Action = tpRequestHandler,
				});
			}

			//check for TP
			slDirection = orderByPrice.Side == Side.Buy ? 1 : -1;

			// The TP type is looked up on its own, with no fallback. Only Absolute measurement
			// stores a price; every other measurement stores the tick count.
			var entryTpOrderType = Core.Instance.GetOrderType(a.al.쓢쒽(), orderByPrice.ConnectionId);

			if (entryTpOrderType != null && entryTpOrderType.Usage.HasFlag(OrderTypeUsage.TPSL))
			{
				// This loop runs forwards, so TP rows start at the level nearest to entry, right
				// after the separator.
				for (int i = 0; i < OffsetTicks.Length; i++)
				{
					var val = OffsetTicks[i];

					double tpPrice = entrySymbol.CalculatePrice(orderByPriceEntryPrice, slDirection * val);
					string entryPriceText = a.al.쓢쓨() + val + a.al.쓢쓭() + entrySymbol.FormatPrice(tpPrice);
					SlTpHolder sltp = null;

					if (entryTpOrderType.SLTPPriceMeasurement == PriceMeasurement.Absolute)
					{
						sltp = SlTpHolder.CreateTP(tpPrice, PriceMeasurement.Absolute);
					}
					else
					{
						sltp = SlTpHolder.CreateTP(val, PriceMeasurement.Offset);
					}

					nativeMenuItems.Add(new NativeMenuItem()
					{
						Text = entryPriceText,
						Tag = sltp,
						Action = entryOrderRequestHandler
					});
				}
			}

			return nativeMenuItems;
		}

		/// <summary>
		/// Overloaded method for position based sl/tp context menu creation
		/// </summary>
		public static List<NativeMenuItem> CreateSlTpMenuItems(NativeMenuItemHandler 
			entryOrderRequestHandler, 
			NativeMenuItemHandler slRequestHandler, 
			NativeMenuItemHandler tpRequestHandler, 
			Position orderByPrice)
		{
			List<NativeMenuItem> nativeMenuItems = new List<NativeMenuItem>();

			if (orderByPrice == null)
				return nativeMenuItems;

			// Positions are measured from their current price, so the stop-limit trigger step is
			// not needed here.
			double orderByPriceEntryPrice = orderByPrice.CurrentPrice;

			if (double.IsNaN(orderByPriceEntryPrice))
				return nativeMenuItems;

			Symbol entrySymbol = orderByPrice.Symbol;

			// From here the logic matches the order overload. Only the source of the price and the
			// null-conditional checks on the enable flags differ.
			int slDirection = orderByPrice.Side == Side.Buy ? -1 : 1;

			var entryOrderType = Core.Instance.GetOrderType(a.al.쓢쓩(), orderByPrice.ConnectionId);

			if (entryOrderType == null || !entryOrderType.Usage.HasFlag(OrderTypeUsage.TPSL))
				entryOrderType = Core.Instance.GetOrderType(a.al.쓗(), orderByPrice.ConnectionId);

			//check for SL
			if (entryOrderType != null && entryOrderType.Usage.HasFlag(OrderTypeUsage.TPSL))
			{
				for (int i = OffsetTicks.Length - 1; i >= 0; --i)
				{
					var val = OffsetTicks[i];

					double slPrice = entrySymbol.CalculatePrice(orderByPriceEntryPrice, slDirection * val);
					string entryPriceText = a.al.쓢쒅() + val + a.al.쓢쓭() + entrySymbol.FormatPrice(slPrice);
					SlTpHolder sltp = null;

					if (entryOrderType.Id == a.al.쓗() || entryOrderType.SLTPPriceMeasurement == PriceMeasurement.Offset)
					{
						sltp = SlTpHolder.CreateSL(val, PriceMeasurement.Offset);
					}
					else
					{
						sltp = SlTpHolder.CreateSL(slPrice, PriceMeasurement.Absolute);
					}

					nativeMenuItems.Add(new NativeMenuItem()
					{
						Text = entryPriceText,
						Tag = sltp,
						Action = entryOrderRequestHandler
					});
				}
			}

			//sl row
			if (slRequestHandler != null)
			{
				nativeMenuItems.Add(new NativeMenuItem()
				{
					Text = loc._(a.al.쓢쒖(), null, a.al.쓢쓶()),
					Enabled = orderByPrice?.StopLoss != null,
					Action = slRequestHandler,
				});
			}

			nativeMenuItems.Add(new NativeMenuSeparator());

			//tp row
			if (tpRequestHandler != null)
			{
				nativeMenuItems.Add(new NativeMenuItem()
				{
					Text = loc._(a.al.쓢쓂(), null, a.al.쓢쓶()),
					Enabled = orderByPrice?.TakeProfit != null,
					Action = tpRequestHandler,
				});
			}

			//check for TP
			slDirection = orderByPrice.Side == Side.Buy ? 1 : -1;

			var entryTpOrderType = Core.Instance.GetOrderType(a.al.쓢쒽(), orderByPrice.ConnectionId);

			if (entryTpOrderType != null && entryTpOrderType.Usage.HasFlag(OrderTypeUsage.TPSL))
			{
				for (int i = 0; i < OffsetTicks.Length; i++)
				{
					var val = OffsetTicks[i];

					double tpPrice = entrySymbol.CalculatePrice(orderByPriceEntryPrice, slDirection * val);
					string entryPriceText = a.al.쓢쓨() + val + a.al.쓢쓭() + entrySymbol.FormatPrice(tpPrice);
					SlTpHolder sltp = null;

					if (entryTpOrderType.SLTPPriceMeasurement == PriceMeasurement.Absolute)
					{
						sltp = SlTpHolder.CreateTP(tpPrice, PriceMeasurement.Absolute);
					}
					else
					{
						sltp = SlTpHolder.CreateTP(val, PriceMeasurement.Offset);
					}
					nativeMenuItems.Add(new NativeMenuItem()
					{
						Text = entryPriceText,
						Tag = sltp,
						Action = entryOrderRequestHandler
					});
				}
			}

			return nativeMenuItems;
		}

		/// <summary>
		/// Offsets in ticks, sorted ascending. Both loops depend on this order to arrange the rows
		/// by distance from entry.
		/// </summary>
		private static readonly int[] OffsetTicks = new[]
		{
			5,
			10,
			15,
			20,
			25,
			50,
			75,
			100,
		};
	}
}

namespace OrdersPanel.Common
{
	/// <summary>
	/// A column renderer that draws the cell text itself. Subclasses decide, row by row, whether
	/// the trailing-stop glyph comes first.
	/// </summary>
	public abstract class TrailingStopColumnRenderer : TableColumnRenderer
	{
		private SolidBrush trailingStopBrush = new SolidBrush(Color.FromArgb(68, 68, 68));
		/// <summary>
		/// The selected-row colour is read from the active theme once, when the renderer is
		/// created.
		/// </summary>
		private SolidBrush selectedTrailingStopBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.AccentTextColor);

		public override void DrawCell(Graphics gr, TableDrawingCellEventArgs ev)
		{
			base.DrawCell(gr, ev);

			// Keeps a 1-pixel margin on every side inside the cell.
			var textRect = new Rectangle(
				ev.cell.DisplayRectangle.X + 1,
				ev.cell.DisplayRectangle.Y + 1,
				ev.cell.DisplayRectangle.Width - 2,
				ev.cell.DisplayRectangle.Height - 2);

			bool trailingStop = IsTrStopEnabled(ev.tableItem);

			if (trailingStop)
			{
				// Selected rows use the accent colour so the glyph stays visible on the selection
				// highlight.
				var trBrush = ev.IsRowSelected ? selectedTrailingStopBrush : trailingStopBrush;

				gr.DrawString(
					a.al.쓢쒎(),
					Resources.Fonts.IconsFont10,
					trBrush,
					textRect.Location.X,
					textRect.Location.Y + 2);

				// Shifts the text past the glyph. The width shrinks by 8 rather than 9, so the
				// right edge moves 1 pixel past the original margin.
				textRect.X += 9;
				textRect.Width -= 8;
			}

			gr.DrawString(ev.cell.FormattedValue,
				ev.Font,
				ev.cellBrush,
				textRect,
				ev.contentSF);

			// Marks the event handled after the text has been drawn.
			ev.Handled = true;
		}

		/// <summary>
		/// Subclasses report, for each row, whether it has a trailing stop.
		/// </summary>
		protected abstract bool IsTrStopEnabled(TableItem tableItem);
	}
}
