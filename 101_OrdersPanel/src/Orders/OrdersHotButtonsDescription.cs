/*
 * Defines the orders panel's hot buttons and keeps their enabled state in step with the orders
 * table. The constructor builds a fixed dictionary of buttons keyed by ID. Each button delegates
 * its action, and optionally a confirmation text, to OrdersOperations or to helpers that pass
 * along the table. UpdateHotButtons recomputes every Enabled flag from two sources: the current
 * selection and a scan of all orders in the table. Actions read the selection when they run, not
 * when the buttons are updated, so what a button acts on can differ from what enabled it.
 */
using a;
using OrdersPanel.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Orders
{
	/// <summary>
	/// Hot buttons of the orders panel
	/// </summary>
	public class OrdersHotButtonsDescription : HotButtonsDescription
	{
		/// <summary>
		/// Orders table the buttons act on; selection-based actions and UpdateHotButtons read it
		/// each time they run.
		/// </summary>
		private readonly Table _table;

		private readonly Dictionary<string, HotButtonDescription> _hotButtons;
		/// <summary>
		/// Returns the same dictionary instance that UpdateHotButtons mutates, so callers see
		/// Enabled and Info changes without re-reading.
		/// </summary>
		public override Dictionary<string, HotButtonDescription> HotButtons { get { return _hotButtons; } }

		public OrdersHotButtonsDescription(Table table)
		{
			_table = table;

			// Every button starts disabled until the first UpdateHotButtons call; the modify
			// button is the only one built without a BuildConfirmation.
			this._hotButtons = new Dictionary<string, HotButtonDescription>() {
				{ al.쓀쒋(), new HotButtonDescription() {
					ID = al.쓀쒋(),
					Text = loc.key(al.쓀쒟()),
					ToolTip = loc.key(al.쒝()),
					Enabled = false,
					Visible = true,
					BuildConfirmation = () => global::쒤.쒤쓶.쒵(),
					Action = OrdersOperations.CancelAllOrders
				} },
				{ al.쓀쒆(), new HotButtonDescription() {
					ID = al.쓀쒆(),
					Text = loc.key(al.쒯()),
					ToolTip = loc.key(al.쓀쒱()),
					Enabled = false,
					Visible = false,
					BuildConfirmation = () => global::쒤.쒤쓶.쓢(),
					Action = () => OrdersOperations.CancelBuy()
				} },
				{ al.쓀쓩(), new HotButtonDescription() {
					ID = al.쓀쓩(),
					Text = loc.key(al.쓕()),
					ToolTip = loc.key(al.쓀쒅()),
					Enabled = false,
					Visible = false,
					BuildConfirmation = () => global::쒤.쒤쓶.쓀(),
					Action = () => OrdersOperations.CancelSell()
				} },
				{ al.쓀쓭(), new HotButtonDescription() {
					ID = al.쓀쓭(),
					Text = loc.key(al.쓋()),
					ToolTip = loc.key(al.쓀쒖()),
					Enabled = false,
					Visible = true,
					BuildConfirmation = () => global::쒤.쒤쓶.쓴(),
					Action = () => OrdersOperations.CancelLimits()
				} },
				{ al.쓀쓶(), new HotButtonDescription() {
					ID = al.쓀쓶(),
					Text = loc.key(al.쓢쓢()),
					ToolTip = loc.key(al.쓀쓂()),
					Enabled = false,
					Visible = true,
					BuildConfirmation = () => global::쒤.쒤쓶.쒇(),
					Action = () => OrdersOperations.CancelStops()
				} },
				{ al.쓀쒽(), new HotButtonDescription() {
					ID = al.쓀쒽(),
					Text = loc.key(al.쓢쓴()),
					ToolTip = loc.key(al.쓀쓨()),
					Enabled = false,
					Visible = false,
					BuildConfirmation = () => global::쒤.쒤쓶.쑻(),
					Action = () => OrdersOperations.CancelDays()
				} },
				{ al.쓀쒎(), new HotButtonDescription() {
					ID = al.쓀쒎(),
					Text = loc.key(al.쓢쑻()),
					ToolTip = loc.key(al.쓀쓔()),
					Enabled = false,
					Visible = false,
					BuildConfirmation = () => global::쒤.쒤쓶.쒁(),
					Action = () => OrdersOperations.CancelGTCs()
				} },
				{ al.쓀쓓(), new HotButtonDescription() {
					ID = al.쓀쓓(),
					Text = loc.key(al.쓀쓫()),
					ToolTip = loc.key(al.쒰()),
					Enabled = false,
					Visible = true,
					BuildConfirmation = GetCancelSelectedBuildConfirmation,
					Action = CancelSelectedOrders
				} },
				{ al.쓀쑼(), new HotButtonDescription() {
					ID = al.쓀쑼(),
					Text = loc.key(al.쓢쓺()),
					ToolTip = loc.key(al.쓀쒬()),
					Enabled = false,
					Visible = false,
					BuildConfirmation = () => global::쒤.쒤쓶.쓺(),
					Action = CancelBySymbol
				} },
				{ al.쓀쒨(), new HotButtonDescription() {
					ID = al.쓀쒨(),
					Text = loc.key(al.쒂()),
					ToolTip = loc.key(al.쓀쓱()),
					Enabled = false,
					Visible = false,
					Action = ModifyOrder
				} },
				{ al.쓀쓃(), new HotButtonDescription() {
					ID = al.쓀쓃(),
					Text = loc.key(al.쓀쓞()),
					ToolTip = loc.key(al.쓀쒡()),
					Enabled = false,
					Visible = true,
					BuildConfirmation = GetChangeSelectedToMarketBuildConfirmation,
					Action = ChangeSelectedToMarket
				} },
			};
		}

		/// <summary>
		/// Computes each flag as false first and raises it only on evidence, so a null table, an
		/// empty selection or an empty table leaves the matching buttons disabled.
		/// </summary>
		public override void UpdateHotButtons()
		{
			base.UpdateHotButtons();

			bool hasOrders = false;
			bool allowedCancelBuy = false;
			bool allowedCancelSell = false;
			bool allowedCancelLimit = false;
			bool allowedCancelStop = false;
			bool allowedCancelDay = false;
			bool allowedCancelGTC = false;
			bool allowedModify = false;
			bool allowedCancelAny = false;
			bool allowedChangeSelectedToMarket = false;
			bool allowedCancelSymbol = false;

			// An exception anywhere ends the update; buttons assigned before it keep their new
			// values and the rest keep their previous state.
			try
			{
				if (_table != null)
				{
					// A locked trading status disables every button and returns before the
					// assignment block, so the symbol Info from the last update is left as it was.
					if (Core.Instance.TradingStatus == TradingStatus.Locked)
					{
						SetEnableAll(false);
						return;
					}
					var selected_items = _table.GetSelectedItems<IOrder>();
					if (selected_items.Count > 0)
					{
						var first = selected_items.First();
						allowedCancelSymbol = true;
						allowedCancelAny = true;
						// Modify permission is checked against the first selected order only, even
						// when several rows are selected.
						allowedModify = Core.Instance.RulesManager.IsAllowed(al.쓀쓵(), first.Account, first.Symbol, first.OrderType).Status == TradingOperationStatus.Allowed;
						// Enabled when at least one selected order has an empty PositionId and
						// passes the rule check; orders with a PositionId are not counted.
						allowedChangeSelectedToMarket = selected_items.Any(i => string.IsNullOrEmpty(i.PositionId) && Core.Instance.RulesManager.IsAllowed(al.쓀쓟(), i.Account, i.Symbol, i.OrderType).Status == TradingOperationStatus.Allowed);
						allowedCancelSymbol = true;

						this._hotButtons[al.쓀쑼()].Info = GetFirstOrderSymbolName();
					}
					else
					{
						allowedCancelSymbol = false;
						allowedCancelAny = false;
						allowedModify = false;
						allowedChangeSelectedToMarket = false;
						allowedCancelSymbol = false;

						// With nothing selected GetFirstOrderSymbolName returns null, which clears
						// the cancel-by-symbol Info.
						this._hotButtons[al.쓀쑼()].Info = GetFirstOrderSymbolName();
					}                   

					// hasOrders comes from GetItems, so a table with rows can still report no
					// orders if none of them is an IOrder.
					if (_table.RowsArray.Any())
					{
						var items = _table.GetItems<IOrder>();
						hasOrders = items.Count > 0;
						for (int i = 0; i < items.Count; i++)
						{
							// Stops scanning once all six category flags are set. For example, a
							// buy limit Day order followed by a sell stop GTC order sets all six
							// after two items, and the loop breaks on the third.
							if (allowedCancelBuy && allowedCancelSell && allowedCancelLimit && allowedCancelStop && allowedCancelDay && allowedCancelGTC)
							{
								break;
							}

							var item = items[i];
							// Null items or items without an OrderType add nothing to the category
							// flags but still count toward hasOrders.
							if (item != null && item.OrderType != null)
							{
								if (!allowedCancelBuy && item.Side == Side.Buy)
								{
									allowedCancelBuy = true;
								}

								if (!allowedCancelSell && item.Side == Side.Sell)
								{
									allowedCancelSell = true;
								}

								if (!allowedCancelLimit && item.OrderType.Behavior == OrderTypeBehavior.Limit)
								{
									allowedCancelLimit = true;
								}

								if (!allowedCancelStop && item.OrderType.Behavior == OrderTypeBehavior.Stop)
								{
									allowedCancelStop = true;
								}

								if (!allowedCancelDay && item.TimeInForce == TimeInForce.Day)
								{
									allowedCancelDay = true;
								}

								if (!allowedCancelGTC && item.TimeInForce == TimeInForce.GTC)
								{
									allowedCancelGTC = true;
								}
							}
						}   
					}                
				}

				// These assignments cover all eleven buttons in the dictionary, so every button's
				// state is refreshed on each successful pass.
				this._hotButtons[al.쓀쒋()].Enabled = hasOrders;
				this._hotButtons[al.쓀쒆()].Enabled = allowedCancelBuy;
				this._hotButtons[al.쓀쓩()].Enabled = allowedCancelSell;
				this._hotButtons[al.쓀쓶()].Enabled = allowedCancelStop;

				this._hotButtons[al.쓀쒋()].Enabled = hasOrders;
				this._hotButtons[al.쓀쓭()].Enabled = allowedCancelLimit;
				this._hotButtons[al.쓀쒽()].Enabled = allowedCancelDay;
				this._hotButtons[al.쓀쒎()].Enabled = allowedCancelGTC;

				this._hotButtons[al.쓀쓓()].Enabled = allowedCancelAny;
				this._hotButtons[al.쓀쒨()].Enabled = allowedModify;
				this._hotButtons[al.쓀쓃()].Enabled = allowedChangeSelectedToMarket;
				this._hotButtons[al.쓀쑼()].Enabled = allowedCancelSymbol;
			}
			catch { }
		}

		/// <summary>
		/// Only used on the locked-trading path, where it disables every button regardless of
		/// selection.
		/// </summary>
		private void SetEnableAll(bool enable)
		{
			foreach (var item in _hotButtons)
			{
				item.Value.Enabled = enable;
			}
		}

		private string GetFirstOrderSymbolName()
		{
			// Re-reads the selection instead of reusing the caller's list, so it gives the same
			// answer whether or not anything is selected.
			var firstItem = _table.GetSelectedItems<IOrder>().FirstOrDefault();
			return firstItem == null ? null : firstItem.Symbol.Name;
		}

		/// <summary>
		/// Passes the table so the confirmation can reflect the current selection.
		/// </summary>
		private string GetCancelSelectedBuildConfirmation()
		{
			return global::쒤.쒤쓶.쒵(_table);
		}

		/// <summary>
		/// The table is handed over as a whole; OrdersOperations decides which rows count as
		/// selected.
		/// </summary>
		private void CancelSelectedOrders()
		{
			OrdersOperations.CancelSelectedOrders(_table);
		}

		private void CancelBySymbol()
		{
			OrdersOperations.CancelBySelectedSymbol(_table);
		}

		private void ModifyOrder()
		{
			OrdersOperations.ModifyOrder(_table);
		}

		private string GetChangeSelectedToMarketBuildConfirmation()
		{
			return global::쒤.쒤쓶.쓢(_table);
		}

		private void ChangeSelectedToMarket()
		{
			// Unlike the other actions, this one resolves the selection here and passes only the
			// selected orders.
			OrdersOperations.ChangeOrdersToMarket(_table.GetSelectedItems<IOrder>());
		}
	}
}
