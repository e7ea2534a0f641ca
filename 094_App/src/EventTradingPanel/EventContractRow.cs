/*
 * Builds one table row that pairs a put symbol and a call symbol, showing for each side its ask
 * price, signed net quantity, and summed gross P&L, fee and net P&L over the host's current
 * account, plus a close cell. The constructor subscribes to global position events, each symbol's
 * quote and day-bar events, and the host's account change. Every handler ends in OnUpdate.
 * Position and account handlers first call RefreshCloseButtons, which enables each side's close
 * cell only when that side has a position. Dispose removes the same subscriptions and must be
 * called so the global Core events stop holding the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Resources;
using EventTradingPanel.Common;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace EventTradingPanel
{
	internal sealed class EventContractRow : TableItem
	{
		/// <summary>
		/// Column indices shared by GetCellValue and RefreshCloseButtons; each must equal the
		/// entry's position in Columns. Columns 1–6 are the call side and 7–12 the put side.
		/// </summary>
		internal const int CallAskColumn = 1;
		internal const int PutAskColumn = 7;
		internal const int CallCloseColumn = 6;
		internal const int PutCloseColumn = 12;
		/// <summary>
		/// Static list shared by every row; entry order is the column index switched on in
		/// GetCellValue, so inserting an entry shifts every case below it.
		/// </summary>
		private static readonly List<TableColumnDefinition> Columns = new()
		{
			new TableColumnDefinition(loc.key(TextResources.쓢()), TableComparingType.String, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쓢()),
				MenuIndex = 1*100,
				Width = 200
			},
			new TableColumnDefinition(loc.key(TextResources.쓀()), TableComparingType.String, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쓴()),
				MenuIndex = 2*100,
				Width = 120
			},
			new TableColumnDefinition(loc.key(TextResources.쒇()), TableComparingType.Double, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쑻()),
				MenuIndex = 3*100,
			},
			new TableColumnDefinition(loc.key(TextResources.쒁()), TableComparingType.Double, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쓺()),
				MenuIndex = 4*100,
			},
			new TableColumnDefinition(loc.key(TextResources.쓠()), TableComparingType.Double, 70, true)
			{
				// Index 4 (call fee) starts hidden; its value is still computed in GetCellValue.
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쓺()),
				MenuIndex = 5*100,
				Visible = false
			},
			new TableColumnDefinition(loc.key(TextResources.쒤()), TableComparingType.Double, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쓺()),
				MenuIndex = 6*100,
				Visible = false
			},
			new TableColumnDefinition(loc.key(TextResources.쓖()), TableComparingType.String, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쓯()),
				MenuIndex = 7*100,
			},
			new TableColumnDefinition(loc.key(TextResources.쒉()), TableComparingType.String, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쒊()),
				MenuIndex = 8*100,
				Width = 120
			},
			new TableColumnDefinition(loc.key(TextResources.쓏()), TableComparingType.Double, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쒹()),
				MenuIndex = 9*100,
			},
			new TableColumnDefinition(loc.key(TextResources.쒜()), TableComparingType.Double, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쒌()),
				MenuIndex = 10*100,
			},
			new TableColumnDefinition(loc.key(TextResources.쒿()), TableComparingType.Double, 70, true)
			{
				// Index 10 (put fee) starts hidden, like index 11 below it.
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쒌()),
				MenuIndex = 11*100,
				Visible = false
			},
			new TableColumnDefinition(loc.key(TextResources.쓮()), TableComparingType.Double, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쒌()),
				MenuIndex = 12*100,
				Visible = false
			},
			new TableColumnDefinition(loc.key(TextResources.쑾()), TableComparingType.String, 70, true)
			{
				AllowGrouping = false,
				HeaderToolTip = loc.key(TextResources.쓯()),
				MenuIndex = 13*100,
			},
		};
		/// <summary>
		/// Either symbol may be null; every subscription and per-side cell checks for null first.
		/// </summary>
		private readonly Symbol putSymbol;
		private readonly Symbol callSymbol;
		private readonly IEventTradingHost panel;
		public override List<TableColumnDefinition> ColumnsDefinition => Columns;
		/// <summary>
		/// Leaves both symbols and the host unset and subscribes to nothing.
		/// </summary>
		public EventContractRow() 
		{
		}
		public EventContractRow(Symbol put, Symbol call, IEventTradingHost owner) 
		{
			putSymbol = put;
			callSymbol = call;
			panel = owner;
			// DataObject holds the pair in (put, call) order, the reverse of the column layout.
			DataObject = new Tuple<Symbol, Symbol>(put, call);
			// Core.Instance is process-wide, so these handlers keep the row reachable until
			// Dispose detaches them.
			Core.Instance.PositionAdded += OnPositionAdded;
			Core.Instance.PositionRemoved += OnPositionRemoved;
			if (putSymbol != null)
			{
				putSymbol.NewQuote += OnPutQuote;
				putSymbol.NewDayBar += OnPutDayBar;
			}
			if (callSymbol != null)
			{
				callSymbol.NewQuote += OnCallQuote;
				callSymbol.NewDayBar += OnCallDayBar;
			}
			panel.AccountChanged += OnAccountChanged;
		}
		/// <summary>
		/// Detaches exactly what the constructor attached, with the same null checks, before base
		/// cleanup.
		/// </summary>
		public override void Dispose()
		{
			Core.Instance.PositionAdded -= OnPositionAdded;
			Core.Instance.PositionRemoved -= OnPositionRemoved;
			if (putSymbol != null)
			{
				putSymbol.NewQuote -= OnPutQuote;
				putSymbol.NewDayBar -= OnPutDayBar;
			}
			if (callSymbol != null)
			{
				callSymbol.NewQuote -= OnCallQuote;
				callSymbol.NewDayBar -= OnCallDayBar;
			}
			panel.AccountChanged -= OnAccountChanged;
			base.Dispose();
		}
		/// <summary>
		/// Signed net quantity for the current account: buys add and sells subtract, so buying 3
		/// and selling 1 gives 2.
		/// </summary>
		private double PutQty => Core.Instance.Positions.Where(position => position.Symbol == putSymbol).Where(position => position.Account == panel.CurrentAccount).Select(position => position.Quantity * (position.Side == Side.Buy ? 1 : -1)).Sum();
		private double CallQty => Core.Instance.Positions.Where(position => position.Symbol == callSymbol).Where(position => position.Account == panel.CurrentAccount).Select(position => position.Quantity * (position.Side == Side.Buy ? 1 : -1)).Sum();
		/// <summary>
		/// Returns the raw value, used for sorting as Double or String per column, and its display
		/// text; unknown indices return (null, null).
		/// </summary>
		public override ValueTuple<object, string> GetCellValue(int columnIndex, bool RequireFormattedValue = true)
		{
			string formatted = null;
			object value = null;
			switch (columnIndex)
			{
				case 0:
					{
						// The label prefers the call symbol's underlier and strike, falling back
						// to the put's.
						var symbol = callSymbol ?? putSymbol;
						formatted = $"{TextResources.쓎()}{symbol.Underlier}{TextResources.쓤()}{symbol.StrikePrice}{TextResources.쒮()}";
						value = formatted;
						break;
					}
				case CallAskColumn:
					if (callSymbol != null)
					{
						// A NaN ask shows a localized placeholder, but the raw value stays NaN.
						if (double.IsNaN(callSymbol.Ask))
						{
							formatted = loc._(TextResources.쒏(), null, TextResources.쒥());
						}
						else
						{
							// Uses the symbol's quoting currency, or the underlier's when the
							// symbol has none.
							formatted = $"{TextResources.쒀()}{callSymbol.FormatPrice(callSymbol.Ask)}{TextResources.쒍()}{(callSymbol.QuotingCurrency ?? callSymbol.Underlier.QuotingCurrency).Name}";
						}
						value = callSymbol.Ask;
					}
					break;
				case 2:
					if (callSymbol != null)
					{
						var qty = CallQty;
						// A zero net quantity shows blank text but keeps 0 as the sort value.
						if (qty == 0)
						{
							formatted = string.Empty;
						}
						else
						{
							formatted = callSymbol.FormatQuantity(qty);
						}
						value = qty;
					}
					break;
				case 3:
					if (callSymbol != null)
					{
						// Sums only non-null GrossPnL values. The first one's asset supplies the
						// currency format; with no such values the total is 0 and plain ToString
						// is used.
						var items = Core.Instance.Positions.Where(position => position.Symbol == callSymbol).Where(position => position.Account == panel.CurrentAccount).Where(position => position.GrossPnL != null).Select(position => position.GrossPnL);
						var total = items.Select(pnl => pnl.Value).Sum();
						// Blank text depends on net quantity, not the total. Buying 1 and selling
						// 1 nets to 0, so the cell is blank even if gross P&L is 4.
						if (CallQty == 0)
						{
							formatted = string.Empty;
						}
						else
						{
							formatted = items.FirstOrDefault()?.Asset.FormatPriceWithCurrency(total) ?? total.ToString();
						}
						value = total;
					}
					break;
				case 4:
					if (callSymbol != null)
					{
						// Same pattern as the gross column, summing non-null Fee values.
						var items = Core.Instance.Positions.Where(position => position.Symbol == callSymbol).Where(position => position.Account == panel.CurrentAccount).Where(position => position.Fee != null).Select(position => position.Fee);
						var total = items.Select(pnl => pnl.Value).Sum();
						if (CallQty == 0)
						{
							formatted = string.Empty;
						}
						else
						{
							formatted = items.FirstOrDefault()?.Asset.FormatPriceWithCurrency(total) ?? total.ToString();
						}
						value = total;
					}
					break;
				case 5:
					if (callSymbol != null)
					{
						// Same pattern again for NetPnL, with the format taken from the first
						// non-null NetPnL's asset.
						var items = Core.Instance.Positions.Where(position => position.Symbol == callSymbol).Where(position => position.Account == panel.CurrentAccount).Where(position => position.NetPnL != null).Select(position => position.NetPnL);
						var total = items.Select(pnl => pnl.Value).Sum();
						if (CallQty == 0)
						{
							formatted = string.Empty;
						}
						else
						{
							formatted = items.FirstOrDefault()?.Asset.FormatPriceWithCurrency(total) ?? total.ToString();
						}
						value = total;
					}
					break;
				case CallCloseColumn:
					// The close cell always shows fixed text; RefreshCloseButtons decides whether
					// its control is drawn and enabled.
					formatted = TextResources.쑽();
					value = formatted;
					break;
				case PutAskColumn:
					if (putSymbol != null)
					{
						if (double.IsNaN(putSymbol.Ask))
						{
							formatted = loc._(TextResources.쒏(), null, TextResources.쒥());
						}
						else
						{
							// Mirrors the call ask cell, with its own prefix text but the same
							// currency fallback.
							formatted = $"{TextResources.쓈()}{putSymbol.FormatPrice(putSymbol.Ask)}{TextResources.쒍()}{(putSymbol.QuotingCurrency ?? putSymbol.Underlier.QuotingCurrency).Name}";
						}
						value = putSymbol.Ask;
					}
					break;
				case 8:
					if (putSymbol != null)
					{
						// Read once so the text and value come from the same snapshot of
						// positions.
						var qty = PutQty;
						if (qty == 0)
						{
							formatted = string.Empty;
						}
						else
						{
							formatted = putSymbol.FormatQuantity(qty);
						}
						value = qty;
					}
					break;
				case 9:
					if (putSymbol != null)
					{
						var items = Core.Instance.Positions.Where(position => position.Symbol == putSymbol).Where(position => position.Account == panel.CurrentAccount).Where(position => position.GrossPnL != null).Select(position => position.GrossPnL);
						var total = items.Select(pnl => pnl.Value).Sum();
						// Reads PutQty again, so the positions are enumerated twice for this cell.
						if (PutQty == 0)
						{
							formatted = string.Empty;
						}
						else
						{
							formatted = items.FirstOrDefault()?.Asset.FormatPriceWithCurrency(total) ?? total.ToString();
						}
						value = total;
					}
					break;
				case 10:
					if (putSymbol != null)
					{
						var items = Core.Instance.Positions.Where(position => position.Symbol == putSymbol).Where(position => position.Account == panel.CurrentAccount).Where(position => position.Fee != null).Select(position => position.Fee);
						var total = items.Select(pnl => pnl.Value).Sum();
						if (PutQty == 0)
						{
							formatted = string.Empty;
						}
						else
						{
							formatted = items.FirstOrDefault()?.Asset.FormatPriceWithCurrency(total) ?? total.ToString();
						}
						value = total;
					}
					break;
				case 11:
					if (putSymbol != null)
					{
						var items = Core.Instance.Positions.Where(position => position.Symbol == putSymbol).Where(position => position.Account == panel.CurrentAccount).Where(position => position.NetPnL != null).Select(position => position.NetPnL);
						var total = items.Select(pnl => pnl.Value).Sum();
						if (PutQty == 0)
						{
							formatted = string.Empty;
						}
						else
						{
							formatted = items.FirstOrDefault()?.Asset.FormatPriceWithCurrency(total) ?? total.ToString();
						}
						value = total;
					}
					break;
				case PutCloseColumn:
					formatted = TextResources.쑽();
					value = formatted;
					break;
			}
			// When formatting is required and a case left the text null, the raw value's ToString
			// is used.
			if (RequireFormattedValue && formatted == null && value != null) formatted = value.ToString();
			return new ValueTuple<object, string>(value, formatted);
		}
		/// <summary>
		/// A side counts as open when any position for its symbol exists in the current account,
		/// whatever its side or quantity. Disabled and not-drawn are always set as opposites.
		/// </summary>
		public void RefreshCloseButtons() 
		{
			// With a null callSymbol, this only matches positions whose Symbol is also null.
			var hasCallPosition = Core.Instance.Positions.Any(position => position.Symbol == callSymbol && position.Account == panel.CurrentAccount);
			QuickTableRow.cells[CallCloseColumn].QuickTableEditingInfo.IsDisabled = !hasCallPosition;
			QuickTableRow.cells[CallCloseColumn].QuickTableEditingInfo.IsDrawControl = hasCallPosition;
			var hasPutPosition = Core.Instance.Positions.Any(position => position.Symbol == putSymbol && position.Account == panel.CurrentAccount);
			QuickTableRow.cells[PutCloseColumn].QuickTableEditingInfo.IsDisabled = !hasPutPosition;
			QuickTableRow.cells[PutCloseColumn].QuickTableEditingInfo.IsDrawControl = hasPutPosition;
		}
		private void OnPositionAdded(Position position)
		{
			// Ignores positions on other symbols before checking the account, so unrelated rows do
			// no redraw work.
			if (putSymbol != position.Symbol && callSymbol != position.Symbol) return;
			// Positions from other accounts don't affect any cell, because every sum filters on
			// CurrentAccount.
			if (panel.CurrentAccount != position.Account) return; 
			RefreshCloseButtons();
			OnUpdate();
		}
		private void OnPositionRemoved(Position position)
		{
			// Same filters as OnPositionAdded, since removal can turn a close cell off.
			if (putSymbol != position.Symbol && callSymbol != position.Symbol) return;
			if (panel.CurrentAccount != position.Account) return;
			RefreshCloseButtons();
			OnUpdate();
		}
		/// <summary>
		/// Every quantity, P&amp;L and close state depends on CurrentAccount, so all of them are
		/// recomputed.
		/// </summary>
		private void OnAccountChanged()
		{
			RefreshCloseButtons();
			OnUpdate();
		}
		/// <summary>
		/// Quote arguments are unused; the ask is reread from the symbol in GetCellValue.
		/// </summary>
		private void OnPutQuote(Symbol symbol, Quote quote)
		{
			OnUpdate();
		}
		private void OnCallQuote(Symbol symbol, Quote quote)
		{
			OnUpdate();
		}
		/// <summary>
		/// Day-bar arguments are unused; the handler only requests a redraw.
		/// </summary>
		private void OnPutDayBar(Symbol symbol, DayBar dayBar)
		{
			OnUpdate();
		}
		private void OnCallDayBar(Symbol symbol, DayBar dayBar)
		{
			OnUpdate();
		}
	}
}
