/*
 * Places an entry order with its stop-loss and take-profit, then keeps the resulting position's
 * protective orders merged into one stop and one take sized to the position, optionally linked as
 * a server-side OCO group. OnPlaceOrder claims the symbol in a static set, subscribes the event
 * handlers, places the order and blocks on finishEvent until the position is removed, the entry
 * order is cancelled or rejected, or the strategy is cancelled; Clear then unsubscribes and
 * releases the symbol. Request handlers add announced bracket quantity to a counter, and
 * order-history events subtract placed brackets from it; when it reaches zero, and after
 * position-quantity changes, CheckIfAdjustingRequired runs AdjustSlTp on a background task with at
 * most one queued repeat. When an opposite-side order would flip the position, the tracked
 * brackets are cancelled and placed again on the new side, at the same tick distance from the new
 * open price.
 */
namespace AdjustSlTpPlacingStrategy
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.BusinessLayer.Modules;
	using TradingPlatform.BusinessLayer.Utils;

	[Obsolete("Use Advanced SL/TP strategy instead")]
	public class AdjustSlTpPlacingStrategy : OrderPlacingStrategy
	{
		/// <summary>
		/// Set of <see cref="Symbol.Id"/> and <see cref="Symbol.TradingSymbolId"/> that have already been running strategies.
		/// </summary>
		private static readonly HashSet<string> workingStrategiesSymbols = new HashSet<string>();
		/// <summary>
		/// Guards workingStrategiesSymbols, which every instance shares, so the check and claim in
		/// Validate and the release in Clear cannot interleave.
		/// </summary>
		private static readonly object locker = new object();
		/// <summary>
		/// Tags every request this strategy sends. TryGetRequestParameters ignores requests with
		/// this tag, and ConnectionOnNewRequest counts tagged placements as brackets still to
		/// arrive.
		/// </summary>
		private const string SENDING_SOURCE = nameof(AdjustSlTpPlacingStrategy);

		private Symbol symbol;
		private Account account;
		private string orderTypeId;
		private Side positionSide;
		private double quantity;
		/// <summary>
		/// OnPlaceOrder waits on this event. OnCancel, Clear, CoreOnPositionRemoved and a cancelled
		/// or rejected entry order set it.
		/// </summary>
		private ManualResetEvent finishEvent;
		private string initialOrderId;
		private Task adjustingTask;
		private Task delayedAdjustingTask;
		/// <summary>
		/// Set when an adjusting request arrives while a run is in progress, so the continuation
		/// runs one more check after it finishes.
		/// </summary>
		private bool isRepeatRequired;

		private readonly object taskLocker;
		/// <summary>
		/// Ids that FindStops and FindTakes leave out. It starts as the opposite-side orders that
		/// existed before placement. Ids of orders created by successful requests from other
		/// sources are added to it, and ids are dropped as orders are removed.
		/// </summary>
		private HashSet<string> otherOrdersSet;
		private Position currentPosition;
		/// <summary>
		/// Last seen position quantity, starting at 0. CoreOnPositionAdded compares against it to
		/// ignore position updates that don't change the size.
		/// </summary>
		private double previousPositionQuantity;
		private bool isSaveInitialOffsetChecked = false;
		private AdjustingScope adjustingScope = AdjustingScope.All;
		/// <summary>
		/// The initial values come from the entry request, or from the first later request that
		/// carries them. The previous values are saved before each same-side request so a failed
		/// request can restore them.
		/// </summary>
		private SlTpHolder initialStop, prevInitialStop;
		private SlTpHolder initialTake, prevInitialTake;
		/// <summary>
		/// Id of the last same-side request from another source; ConnectionOnNewPerformedRequest
		/// matches it to roll back counting and offsets on failure.
		/// </summary>
		private long requestId = -1;
		/// <summary>
		/// Null while no brackets are being counted. Announced quantities raise it, and opened
		/// brackets lower it until it reaches exactly zero.
		/// </summary>
		private double? remainingBracketsQuantity;
		private HashSet<string> processedBrackets;
		private bool isPositionClosingRequested;
		/// <summary>
		/// Set while an opposite-side request larger than the position is being executed; position
		/// removal is then ignored and position updates wait for the expected size.
		/// </summary>
		private bool isPositionReversingNow;
		private bool isBracketExecutingNow;
		private long reversePositionRequestId;
		/// <summary>
		/// Open price of the position before reversal; ReverseBracket measures each bracket's tick
		/// distance from it.
		/// </summary>
		private double reversePositionPrice;
		private double expectedPositionQuantity;
		private string currentStopId;
		/// <summary>
		/// Ids of the tracked take-profit orders. In StopLosses scope it can hold several ids;
		/// after AdjustTakeProfit it holds just the merged order.
		/// </summary>
		private HashSet<string> currentTakesIds;
		private string CurrentTakeId
		{
			// HashSet order is unspecified, so with several ids this returns any one of them.
			get { return currentTakesIds.FirstOrDefault(); }
			set
			{
				// Replaces all tracked takes with the single given id.
				currentTakesIds.Clear();
				currentTakesIds.Add(value);
			}
		}
		/// <summary>
		/// Result of the platform's "Allow Link OCO" rule for this account and symbol. It decides
		/// whether OCO linking is attempted, and whether IsOurBracket requires a group id.
		/// </summary>
		private bool isOcoAllowed;

		/// <summary>
		/// Appends the two strategy options to the base settings; SortIndex places them after the
		/// base items.
		/// </summary>
		public override IList<SettingItem> Settings
		{
			get
			{
				var settings = base.Settings;
				settings.Add(new SettingItemBoolean("isSaveInitialOffsetChecked", this.isSaveInitialOffsetChecked)
				{
					Text = loc._("Save initial offset"),
					SortIndex = 10
				});
				settings.Add(new SettingItemSelectorLocalized("adjustingScope", (int)this.adjustingScope, new List<SelectItem>
				{
					new SelectItem(loc._(AdjustingScope.All.GetDescription()), (int)AdjustingScope.All),
					new SelectItem(loc._(AdjustingScope.StopLosses.GetDescription()), (int)AdjustingScope.StopLosses),
				})
				{
					Text = loc._("Apply to"),
					SortIndex = 20
				});

				return settings;
			}

			set
			{
				// The setter looks up items by nameof of the fields, which must equal the string
				// names used in the getter; renaming a field breaks restoring unless both change.
				// Missing items keep the current values.
				this.isSaveInitialOffsetChecked = value.GetValueOrDefault(this.isSaveInitialOffsetChecked, nameof(this.isSaveInitialOffsetChecked));
				this.adjustingScope = (AdjustingScope)value.GetValueOrDefault((int)this.adjustingScope, nameof(this.adjustingScope));
				base.Settings = value;
			}
		}

		/// <summary>
		/// Reports only the save-offset option; the scope is not included.
		/// </summary>
		public override string FormatParameters()
		{
			return $"Save initial offset: {this.isSaveInitialOffsetChecked}";
		}

		public AdjustSlTpPlacingStrategy()
		{
			this.Name = "Adjust SL/TP";
			taskLocker = new object();
		}

		/// <summary>
		/// Validate runs first so a rejected request throws before any handler is subscribed.
		/// Initialize runs before placing so the handlers also see the entry order's own request
		/// and history.
		/// </summary>
		protected override void OnPlaceOrder(PlaceOrderRequestParameters placeOrderRequest)
		{
			this.Validate(placeOrderRequest);
			this.Initialize(placeOrderRequest);
			var result = Core.Instance.PlaceOrder(placeOrderRequest);

			if (result.Status == TradingOperationResultStatus.Success)
			{
				this.Log("Order placed successfully. OrderId = " + result.OrderId, StrategyLoggingLevel.Trace);
				this.initialOrderId = result.OrderId;

				// Blocks the placing thread for the life of the strategy; all further work happens
				// in event handlers and background tasks.
				finishEvent.WaitOne();
			}
			else
			{
				this.Log("Order placing failure. Error = " + result.Message, StrategyLoggingLevel.Error);
			}

			// Runs on both success and failure, so the symbol claim made in Validate is always
			// released once placement is attempted.
			this.Clear();
		}

		protected override void OnCancel()
		{
			// Null-conditional because a cancel can arrive before Initialize has created the
			// event.
			this.finishEvent?.Set();
		}

		private void Initialize(PlaceOrderRequestParameters requestParameters)
		{
			this.symbol = requestParameters.Symbol;
			this.account = requestParameters.Account;
			this.orderTypeId = requestParameters.OrderTypeId;
			this.positionSide = requestParameters.Side;
			this.quantity = requestParameters.Quantity;
			this.initialStop = requestParameters.StopLoss;
			this.initialTake = requestParameters.TakeProfit;
			// Evaluated once at start; later rule changes are not picked up.
			this.isOcoAllowed = Core.Instance.RulesManager.IsAllowed("Allow Link OCO", this.account, this.symbol).Status == TradingOperationStatus.Success;
			// Snapshot of opposite-side orders on this symbol and account that existed before
			// placement, so pre-existing orders are never merged into the brackets.
			this.otherOrdersSet = new HashSet<string>(Core.Instance.Orders.Where(o =>
				this.symbol.IsSameAs(o.Symbol) &&
				o.Account.Equals(this.account) &&
				o.Side != this.positionSide).Select(o => o.Id));
			this.currentTakesIds = new HashSet<string>();
			this.processedBrackets = new HashSet<string>();
			this.finishEvent = new ManualResetEvent(false);
			Core.PositionAdded += this.CoreOnPositionAdded;
			Core.PositionRemoved += this.CoreOnPositionRemoved;
			Core.OrdersHistoryAdded += this.CoreOnOrdersHistoryAdded;
			Core.OrderRemoved += this.CoreOnOrderRemoved;

			// Request events are per connection, so they are only subscribed when the symbol has
			// one.
			if (this.symbol?.Connection != null)
			{
				this.symbol.Connection.NewRequest += this.ConnectionOnNewRequest;
				this.symbol.Connection.NewPerformedRequest += this.ConnectionOnNewPerformedRequest;
			}
		}

		/// <summary>
		/// Also sets finishEvent so any waiter is released. It removes the same two ids that
		/// Validate added.
		/// </summary>
		private void Clear()
		{
			this.finishEvent?.Set();
			Core.PositionAdded -= this.CoreOnPositionAdded;
			Core.PositionRemoved -= this.CoreOnPositionRemoved;
			Core.OrdersHistoryAdded -= this.CoreOnOrdersHistoryAdded;
			Core.OrderRemoved -= this.CoreOnOrderRemoved;

			if (this.symbol != null)
			{
				if (this.symbol.Connection != null)
				{
					this.symbol.Connection.NewRequest -= this.ConnectionOnNewRequest;
					this.symbol.Connection.NewPerformedRequest -= this.ConnectionOnNewPerformedRequest;
				}

				lock (locker)
				{
					workingStrategiesSymbols.Remove(this.symbol.Id);
					if (this.symbol.TryGetTradingSymbolId(out var tradingSymbolId))
					{
						workingStrategiesSymbols.Remove(tradingSymbolId);
					}
				}
			}
		}

		/// <summary>
		/// Entry point for every adjusting trigger. It does nothing before a position is known or
		/// once the strategy has left InProgress. callerName only labels the log.
		/// </summary>
		private void CheckIfAdjustingRequired(string callerName)
		{
			if (this.currentPosition == null || this.State != OrderPlacingStrategyState.InProgress)
				return;

			var stops = FindStops(this.currentPosition, this.otherOrdersSet);
			var takes = FindTakes(this.currentPosition, this.otherOrdersSet);
			this.Log("Check if adjusting required... (" + callerName + ")");
			var checkResult = this.FindAdjustingState(stops, takes, this.currentPosition.Quantity);

			if (checkResult == AdjustingState.Skip)
				return;

			if (checkResult == AdjustingState.LinkOcoRequired)
			{
				// A correctly sized stop and take only need linking. If OCO is not allowed nothing
				// is done, and the existing ids stay tracked.
				if (this.isOcoAllowed)
					Task.Run(this.TryLinkOCO);
				return;
			}

			// At most one AdjustSlTp runs at a time. For example, three triggers during a run set
			// the flag three times but cause only one repeated check after the run.
			lock (this.taskLocker)
			{
				this.isRepeatRequired = this.adjustingTask != null;
				if (this.adjustingTask == null)
				{
					this.adjustingTask = Task.Run(this.AdjustSlTp).ContinueWith(_ =>
					{
						lock (this.taskLocker)
						{
							this.adjustingTask = null;

							if (!this.isRepeatRequired)
								return;

							this.Log("Repeating required...");
							this.isRepeatRequired = false;
						}

						// Called outside the lock so the repeated check can start a new task
						// without holding taskLocker.
						this.CheckIfAdjustingRequired(callerName + " (repeating)");
					});
				}
			}
		}

		/// <summary>
		/// Re-reads the orders rather than reusing those seen by CheckIfAdjustingRequired, because
		/// they may have changed before the task started. Exceptions are logged so the continuation
		/// in CheckIfAdjustingRequired still runs.
		/// </summary>
		private void AdjustSlTp()
		{
			try
			{
				if (this.State != OrderPlacingStrategyState.InProgress)
				{
					this.Log("Strategy was finished, adjusting will be skipped");
					return;
				}

				var stops = FindStops(this.currentPosition, this.otherOrdersSet);
				var takes = FindTakes(this.currentPosition, this.otherOrdersSet);

				this.Log($"Try adjust SL/TP. {stops.Count} stops and {takes.Count} takes founded");

				if (!stops.Any() && !takes.Any())
					return;

				// Without stops, a take whose type differs from every other take is treated as the
				// stop. For example, a long at 100 with sell limit 110 and sell stop 105 has both
				// classed as takes; 105 is the lowest and its type is unique, so it is merged as
				// the stop loss.
				if (stops.Any())
				{
					this.AdjustStopLoss(stops);
				}
				else if (takes.Count > 1)
				{
					var orderedTakes = takes.OrderBy(o => o.GetExecutionPrice()).ToList();
					var slOrder = this.currentPosition.Side == Side.Buy ? orderedTakes.First() : orderedTakes.Last();

					orderedTakes.Remove(slOrder);
					if (orderedTakes.All(o => o.OrderTypeId != slOrder.OrderTypeId))
					{
						takes.Remove(slOrder);
						this.AdjustStopLoss(new List<Order> { slOrder });
					}
				}

				if (takes.Any())
				{
					if (this.adjustingScope == AdjustingScope.All)
					{
						this.AdjustTakeProfit(takes);
					}
					else
					{
						// In StopLosses scope takes are left as they are; their ids are kept so
						// they can be cancelled when the stop is removed or the position closes.
						this.currentTakesIds = new HashSet<string>(takes.Select(o => o.Id));
					}
				}

				if (this.isOcoAllowed && this.adjustingScope == AdjustingScope.All)
				{
					this.TryLinkOCO();
				}
			}
			catch (Exception ex)
			{
				this.Log(ex.GetFullMessageRecursive(), StrategyLoggingLevel.Error);
				Core.Instance.Loggers.Log(ex);
			}
			finally
			{
				this.Log("Adjusting finished");
			}
		}

		/// <summary>
		/// The initial stop is passed only when "Save initial offset" is on; otherwise the platform
		/// operation gets null. On failure the previously tracked stop id is kept.
		/// </summary>
		private void AdjustStopLoss(IList<Order> orders)
		{
			var result = Core.Instance.AdvancedTradingOperations.AdjustStopLoss(
				this.currentPosition, orders, this.isSaveInitialOffsetChecked ? this.initialStop : null, default, SENDING_SOURCE);
			if (result.Status == AdvancedTradingOperationResultStatus.Fail)
			{
				this.Log("Stops adjusting error: " + result.Message, StrategyLoggingLevel.Error);
				return;
			}

			// The operation's result value is taken as the id of the merged stop order.
			this.currentStopId = result.Value.ToString();
			this.Log("Stops adjusted. Result order id = " + currentStopId);
		}

		/// <summary>
		/// Same as AdjustStopLoss for takes; success replaces all tracked take ids with the single
		/// merged order.
		/// </summary>
		private void AdjustTakeProfit(IList<Order> orders)
		{
			var result = Core.Instance.AdvancedTradingOperations.AdjustTakeProfit(
				this.currentPosition, orders, this.isSaveInitialOffsetChecked ? this.initialTake : null, default, SENDING_SOURCE);
			if (result.Status == AdvancedTradingOperationResultStatus.Fail)
			{
				this.Log("Takes adjusting error: " + result.Message, StrategyLoggingLevel.Error);
				return;
			}

			this.CurrentTakeId = result.Value.ToString();
			this.Log("Takes adjusted. Result order id = " + CurrentTakeId);
		}

		/// <summary>
		/// Requires at least one SL or TP and at most one of each, then claims the symbol. Both the
		/// symbol id and the trading symbol id are claimed, so a later request under either id is
		/// refused.
		/// </summary>
		private void Validate(PlaceOrderRequestParameters requestParameters)
		{
			if (!requestParameters.StopLossItems.Any() && !requestParameters.TakeProfitItems.Any())
				throw new ArgumentException("SL and/or TP settings required, but not set");

			if (requestParameters.StopLossItems.Count > 1 ||
				requestParameters.TakeProfitItems.Count > 1)
				throw new AggregateException("Multiple SL/TP does not allowed");

			lock (locker)
			{
				if (workingStrategiesSymbols.Contains(requestParameters.SymbolId))
					throw new InvalidOperationException("There is already running strategy for " + requestParameters.SymbolId + ". Only one strategy can be running for each symbol");

				workingStrategiesSymbols.Add(requestParameters.SymbolId);
				if (requestParameters.Symbol.TryGetTradingSymbolId(out var tradingSymbolId))
				{
					workingStrategiesSymbols.Add(tradingSymbolId);
				}
			}
		}

		/// <summary>
		/// Handles both new positions and updates. The position reference is stored first so other
		/// handlers see the latest object even when adjusting is skipped.
		/// </summary>
		private void CoreOnPositionAdded(Position position)
		{
			if (!this.IsOurPosition(position))
				return;

			this.currentPosition = position;
			// Once a close of this position was requested, brackets are no longer adjusted.
			if (this.isPositionClosingRequested)
				return;

			if (!this.isPositionReversingNow)
			{
				if (Math.Abs(this.previousPositionQuantity - this.currentPosition.Quantity) < double.Epsilon) // quantity wasn't updated
					return;
			}

			this.Log($"Position quantity updated. " +
				$"Previous quantity = {this.currentPosition.Symbol.FormatQuantity(previousPositionQuantity)}, " +
				$"current quantity = {this.currentPosition.Symbol.FormatQuantity(this.currentPosition.Quantity)}");

			this.previousPositionQuantity = this.currentPosition.Quantity;

			// During a reversal, updates are ignored until the position is on the new side with
			// exactly the expected size. For example, long 2 with a sell of 5 expects short 3; an
			// intermediate update of 1 is skipped.
			if (this.isPositionReversingNow)
			{
				if (this.currentPosition.Side != this.positionSide || Math.Abs(expectedPositionQuantity - this.currentPosition.Quantity) > double.Epsilon)
					return;

				this.Log("Reverse position finished");

				if (!string.IsNullOrEmpty(this.currentStopId))
				{
					this.currentStopId = ReverseBracket(this.currentStopId);
				}

				if (this.currentTakesIds.Any())
				{
					var newTakeIds = new List<string>();

					foreach (var takeId in currentTakesIds)
					{
						newTakeIds.Add(ReverseBracket(takeId));
					}

					this.currentTakesIds = new HashSet<string>(newTakeIds);
				}

				if (this.isOcoAllowed && this.adjustingScope == AdjustingScope.All)
				{
					Task.Run(this.TryLinkOCO);
				}

				this.isPositionReversingNow = false;
			}

			// Bursts of updates within two seconds lead to a single delayed check, since a new
			// delay starts only when none is pending.
			if (this.delayedAdjustingTask == null)
			{
				this.delayedAdjustingTask = Task.Delay(2000).ContinueWith(_ =>
				{
					this.CheckIfAdjustingRequired($"{nameof(CoreOnPositionAdded)} after {2000}ms delay");
					this.delayedAdjustingTask = null;
				});
			}
		}

		/// <summary>
		/// Removal during a reversal is part of the flip and is ignored. Otherwise the strategy
		/// finishes.
		/// </summary>
		private void CoreOnPositionRemoved(Position position)
		{
			if (!this.IsOurPosition(position) || this.isPositionReversingNow)
				return;

			// The brackets are cancelled a second later on a background task. finishEvent is set
			// right away, so this can run after Clear has unsubscribed the handlers.
			Task.Delay(1000).ContinueWith(
				_ =>
				{
					CancelCurrentBrackets();
				});

			finishEvent.Set();
		}

		private void CoreOnOrdersHistoryAdded(OrderHistory orderHistory)
		{
			try
			{
				switch (orderHistory.Status)
				{
					case OrderStatus.Opened:
						{
							// remainingBracketsQuantity is null when no placed brackets are being
							// counted. Each bracket is counted only once, by its history id.
							if (this.remainingBracketsQuantity == null || this.processedBrackets.Contains(orderHistory.Id) || !this.IsOurBracket(orderHistory))
								return;

							processedBrackets.Add(orderHistory.Id);
							this.remainingBracketsQuantity -= orderHistory.TotalQuantity;
							this.Log($"Process new bracket ({orderHistory}). Quantity = {orderHistory.TotalQuantity}; Remaining brackets quantity = {this.remainingBracketsQuantity}");

							// Adjusting runs once the placed bracket quantity exactly cancels out
							// what the requests announced. For example, announced SL 2 plus TP 2
							// makes 4; two placed brackets of 2 bring it to 0.
							if (this.remainingBracketsQuantity == 0)
							{
								this.remainingBracketsQuantity = null;
								this.CheckIfAdjustingRequired(nameof(CoreOnOrdersHistoryAdded));
							}

							break;
						}
					case OrderStatus.Cancelled:
					case OrderStatus.Rejected:
						{
							// Cancelled or rejected history only ends the strategy while no
							// position exists and the order is the entry order.
							if (this.currentPosition != null || !this.IsOurInitialOrder(orderHistory))
								return;

							if (orderHistory.Status is OrderStatus.Cancelled or OrderStatus.Rejected)
							{
								if(orderHistory.Status == OrderStatus.Rejected)
									this.Log("Order refused", StrategyLoggingLevel.Error);

								finishEvent.Set();
							}

							break;
						}
					case OrderStatus.PartiallyFilled:
					case OrderStatus.PendingFill:
						{
							// Marks that one of the tracked brackets has begun filling.
							if (orderHistory.Id == this.currentStopId || this.currentTakesIds.Contains(orderHistory.Id))
							{
								this.Log("Bracket executing now");
								this.isBracketExecutingNow = true;
							}
							break;
						}
				}
			}
			catch (Exception ex)
			{
				this.Log(ex.GetFullMessageRecursive(), StrategyLoggingLevel.Error);
			}
		}

		/// <summary>
		/// Every removal, including fills and cancels, prunes the exclusion set.
		/// </summary>
		private void CoreOnOrderRemoved(Order order)
		{
			this.otherOrdersSet.Remove(order.Id);

			// In StopLosses scope, removing the tracked stop cancels all tracked takes, acting as
			// the local OCO named in the scope's description.
			if (this.adjustingScope == AdjustingScope.StopLosses && currentStopId == order.Id)
			{
				var currentTakesIds = this.currentTakesIds.ToList();
				if (currentTakesIds.Any())
				{
					this.Log($"Stop removed. {currentTakesIds.Count} takes will be cancelled");

					foreach (var takeId in currentTakesIds)
					{
						this.CancelOrderById(takeId);
					}
				}
				else
				{
					this.Log("Can't find any takes for cancelling");
				}
			}
		}

		private void ConnectionOnNewRequest(object sender, RequestEventArgs e)
		{
			// A close request for this exact position object only sets the closing flag and is not
			// processed further.
			if(this.currentPosition != null && e.RequestParameters is ClosePositionRequestParameters closePositionRequest && closePositionRequest.Position == this.currentPosition)
			{
				this.isPositionClosingRequested = true;
				return;
			}

			// Orders this strategy places itself announce their quantity as brackets still to be
			// placed.
			if(e.RequestParameters is PlaceOrderRequestParameters placeOrderRequest && placeOrderRequest.SendingSource == SENDING_SOURCE)
			{
				this.IncreaseRemainingBracketQuantity(placeOrderRequest.Quantity);
			}

			// Past this point only requests from other sources on this symbol and account are
			// handled.
			if (!this.TryGetRequestParameters(e.RequestParameters, out var orderRequestParameters))
				return;

			if (orderRequestParameters.Type == RequestType.ModifyOrder)
			{
				// A modify request stops placed-bracket counting.
				this.remainingBracketsQuantity = null;
			}

			// A same-side request adds to the position. Each announced SL or TP adds the order
			// quantity to the count; in StopLosses scope only the SL counts, so a buy of 2 with SL
			// and TP adds 2.
			if (orderRequestParameters.Side == positionSide)
			{
				this.requestId = orderRequestParameters.RequestId;

				if (orderRequestParameters.StopLoss != null)
				{
					this.IncreaseRemainingBracketQuantity(orderRequestParameters.Quantity);
					this.prevInitialStop = this.initialStop;

					// The first offsets seen are kept; later requests do not replace them.
					if (this.initialStop == null)
						this.initialStop = orderRequestParameters.StopLoss;
				}

				if (this.adjustingScope == AdjustingScope.All && orderRequestParameters.TakeProfit != null)
				{
					this.IncreaseRemainingBracketQuantity(orderRequestParameters.Quantity);
					this.prevInitialTake = this.initialTake;

					if (this.initialTake == null)
						this.initialTake = orderRequestParameters.TakeProfit;
				}

				if (this.remainingBracketsQuantity != null)
					this.Log($"Process new request. Remaining brackets quantity = {this.remainingBracketsQuantity}");

				return;
			}

			// An opposite-side opening order larger than the position reverses it. For example,
			// long 2 with a sell of 5 gives an expected short of 3, and the old open price is kept
			// for mirroring the brackets.
			this.isPositionReversingNow = this.currentPosition != null && orderRequestParameters.OrderType.Behavior == OrderTypeBehavior.OpenPosition && orderRequestParameters.Quantity > this.currentPosition.Quantity;

			if (this.isPositionReversingNow)
			{
				this.Log("Reverse position requested");
				// The request's own SL/TP items are cleared because the tracked brackets are moved
				// to the new side instead.
				orderRequestParameters.StopLossItems.Clear();
				orderRequestParameters.TakeProfitItems.Clear();

				this.positionSide = orderRequestParameters.Side;
				this.reversePositionRequestId = orderRequestParameters.RequestId;
				this.reversePositionPrice = this.currentPosition.OpenPrice;
				this.expectedPositionQuantity = orderRequestParameters.Quantity - this.currentPosition.Quantity;
			}
		}

		private void ConnectionOnNewPerformedRequest(object sender, PerformedRequestEventArgs e)
		{
			if (!this.TryGetRequestParameters(e.RequestParameters, out var orderRequestParameters))
				return;

			// Only results of type TradingOperationResult are handled.
			if (!(e.RequestResult is TradingOperationResult result))
				return;

			if (result.Status == TradingOperationResultStatus.Success)
			{
				// A successful modify of a tracked bracket must not add that bracket to the
				// exclusion set, or it would drop out of later searches.
				if (orderRequestParameters is ModifyOrderRequestParameters modifyOrderParameters)
				{
					if (modifyOrderParameters.OrderId == this.currentStopId || this.currentTakesIds.Contains(modifyOrderParameters.OrderId))
					{
						return;
					}
				}

				// Any other order placed successfully by another source is excluded from merging.
				if (!string.IsNullOrEmpty(result.OrderId))
				{
					this.otherOrdersSet.Add(result.OrderId);
				}
			}
			else
			{
				// A failed same-side request stops counting and restores the offsets saved before
				// it, so a request that never produced brackets does not leave the count waiting.
				if (this.requestId == orderRequestParameters.RequestId && orderRequestParameters.Side == this.positionSide)
				{
					this.remainingBracketsQuantity = null;

					if (orderRequestParameters.StopLoss != null)
					{
						this.initialStop = this.prevInitialStop;
					}

					if (this.adjustingScope == AdjustingScope.All && orderRequestParameters.TakeProfit != null)
					{
						this.initialTake = this.prevInitialTake;
					}
				}

				// A failed reversal request ends reversal mode, and the tracked side goes back to
				// the current position's side.
				if (this.isPositionReversingNow && this.reversePositionRequestId == orderRequestParameters.RequestId)
				{
					if (this.currentPosition != null)
					{
						this.positionSide = currentPosition.Side;
					}

					this.isPositionReversingNow = false;
				}
			}
		}

		/// <summary>
		/// Starts counting from zero when counting is off.
		/// </summary>
		private void IncreaseRemainingBracketQuantity(double quantity)
		{
			this.remainingBracketsQuantity ??= 0;
			this.remainingBracketsQuantity += quantity;

			this.Log($"Increase remaining quantity: {this.remainingBracketsQuantity}");
		}

		/// <summary>
		/// Matches on symbol and account only. Side and quantity are not checked.
		/// </summary>
		private bool IsOurPosition(Position position)
		{
			if (!this.symbol.IsSameAs(position.Symbol))
				return false;

			if (!this.account.Equals(position.Account))
				return false;

			return true;
		}

		/// <summary>
		/// Once PlaceOrder has returned, matching is by id. Before that, history can only be
		/// matched by symbol, account, type, side and an exactly equal quantity.
		/// </summary>
		private bool IsOurInitialOrder(IOrder order)
		{
			if (!string.IsNullOrEmpty(this.initialOrderId))
				return this.initialOrderId == order.Id;

			return this.symbol.IsSameAs(order.Symbol) &&
				   this.account.Equals(order.Account) &&
				   this.orderTypeId == order.OrderTypeId &&
				   this.positionSide == order.Side &&
				   Math.Abs(this.quantity - order.TotalQuantity) < double.Epsilon;
		}

		/// <summary>
		/// A bracket is a non-opening order on the opposite side of the same symbol and account. In
		/// StopLosses scope it must also be a stop-loss close. When OCO is allowed it must also
		/// carry a group id.
		/// </summary>
		private bool IsOurBracket(IOrder order)
		{
			if (order.OrderType.Behavior != OrderTypeBehavior.OpenPosition &&
				this.symbol.IsSameAs(order.Symbol) &&
				this.account.Equals(order.Account) &&
				this.positionSide != order.Side &&
				(this.adjustingScope == AdjustingScope.All || order.OrderType.Behavior == OrderTypeBehavior.CloseByStopLoss))
			{
				return !this.isOcoAllowed || !string.IsNullOrEmpty(order.GroupId);
			}

			return false;
		}

		/// <summary>
		/// Leaves out this strategy's own requests so its placements are not treated as user
		/// actions on the position.
		/// </summary>
		private bool TryGetRequestParameters(RequestParameters parameters, out OrderRequestParameters result)
		{
			result = null;

			if (!(parameters is OrderRequestParameters orderRequest))
				return false;

			if (orderRequest.SendingSource == SENDING_SOURCE)
				return false;

			if (!this.symbol.IsSameAs(orderRequest.Symbol))
				return false;

			if (!orderRequest.Account.Equals(this.account))
				return false;

			result = orderRequest;
			return true;
		}

		/// <summary>
		/// Decides whether brackets need merging, and records the ids of matching brackets as a
		/// side effect. Quantities are compared as exactly equal. For example, position 3 with one
		/// SL of 3 and one TP of 3 in different groups returns LinkOcoRequired.
		/// </summary>
		private AdjustingState FindAdjustingState(IList<Order> stops, IList<Order> takes, double quantity)
		{
			if (this.adjustingScope == AdjustingScope.StopLosses)
			{
				if (!stops.Any())
				{
					this.Log("Adjusting will be skipped because there are no SL orders");
					return AdjustingState.Skip;
				}

				// In StopLosses scope a single stop of the right size is enough, whatever takes
				// exist.
				if (stops.Count == 1 && Math.Abs(stops.First().RemainingQuantity - quantity) < double.Epsilon)
				{
					currentStopId = stops.First().Id;
					this.Log("Adjusting will be skipped because there is only one SL with correct quantity: " +
						stops.First().Symbol.FormatQuantity(stops.First().RemainingQuantity));

					return AdjustingState.Skip;
				}
			}
			else
			{
				if (!stops.Any() && !takes.Any())
				{
					this.Log("Adjusting will be skipped because there are no SL and TP");
					return AdjustingState.Skip;
				}

				if (stops.Count == 1 && !takes.Any() && Math.Abs(stops.First().RemainingQuantity - quantity) < double.Epsilon)
				{
					currentStopId = stops.First().Id;
					this.Log("Adjusting will be skipped because there is only SL with correct quantity: " +
						stops.First().Symbol.FormatQuantity(stops.First().RemainingQuantity));

					return AdjustingState.Skip;
				}

				if (!stops.Any() && takes.Count == 1 && Math.Abs(takes.First().RemainingQuantity - quantity) < double.Epsilon)
				{
					this.CurrentTakeId = takes.First().Id;
					this.Log("Adjusting will be skipped because there is only TP with correct quantity: " +
						takes.First().Symbol.FormatQuantity(takes.First().RemainingQuantity));

					return AdjustingState.Skip;
				}

				if(stops.Count == 1 && takes.Count == 1)
				{
					var stop = stops.First();
					var take = takes.First();
					if (Math.Abs(stop.RemainingQuantity - quantity) < double.Epsilon &&
						Math.Abs(take.RemainingQuantity - quantity) < double.Epsilon)
					{
						this.currentStopId = stop.Id;
						this.CurrentTakeId = take.Id;
						if (!string.IsNullOrEmpty(stop.GroupId) && !string.IsNullOrEmpty(take.GroupId) && stop.GroupId == take.GroupId)
						{
							this.Log("Adjusting will be skipped because OCO group with correct quantity already exists");
							return AdjustingState.Skip;
						}
						else
						{
							this.Log("Adjusting will be skipped, but link OCO required");
							return AdjustingState.LinkOcoRequired;
						}
					}
				}
			}

			this.Log("Adjusting required");
			return AdjustingState.AdjustingRequired;
		}

		/// <summary>
		/// Classifies opposite-side orders by price against the open price: for a long at 100, a
		/// sell at 95 is a stop. An order exactly at the open price, or with a NaN price, falls in
		/// neither list.
		/// </summary>
		private static IList<Order> FindStops(Position position, HashSet<string> existingOrders)
		{
			return Core.Instance.Orders.Where(
				o =>
					!existingOrders.Contains(o.Id) &&
					position.Symbol.IsSameAs(o.Symbol) &&
					o.Account.Equals(position.Account) &&
					o.Side != position.Side &&
					(o.Side == Side.Buy ? o.GetExecutionPrice() > position.OpenPrice : o.GetExecutionPrice() < position.OpenPrice)).ToList();
		}

		/// <summary>
		/// Mirror of FindStops: for a long at 100, a sell at 110 is a take.
		/// </summary>
		private static IList<Order> FindTakes(Position position, HashSet<string> existingOrders)
		{
			return Core.Instance.Orders.Where(
				o =>
					!existingOrders.Contains(o.Id) &&
					position.Symbol.IsSameAs(o.Symbol) &&
					o.Account.Equals(position.Account) &&
					o.Side != position.Side &&
					(o.Side == Side.Buy ? o.GetExecutionPrice() < position.OpenPrice : o.GetExecutionPrice() > position.OpenPrice)).ToList();
		}

		/// <summary>
		/// Cancels every tracked bracket and clears the ids.
		/// </summary>
		private void CancelCurrentBrackets()
		{
			if (!string.IsNullOrEmpty(this.currentStopId))
			{
				this.Log($"Position closed. Try cancel stop ({this.currentStopId})");
				this.CancelOrderById(this.currentStopId);
				this.currentStopId = null;
			}

			if (this.currentTakesIds.Any())
			{
				this.Log($"Position closed. Try cancel {this.currentTakesIds.Count} takes");

				foreach (var orderId in this.currentTakesIds)
				{
					this.CancelOrderById(orderId);
				}

				this.CurrentTakeId = null;
			}
		}

		/// <summary>
		/// Does nothing when the order can no longer be found.
		/// </summary>
		private void CancelOrderById(string orderId)
		{
			Core.GetOrderById(orderId, this.symbol?.ConnectionId)?.Cancel(SENDING_SOURCE);
		}

		/// <summary>
		/// Tracked orders may not be visible yet right after placement, so it polls every 100 ms
		/// for up to five seconds until the stop and every take are found.
		/// </summary>
		private void TryLinkOCO()
		{
			if(string.IsNullOrEmpty(this.currentStopId) || !this.currentTakesIds.Any())
				return;

			IOrder stopLoss = null;
			var takesIds = this.currentTakesIds.ToList();
			var takes = new List<IOrder>();


			this.Log("Try link OCO. Stop id: " + this.currentStopId + ", Takes ids: " + string.Join(", ", takesIds));
			var tokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(5));
			do
			{
				takes.Clear();
				foreach (var orderId in takesIds)
				{
					var take = Core.Instance.GetOrderById(orderId, this.currentPosition.ConnectionId);
					if(take != null)
					{
						takes.Add(take);
					}
				}

				stopLoss ??= Core.Instance.GetOrderById(this.currentStopId, this.currentPosition.ConnectionId);

				Task.Delay(100, tokenSource.Token).Wait(tokenSource.Token);
			}
			while ((stopLoss == null || takes.Count < takesIds.Count) && tokenSource.IsCancellationRequested == false); // Waiting while orders are submitting and refreshing.

			// Linking is skipped when an order is still missing, when the stop size differs from
			// the takes' total (a stop of 3 against takes of 1 and 2 passes), or when all orders
			// already share the stop's group.
			if (stopLoss == null || takes.Count < takesIds.Count ||
				Math.Abs(stopLoss.TotalQuantity - takes.Sum(t => t.TotalQuantity)) > double.Epsilon ||
				(!string.IsNullOrEmpty(stopLoss.GroupId) && takes.All(t => t.GroupId == stopLoss.GroupId)))
			{
				this.Log("OCO linking skipped");
				return;
			}

			// Sends the takes and the stop together as one group.
			Core.Instance.SendCustomRequest(
				this.currentPosition.ConnectionId, new LinkOCORequestParameters
				{
					OrdersToLink = new List<IOrder>(takes) { stopLoss }
				});
		}

		/// <summary>
		/// Moves one bracket to the new position side. It measures the bracket's tick distance from
		/// the old open price, applies that distance to the new open price, rounds to tick size,
		/// and flips the side while keeping the remaining quantity.
		/// </summary>
		private string ReverseBracket(string orderId)
		{
			this.Log("Reverse bracket " + orderId + "...");

			if (this.symbol == null)
			{
				this.Log("Symbol is null", StrategyLoggingLevel.Error);
				return null;
			}

			var order = Core.GetOrderById(orderId, this.symbol.ConnectionId);
			if (order == null)
			{
				this.Log("Can't find order by id " + orderId, StrategyLoggingLevel.Error);
				return null;
			}

			var executionPrice = order.GetExecutionPrice();
			if(double.IsNaN(executionPrice))
			{
				this.Log($"Can't get execution price for order {order}");
				return null;
			}

			var orderTicks = this.symbol.CalculateTicks(executionPrice, this.reversePositionPrice);
			var positionExecutionPrice = this.symbol.CalculatePrice(this.currentPosition.OpenPrice, orderTicks);
			var graduatedPrice = this.symbol.RoundPriceToTickSize(positionExecutionPrice, double.NaN);

			var requestParameters = new PlaceOrderRequestParameters(order)
			{
				Side = order.Side == Side.Buy ? Side.Sell : Side.Buy,
				Quantity = order.RemainingQuantity,
				SendingSource = SENDING_SOURCE,
			};
			requestParameters.SetExecutionPrice(graduatedPrice);

			// A failed cancel is only logged; the new bracket is still placed.
			var cancelResult = order.Cancel(SENDING_SOURCE);
			if (cancelResult.Status != TradingOperationResultStatus.Success)
			{
				this.Log($"Cancel order error: {cancelResult.Message}. Order {order}", StrategyLoggingLevel.Error);
			}

			this.Log($"Place new bracket {requestParameters}");
			var result = Core.PlaceOrder(requestParameters);

			if (result.Status == TradingOperationResultStatus.Success)
			{
				this.Log("Bracket placed successfully. " + result.OrderId);
			}
			else
			{
				this.Log($"Place order error: {result.Message}. Parameters {requestParameters}", StrategyLoggingLevel.Error);
			}

			// Returns the new order id, or null when the order or its price could not be found; a
			// failed placement returns whatever id the result carries.
			return result.OrderId;
		}

		/// <summary>
		/// Cancels the given orders, then polls every 100 ms for up to five seconds until none of
		/// their ids remain in the order list. Errors are logged and not rethrown.
		/// </summary>
		private void CancelOrdersAndWait(IList<Order> orders, string sendingSource)
		{
			var ids = new HashSet<string>(orders.Select(o => o.Id));
			this.Log("Cancel orders: " + string.Join(", ", ids));
			var tokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(5));

			try
			{
				foreach (var order in orders)
				{
					order.Cancel(sendingSource);
				}

				while (!tokenSource.IsCancellationRequested)
				{
					Task.Delay(100, tokenSource.Token).Wait(tokenSource.Token);

					if (Core.Instance.Orders.All(o => !ids.Contains(o.Id)))
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				this.Log(ex.GetFullMessageRecursive(), StrategyLoggingLevel.Error);
			}
		}

		/// <summary>
		/// The descriptions are the texts shown in the "Apply to" selector.
		/// </summary>
		private enum AdjustingScope
		{
			[Description("SL/TP (server-side OCO)")]
			All,

			[Description("SL only (local OCO)")]
			StopLosses
		}

		/// <summary>
		/// Result of FindAdjustingState that CheckIfAdjustingRequired branches on.
		/// </summary>
		private enum AdjustingState
		{
			Skip, LinkOcoRequired, AdjustingRequired
		}
	}
}
