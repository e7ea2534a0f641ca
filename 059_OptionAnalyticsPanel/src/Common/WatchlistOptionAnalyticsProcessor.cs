/*
 * Tracks real fills for the legs of watchlist option strategies and keeps platform synthetics in
 * step with the strategy groups. Each leg request is keyed by its UniqueIdHash, which is also sent
 * as the order comment. Trades whose comment matches a key go to that leg's tracker, either live
 * through the TradeAdded handler attached by LoadProcessor or by replaying history from
 * LoadTrades. Placing, replacing or removing a strategy rebuilds the synthetics named after each
 * group. The Settings property saves and restores both the paper manager settings and each leg's
 * comment.
 */
using a;
using global::OptionAnalyticsPanel.Business;
using global::OptionAnalyticsPanel.Business.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace OptionAnalyticsPanel.Common
{
	internal class WatchlistOptionAnalyticsProcessor : OptionAnalyticsProcessor, ICustomizable
	{
		private const string StrategiesGroupName = "Option Watchlist Strategies";
		protected Dictionary<string, string> commentsById = new Dictionary<string, string>();
		/// <summary>
		/// Per-leg fill trackers keyed by request UniqueIdHash; a trade reaches a tracker only when
		/// its comment equals the key.
		/// </summary>
		protected Dictionary<string, TradeStatisticsAdditionalInfo> legTrackers;

		public WatchlistOptionAnalyticsProcessor(PaperRequestManager manager) : base(manager)
		{
			legTrackers = new Dictionary<string, TradeStatisticsAdditionalInfo>();
		}

		/// <summary>
		/// Places the leg as a real order. The quantity is made positive, so a TradingQuantity of
		/// -2 becomes 2. UniqueIdHash is the order comment, so the resulting trades route back to
		/// this leg's tracker.
		/// </summary>
		internal override void TransaqPaper(PaperModifyRequest request, bool reverse)
		{
			if (request.Account == null)
			{
				throw new ArgumentNullException(ax.쓢쓌(), ax.쓴쒸());
			}
			var parameters = new PlaceOrderRequestParameters(request)
			{
				Account = request.Account,
				Quantity = Math.Abs(request.TradingQuantity),
				Comment = request.UniqueIdHash,
				SendingSource = ax.쓴쒋(),
			};
			if (reverse)
			{
				// Reverse flips whatever side the parameters were built with, e.g. Buy becomes
				// Sell.
				parameters.Side = parameters.Side == Side.Buy ? Side.Sell : Side.Buy;
			}
			Core.Instance.PlaceOrder(parameters);
		}

		internal override void ClearStrategyGroups()
		{
			base.ClearStrategyGroups();
			// Zeroing every tracker before the full history replay makes the counts rebuild rather
			// than double.
			foreach (var tracker in legTrackers.Values)
			{
				tracker.Reset();
			}
			foreach (var trade in LoadTrades())
			{
				ProcessTrade(trade);
			}
		}

		protected override void OnCallAddPaper(PaperModifyRequest request)
		{
			base.OnCallAddPaper(request);
			// Creates the tracker on first use. It is then reset before the replay, so adding the
			// same leg again does not count its trades twice.
			if (!legTrackers.TryGetValue(request.UniqueIdHash, out var tracker))
			{
				legTrackers[request.UniqueIdHash] = tracker = new TradeStatisticsAdditionalInfo(request.UniqueIdHash, string.Empty);
			}
			tracker.Reset();
			foreach (var trade in LoadTrades())
			{
				// A trade without a comment cannot belong to any leg.
				if (string.IsNullOrEmpty(trade.Comment))
				{
					continue;
				}
				if (tracker.Id.Equals(trade.Comment))
				{
					tracker.AddTrade(trade);
				}
			}
		}

		protected override void OnCallRemovePaper(PaperModifyRequest request)
		{
			base.OnCallRemovePaper(request);
			legTrackers.Remove(request.UniqueIdHash);
		}

		public IList<SettingItem> Settings
		{
			get
			{
				var settings = new List<SettingItem>();
				// The setter looks these groups up by the same names, so both sides must use
				// matching names.
				settings.Add(new SettingItemGroup(ax.쓗(), PaperManager.Settings, 0) { VisibilityMode = VisibilityMode.HiddenInAutomated });
				var comments = legTrackers.Values.Select(x => (SettingItem)new SettingItemString(x.Id, x.Comment, 0)).ToList();
				settings.Add(new SettingItemGroup(ax.쓴쒆(), comments, 0) { VisibilityMode = VisibilityMode.HiddenInAutomated });
				return settings;
			}
			set
			{
				if (value.GetItemByName(ax.쓗()) is SettingItemGroup paperGroup)
				{
					PaperManager.Settings = paperGroup.Value as List<SettingItem>;
				}
				if (value.GetItemByName(ax.쓴쒆()) is SettingItemGroup commentsGroup)
				{
					// Replaces the whole map with new trackers that hold only the stored comments;
					// fill data returns only as trades are processed later.
					legTrackers = (commentsGroup.Value as IList<SettingItem>)?.Select(x => new TradeStatisticsAdditionalInfo(x.Name, x.Value.ToString())).ToDictionary(x => x.Id, x => x);
				}
			}
		}

		internal void LoadProcessor()
		{
			Core.Instance.TradeAdded += OnTradeAdded;
		}

		internal void ResetProcessor()
		{
			Core.Instance.TradeAdded -= OnTradeAdded;
		}

		internal void PlaceStrategy(string groupId)
		{
			// An unknown group id is ignored.
			if (!StrategyGroupsByIDs.TryGetValue(groupId, out var group))
			{
				return;
			}
			foreach (var request in group.Requests)
			{
				// Old trackers for these legs are dropped before a new trading id is assigned.
				legTrackers.Remove(request.UniqueIdHash);
			}
			group.SetTradingTempId(Guid.NewGuid().ToString().Substring(0, 20));
			var copies = group.Requests.Select(x => new PaperModifyRequest(x)).ToList();
			foreach (var request in copies)
			{
				request.StrategyTradingId = group.TradingTempId;
				// Trackers exist before any order is sent, so fills that arrive during placement
				// are not discarded by ProcessTrade.
				if (!legTrackers.TryGetValue(request.UniqueIdHash, out _))
				{
					legTrackers[request.UniqueIdHash] = new TradeStatisticsAdditionalInfo(request.UniqueIdHash, string.Empty);
				}
			}
			foreach (var request in copies)
			{
				ProcessRequestManageProcess(request, OA_PaperSendOrderToAPIMethods.Real);
			}
			// The synthetic name contains TradingTempId, so the synthetics are refreshed after it
			// changes.
			SyncSynthetics(null);
		}

		/// <summary>
		/// Never returns null. A missing id gets an empty tracker, which later trades with that
		/// comment will fill.
		/// </summary>
		internal TradeStatisticsAdditionalInfo GetRowForRequest(string id)
		{
			if (!legTrackers.TryGetValue(id, out var tracker))
			{
				legTrackers[id] = tracker = new TradeStatisticsAdditionalInfo(id, string.Empty);
			}
			return tracker;
		}

		private void OnTradeAdded(Trade trade)
		{
			ProcessTrade(trade);
		}

		private void ProcessTrade(Trade trade)
		{
			if (string.IsNullOrEmpty(trade.Comment))
			{
				return;
			}
			if (!legTrackers.TryGetValue(trade.Comment, out var tracker))
			{
				return;
			}
			tracker.AddTrade(trade);
		}

		private IList<Trade> RequestTrades(Connection connection, CancellationToken token)
		{
			var core = Core.Instance;
			// Covers the span from terminal start to now, on a single connection.
			var parameters = new TradesHistoryRequestParameters()
			{
				From = Core.Instance.TimeUtils.StartTerminalDateTimeUtc,
				To = Core.Instance.TimeUtils.DateTimeUtcNow,
				CancellationToken = token,
			};
			return core.GetTrades(parameters, connection.Id);
		}

		private IList<Trade> LoadTrades()
		{
			IList<Trade> trades = new List<Trade>();
			// With no active connection, or after a logged failure, the result is an empty list.
			// The request is limited to 60 seconds.
			if (ActiveSymbol?.Connection == null)
			{
				return trades;
			}
			try
			{
				var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(60));
				trades = RequestTrades(ActiveSymbol.Connection, cancellation.Token);
			}
			catch (Exception e)
			{
				Core.Instance.Loggers.Log(e, ax.쓴쒱());
			}
			return trades;
		}

		internal override void ReplaceStrategy(string groupId, IList<PaperModifyRequest> requests)
		{
			base.ReplaceStrategy(groupId, requests);
			SyncSynthetics(null);
		}

		internal override void RemoveStrategy(string groupId)
		{
			base.RemoveStrategy(groupId);
			SyncSynthetics(groupId);
		}

		private void SyncSynthetics(string removedGroupId = null)
		{
			try
			{
				// Builds one synthetic per group. Each leg supplies its symbol, its quantity as
				// both coefficient and trade ratio, and its UniqueIdHash as the trade comment. A
				// synthetic with the same name is reused; otherwise one is created in the
				// strategies group and added. Errors are logged, not thrown.
				var synthetics = new Dictionary<string, Synthetic>();
				foreach (var group in StrategyGroupsByIDs.Values)
				{
					var name = GetStrategySyntheticName(group);
					var items = new List<SyntheticItem>();
					foreach (var request in group.Requests)
					{
						items.Add(new SyntheticItem { Symbol = request.Symbol, Coefficient = request.Quantity, TradeRatio = request.Quantity, TradeComment = request.UniqueIdHash });
					}
					var existing = Core.Instance.Synthetics.FirstOrDefault(x => x.Name == name);
					if (existing != null)
					{
						bool changed = true;
						if (existing.Items.Count != items.Count)
						{
							changed = true;
						}
						else
						{
							for (int k = 0; k < existing.Items.Count; k++)
							{
								if (existing.Items[k].Symbol != items[k].Symbol || existing.Items[k].Coefficient != items[k].Coefficient)
								{
									changed = true;
									break;
								}
							}
						}
						if (changed)
						{
							existing.Reinitialize(items);
						}
						synthetics[name] = existing;
					}
					else
					{
						var synthetic = new Synthetic(name, SyntheticPriceModifierType.Chain, items);
						synthetic.RenameGroup(ax.쓴쓩());
						Core.Instance.AddSynthetic(synthetic);
						synthetics[name] = synthetic;
					}
				}
				var toRemove = new List<Synthetic>();
				foreach (var synthetic in Core.Instance.Synthetics.Where(x => x.Group?.GroupName == ax.쓴쓩()))
				{
					// The removed group id is framed by the same text pieces as in
					// GetStrategySyntheticName, so only that group's synthetic matches this
					// suffix.
					if (synthetic.Name.EndsWith(ax.쓴쒅() + removedGroupId + ax.쓴쓭()))
					{
						toRemove.Add(synthetic);
					}
				}
				foreach (var synthetic in toRemove)
				{
					Core.Instance.RemoveSynthetic(synthetic);
				}
			}
			catch (Exception e)
			{
				Core.Instance.Loggers.Log(e);
			}
		}

		public string GetStrategySyntheticName(TradingTempOrderGroup group)
		{
			// The group id comes last, which lets RemoveStrategy find the synthetic by suffix
			// alone, whatever its strategy name or trading id.
			return $"{ax.쓴쒖()}{group.StrategyName}{ax.쓴쓶()}{group.TradingTempId}{ax.쓴쒅()}{group.GroupId}{ax.쓴쓭()}";
		}
	}
}
