/*
 * Polls the platform's positions once a second and raises PnL-target and time-in-trade alerts
 * against alert lists read from application settings. Each tick rebuilds a per-position cache of
 * current and previous PnL. It then reloads the two alert containers when they are missing or
 * every ReloadInterval ticks, and tests each checked alert against each cached position with the
 * same symbol. A fired alert enters TriggeredAlertsCache, which blocks it until its popup's cancel
 * or flatten handler removes it. The timer starts on construction; Subscribe must be called
 * separately to receive position-added events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;

namespace Zalvimex.PNL_Alert_FREE
{
    internal class PnlAlertManager
    {
        /// <summary>
        /// Held by both UpdatePnlCache and OnPositionAdded, so a position-added event cannot touch
        /// a cache entry while the cache is being rebuilt and swapped.
        /// </summary>
        private object syncRoot = new object();
        /// <summary>
        /// Number of timer ticks between settings reloads while AllowAutoUpdate is true. With the
        /// one-second period this is about five seconds.
        /// </summary>
        private const int ReloadInterval = 5;
        private readonly System.Threading.Timer timer;

        private TradingPlatform.BusinessLayer.Utils.PnlAlertsContainer alertsContainer;
        private TradingPlatform.BusinessLayer.Utils.TimeInTradeContainer timeInTradeContainer;
        /// <summary>
        /// Alerts that have fired and whose popup has not yet been answered. Every scan skips an
        /// alert that is in this list.
        /// </summary>
        private System.Collections.Generic.List<TradingPlatform.BusinessLayer.Utils.ITriggerItem> triggeredAlertsCache;
        /// <summary>
        /// Time-in-trade alerts dismissed with cancel, keyed by position unique id. They stay
        /// silenced for that position until its unique id changes or the alert leaves the
        /// container.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<TradingPlatform.BusinessLayer.Utils.ITriggerItem>> triggedTimeTradeAlertsForPosition;
        private System.Collections.Generic.Dictionary<string, PnLAlerts.PnLAlertInstance> pnlCache;
        /// <summary>
        /// When false, settings are read only while a container is still null, and the tick counter
        /// does not advance.
        /// </summary>
        private bool allowAutoUpdate;

        public TradingPlatform.BusinessLayer.Utils.PnlAlertsContainer AlertsContainer
        {
            get
            {
                return alertsContainer;
            }
            internal set
            {
                alertsContainer = value;
            }
        }

        public TradingPlatform.BusinessLayer.Utils.TimeInTradeContainer TimeInTradeContainer
        {
            get
            {
                return timeInTradeContainer;
            }
            internal set
            {
                timeInTradeContainer = value;
            }
        }

        public System.Collections.Generic.List<TradingPlatform.BusinessLayer.Utils.ITriggerItem> TriggeredAlertsCache
        {
            get
            {
                return triggeredAlertsCache;
            }
            private set
            {
                triggeredAlertsCache = value;
            }
        }

        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<TradingPlatform.BusinessLayer.Utils.ITriggerItem>> TriggedTimeTradeAlertsForPosition
        {
            get
            {
                return triggedTimeTradeAlertsForPosition;
            }
            private set
            {
                triggedTimeTradeAlertsForPosition = value;
            }
        }

        public System.Collections.Generic.Dictionary<string, PnLAlerts.PnLAlertInstance> PnlCache
        {
            get
            {
                return pnlCache;
            }
            private set
            {
                pnlCache = value;
            }
        }

        public bool AllowAutoUpdate
        {
            get
            {
                return allowAutoUpdate;
            }
            set
            {
                allowAutoUpdate = value;
            }
        }

        private long reloadCounter;

        private static PnlAlertManager instance;

        /// <summary>
        /// The instance is created on first access. Its constructor starts the polling timer, so
        /// the first touch of Instance starts the alert checks.
        /// </summary>
        public static PnlAlertManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PnlAlertManager();
                }
                return instance;
            }
        }

        public PnlAlertManager()
        {
            PnlCache = new System.Collections.Generic.Dictionary<string, PnLAlerts.PnLAlertInstance>();
            TriggedTimeTradeAlertsForPosition = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<TradingPlatform.BusinessLayer.Utils.ITriggerItem>>();
            TriggeredAlertsCache = new System.Collections.Generic.List<TradingPlatform.BusinessLayer.Utils.ITriggerItem>();
            AllowAutoUpdate = true;

            reloadCounter = 0L;
            // The first tick fires immediately, then every 10,000,000 ticks, which is one second.
            // Callbacks run on thread-pool threads.
            timer = new System.Threading.Timer(OnTimerTick, null, System.TimeSpan.Zero, new System.TimeSpan(10000000L));
        }

        internal void Subscribe()
        {
            // Without this call OnPositionAdded never runs, so position-added events never reset a
            // position's time-in-trade clock.
            TradingPlatform.BusinessLayer.Core.Instance.PositionAdded += new System.Action<TradingPlatform.BusinessLayer.Position>(OnPositionAdded);
        }

        /// <summary>
        /// Handles a position reported as added that already has a cache entry whose unique id
        /// differs, for example because its open price or quantity changed. In that case the
        /// entry's LastUpdatedTime is reset to now. UpdatePnlCache carries that timestamp into the
        /// rebuilt entry, so the time-in-trade clock restarts for the changed position. An unknown
        /// Id, or a unique id that has not changed, leaves the cache untouched.
        /// </summary>
        private void OnPositionAdded(TradingPlatform.BusinessLayer.Position position)
        {
            lock (syncRoot)
            {
                if (PnlCache.ContainsKey(position.Id))
                {
                    PnLAlerts.PnLAlertInstance pnlItem = PnlCache[position.Id];
                    if (GetPositionUniqueId(position) != pnlItem.UniquieId)
                    {
                        pnlItem.LastUpdatedTime = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow;
                        return;
                    }
                }
            }
        }

        private void OnTimerTick(object state)
        {
            // The cache is refreshed first. With no positions the tick ends here, so settings are
            // neither loaded nor counted.
            UpdatePnlCache();
            if (PnlCache.Count <= 0)
            {
                return;
            }
            // Short-circuit: the counter advances only while AllowAutoUpdate is true. Example:
            // with the counter at 4, the next tick makes it 5, reload becomes true, both
            // containers are reloaded and the counter returns to 0.
            bool reload = AllowAutoUpdate && ++reloadCounter >= ReloadInterval;
            if (AlertsContainer == null || reload)
            {
                // A setting that is missing or of another type keeps the current container, which
                // may stay null. The counter is reset either way.
                object settingValue = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.GetSettingValue(Resources.StringTable.쒵());
                if (settingValue is TradingPlatform.BusinessLayer.Utils.PnlAlertsContainer pnlAlertsContainer)
                {
                    AlertsContainer = pnlAlertsContainer;
                }
                reloadCounter = 0L;
            }
            if (TimeInTradeContainer == null || reload)
            {
                object timeInTradeSettingValue = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.GetSettingValue(Resources.StringTable.쓢());
                if (timeInTradeSettingValue is TradingPlatform.BusinessLayer.Utils.TimeInTradeContainer timeInTradeContainer)
                {
                    TimeInTradeContainer = timeInTradeContainer;
                }
                reloadCounter = 0L;
            }
            if (AlertsContainer?.PnlAlerts != null)
            {
                TradingPlatform.BusinessLayer.Utils.PnlAlertItem[] pnlAlerts = AlertsContainer.PnlAlerts;
                for (int i = 0; i < pnlAlerts.Length; i++)
                {
                    TradingPlatform.BusinessLayer.Utils.PnlAlertItem alert = pnlAlerts[i];
                    if (!alert.IsChecked || alert.Symbol == null || TriggeredAlertsCache.Contains(alert))
                    {
                        continue;
                    }
                    // An alias symbol is replaced by the symbol the core returns for its create
                    // info, and the result is stored on the alert before it is compared with
                    // position symbols.
                    if (alert.Symbol.State == BusinessObjectState.Alias)
                    {
                        alert.Symbol = TradingPlatform.BusinessLayer.Core.Instance.GetSymbol(alert.Symbol.CreateInfo());
                    }
                    foreach (PnLAlerts.PnLAlertInstance pnlItem in PnlCache.Values)
                    {
                        if (!alert.Symbol.IsSameAs(pnlItem.Position.Symbol))
                        {
                            continue;
                        }
                        bool triggered = false;
                        // A target fires only when PnL crosses it between two distinct values, not
                        // merely when PnL is beyond it. For a target of 100, PrevPnl 95 with
                        // CurrentPnl 102 fires, while PrevPnl 101 with CurrentPnl 104 does not.
                        // For a target of -50, PrevPnl -40 with CurrentPnl -55 fires. A target of
                        // exactly zero never fires.
                        if (alert.TargetValue > 0.0)
                        {
                            triggered = pnlItem.PrevPnl < alert.TargetValue && alert.TargetValue <= pnlItem.CurrentPnl;
                        }
                        else if (alert.TargetValue < 0.0)
                        {
                            triggered = pnlItem.PrevPnl > alert.TargetValue && alert.TargetValue >= pnlItem.CurrentPnl;
                        }
                        if (!triggered)
                        {
                            continue;
                        }
                        if (alert.Symbol.State == BusinessObjectState.Alias)
                        {
                            alert.Symbol = TradingPlatform.BusinessLayer.Core.Instance.GetSymbol(alert.Symbol.CreateInfo());
                        }
                        TriggeredAlertsCache.Add(alert);
                        // Writes the container back to the setting it came from, including any
                        // symbol resolved from an alias above.
                        TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.SetSettingValue(Resources.StringTable.쒵(), AlertsContainer);
                        // The handlers capture this alert and this tick's cache entry. Flattening
                        // later therefore uses that position's account even after the cache has
                        // been replaced.
                        AlertMessageItem messageItem = new AlertMessageItem
                        {
                            Text = Resources.StringTable.쓀() + alert.Symbol?.QuotingCurrency?.FormatPrice(alert.TargetValue) + Resources.StringTable.쓴(),
                            OnCancelHandler = () => ResetAlert(alert),
                            OnFlattenHandler = () => FlattenPosition(alert, pnlItem.Position.Account)
                        };
                        ShowMessages(new AlertMessageItem[1] { messageItem });
                    }
                }
            }
            if (TimeInTradeContainer?.TimeInTradeItems == null)
            {
                return;
            }
            TradingPlatform.BusinessLayer.Utils.TimeInTradeItem[] timeInTradeItems = TimeInTradeContainer.TimeInTradeItems;
            for (int j = 0; j < timeInTradeItems.Length; j++)
            {
                TradingPlatform.BusinessLayer.Utils.TimeInTradeItem item = timeInTradeItems[j];
                if (!item.IsChecked || item.Symbol == null || TriggeredAlertsCache.Contains(item))
                {
                    continue;
                }
                if (item.Symbol.State == BusinessObjectState.Alias)
                {
                    item.Symbol = TradingPlatform.BusinessLayer.Core.Instance.GetSymbol(item.Symbol.CreateInfo());
                }
                foreach (PnLAlerts.PnLAlertInstance pnlItem in PnlCache.Values)
                {
                    if (!item.Symbol.IsSameAs(pnlItem.Position.Symbol))
                    {
                        continue;
                    }
                    // A time-in-trade alert that was cancelled for this exact position state is
                    // not raised for that position again.
                    if (TriggedTimeTradeAlertsForPosition.ContainsKey(pnlItem.UniquieId))
                    {
                        if (TriggedTimeTradeAlertsForPosition[pnlItem.UniquieId].Contains(item))
                        {
                            continue;
                        }
                    }
                    // Time in trade counts from the later of the alert's activation and the
                    // position's last reset. Example: activated at 0 s, position reset at 300 s
                    // and now 420 s gives 120 s, so with TimeInSeconds 300 nothing fires yet.
                    System.TimeSpan timeSpan = item.ActivatedTime.Ticks > pnlItem.LastUpdatedTime.Ticks
                        ? TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow - item.ActivatedTime
                        : TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow - pnlItem.LastUpdatedTime;
                    if (timeSpan.TotalSeconds < item.TimeInSeconds)
                    {
                        continue;
                    }
                    bool directionMatches = false;
                    // Both matches any PnL. Profit needs CurrentPnl above zero and Loss needs it
                    // below zero, so a position at exactly zero matches only Both.
                    switch (item.PLDirection)
                    {
                        case TradingPlatform.BusinessLayer.Utils.TimeInTradePlDirection.Both:
                            directionMatches = true;
                            break;
                        case TradingPlatform.BusinessLayer.Utils.TimeInTradePlDirection.Profit:
                            directionMatches = pnlItem.CurrentPnl > 0.0;
                            break;
                        case TradingPlatform.BusinessLayer.Utils.TimeInTradePlDirection.Loss:
                            directionMatches = pnlItem.CurrentPnl < 0.0;
                            break;
                    }
                    if (directionMatches)
                    {
                        TriggeredAlertsCache.Add(item);
                        TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.SetSettingValue(Resources.StringTable.쓢(), TimeInTradeContainer);
                        AlertMessageItem timeInTradeMessageItem = new AlertMessageItem
                        {
                            Text = Resources.StringTable.쒇() + item.Symbol.Name + Resources.StringTable.쑻(),
                            OnCancelHandler = () =>
                            {
                                // Cancelling re-arms the alert and also records it against this
                                // position's unique id, so it stays silent for that position until
                                // the id changes. Flattening only re-arms it.
                                ResetAlert(item);
                                if (!TriggedTimeTradeAlertsForPosition.ContainsKey(pnlItem.UniquieId))
                                {
                                    TriggedTimeTradeAlertsForPosition[pnlItem.UniquieId] = new System.Collections.Generic.List<TradingPlatform.BusinessLayer.Utils.ITriggerItem>();
                                }
                                TriggedTimeTradeAlertsForPosition[pnlItem.UniquieId].Add(item);
                            },
                            OnFlattenHandler = () => FlattenPosition(item, pnlItem.Position.Account),
                            CustomCancelButtonText = TradingPlatform.BusinessLayer.loc.key(Resources.StringTable.쒁())
                        };
                        ShowMessages(new AlertMessageItem[1] { timeInTradeMessageItem });
                    }
                }
            }
        }

        /// <summary>
        /// Resolves an alias account, then starts the flatten for the alert's symbol on that
        /// account in a thread-pool task that is not awaited. The alert is removed from
        /// TriggeredAlertsCache right away so it can fire again, without waiting for the flatten to
        /// finish or succeed.
        /// </summary>
        private void FlattenPosition(TradingPlatform.BusinessLayer.Utils.ITriggerItem item, TradingPlatform.BusinessLayer.Account account)
        {
            if (account.State == BusinessObjectState.Alias)
            {
                account = TradingPlatform.BusinessLayer.Core.Instance.GetAccount(account.CreateInfo());
            }
            Task.Run(() => TradingPlatform.BusinessLayer.Core.Instance.AdvancedTradingOperations.Flatten(item.Symbol, account, Resources.StringTable.쓮()));
            System.Collections.Generic.List<TradingPlatform.BusinessLayer.Utils.ITriggerItem> triggeredAlertsCache = TriggeredAlertsCache;
            if (triggeredAlertsCache != null)
            {
                triggeredAlertsCache.Remove(item);
            }
        }

        /// <summary>
        /// Re-arms an alert by removing it from TriggeredAlertsCache. Removing an item that is not
        /// in the list has no effect.
        /// </summary>
        private void ResetAlert(TradingPlatform.BusinessLayer.Utils.ITriggerItem item)
        {
            System.Collections.Generic.List<TradingPlatform.BusinessLayer.Utils.ITriggerItem> triggeredAlertsCache = TriggeredAlertsCache;
            if (triggeredAlertsCache != null)
            {
                triggeredAlertsCache.Remove(item);
            }
        }

        /// <summary>
        /// Builds fresh dictionaries from the core's current positions and swaps them in under
        /// syncRoot. Positions that have closed therefore drop out of both the PnL cache and the
        /// silenced time-in-trade lists.
        /// </summary>
        private void UpdatePnlCache()
        {
            lock (syncRoot)
            {
                System.Collections.Generic.Dictionary<string, PnLAlerts.PnLAlertInstance> newPnlCache = new System.Collections.Generic.Dictionary<string, PnLAlerts.PnLAlertInstance>();
                System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<TradingPlatform.BusinessLayer.Utils.ITriggerItem>> newTriggerItems = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<TradingPlatform.BusinessLayer.Utils.ITriggerItem>>();
                foreach (TradingPlatform.BusinessLayer.Position position in TradingPlatform.BusinessLayer.Core.Instance.Positions)
                {
                    if (!newPnlCache.ContainsKey(position.Id))
                    {
                        newPnlCache[position.Id] = new PnLAlerts.PnLAlertInstance();
                    }
                    PnLAlerts.PnLAlertInstance pnlItem = newPnlCache[position.Id];
                    pnlItem.Position = position;
                    pnlItem.UniquieId = GetPositionUniqueId(position);
                    // Net PnL is preferred and gross PnL is the fallback, each rounded to its
                    // asset's precision; for example, 101.2345 at precision 2 becomes 101.23. If
                    // neither value is usable, CurrentPnl keeps whatever the new instance holds.
                    if (position.NetPnL != null && !double.IsNaN(position.NetPnL.Value))
                    {
                        pnlItem.CurrentPnl = System.Math.Round(position.NetPnL.Value, position.NetPnL.Asset.Precision);
                    }
                    else if (position.GrossPnL != null && !double.IsNaN(position.GrossPnL.Value))
                    {
                        pnlItem.CurrentPnl = System.Math.Round(position.GrossPnL.Value, position.GrossPnL.Asset.Precision);
                    }
                    if (PnlCache.ContainsKey(position.Id))
                    {
                        PnLAlerts.PnLAlertInstance cachedItem = PnlCache[position.Id];
                        // PrevPnl holds the last different value, not the previous tick's.
                        // Example: ticks reading 95, 95 and 102 give PrevPnl 95 on the third tick,
                        // so a crossing spread over unchanged ticks is still detected.
                        if (pnlItem.CurrentPnl != cachedItem.CurrentPnl)
                        {
                            pnlItem.PrevPnl = cachedItem.CurrentPnl;
                        }
                        else
                        {
                            pnlItem.PrevPnl = cachedItem.PrevPnl;
                        }
                        // An existing position keeps its cached timestamp, including any reset
                        // made by OnPositionAdded. A position seen for the first time starts its
                        // time-in-trade clock now.
                        if (pnlItem.LastUpdatedTime.Ticks != cachedItem.LastUpdatedTime.Ticks)
                        {
                            pnlItem.LastUpdatedTime = cachedItem.LastUpdatedTime;
                        }
                    }
                    else
                    {
                        pnlItem.LastUpdatedTime = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow;
                    }
                    // Only ids that were already silenced carry over. Their list is rebuilt from
                    // items still present in the time-in-trade container, and is left empty if
                    // that container is null.
                    if (!TriggedTimeTradeAlertsForPosition.ContainsKey(pnlItem.UniquieId))
                    {
                        continue;
                    }
                    newTriggerItems[pnlItem.UniquieId] = new System.Collections.Generic.List<TradingPlatform.BusinessLayer.Utils.ITriggerItem>();
                    if (TimeInTradeContainer == null)
                    {
                        continue;
                    }
                    foreach (TradingPlatform.BusinessLayer.Utils.ITriggerItem item in TriggedTimeTradeAlertsForPosition[pnlItem.UniquieId])
                    {
                        if (TimeInTradeContainer.TimeInTradeItems.Contains(item))
                        {
                            newTriggerItems[pnlItem.UniquieId].Add(item);
                        }
                    }
                }
                PnlCache = newPnlCache;
                TriggedTimeTradeAlertsForPosition = newTriggerItems;
            }
        }

        private string GetPositionUniqueId(TradingPlatform.BusinessLayer.Position position)
        {
            // Joins the position Id, symbol Id, account Id, open price and quantity with one
            // separator. The same position Id therefore yields a new unique id after its open
            // price or quantity changes.
            return $"{position.Id}{Resources.StringTable.쓺()}{position.Symbol.Id}{Resources.StringTable.쓺()}{position.Account.Id}{Resources.StringTable.쓺()}{position.OpenPrice}{Resources.StringTable.쓺()}{position.Quantity}";
        }

        private void ShowMessages(params AlertMessageItem[] messageItems)
        {
            // Asks the application to open a plugin by name, passing all the message items as a
            // single parameter.
            TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(new TradingPlatform.PresentationLayer.Plugins.ApplicationCommandOpenPlugin
            {
                Name = Resources.StringTable.쓠(),
                Parameters = new TradingPlatform.PresentationLayer.Plugins.PluginParameters().Add(Resources.StringTable.쒤(), messageItems)
            });
        }
    }
}
