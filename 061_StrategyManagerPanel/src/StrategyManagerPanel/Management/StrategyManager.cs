/*
 * Keeps a map from each platform strategy to a StrategyManagerItem and relays platform events to
 * the panel's own events. The constructor subscribes to the platform's strategy collection. New
 * strategies come back through OnStrategyCreated into AddStrategy, which also hooks per-strategy
 * log and settings events, and removals leave the map through OnStrategyRemoved. Selection, bulk
 * start and stop, version updates and a single stored settings list all work on that map, and
 * Dispose detaches the collection handlers and empties it.
 */
namespace StrategyManagerPanel.Management;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TradingPlatform.BusinessLayer;

internal sealed class StrategyManager : IDisposable
{
	/// <summary>
	/// Keyed by the platform strategy object, and AddStrategy overwrites any earlier item stored
	/// for the same strategy.
	/// </summary>
	private readonly Dictionary<Strategy, StrategyManagerItem> strategies;

	/// <summary>
	/// Holds at most one entry, because CopySettings clears it before storing. It is keyed by
	/// script key, so callers can only fetch settings for a strategy built from the same script.
	/// </summary>
	private readonly Dictionary<ScriptKey, IList<SettingItem>> copiedSettings;

	public event Action<Strategy> StrategyCreated;

	public event Action<StrategyManagerItem> StrategyAdded;

	public event Action<StrategyManagerItem> StrategyRemoved;

	public event Action<StrategyManagerItem> StrategyStateChanged;

	public event Action<StrategyManagerItem> SelectedStrategyChanged;

	public event Action<StrategyManagerItem> StrategySettingsChanged;

	public event Action<StrategyManagerItem> StrategyScriptUpdated;

	public event Action<StrategyManagerItem, LoggerEvent> StrategyLogAdded;

	private StrategyManagerItem selectedStrategy;

	public StrategyManagerItem SelectedStrategy
	{
		get
		{
			return selectedStrategy;
		}
		private set
		{
			selectedStrategy = value;
		}
	}

	public bool HasStoppedStrategies
	{
		get
		{
			return strategies.Values.Any((StrategyManagerItem s) => !s.IsRunning);
		}
	}

	public bool HasWorkingStrategies
	{
		get
		{
			return strategies.Values.Any((StrategyManagerItem s) => s.IsRunning);
		}
	}

	public bool HasNewVersionAvailableStrategies
	{
		get
		{
			return strategies.Values.Any((StrategyManagerItem s) => s.NewVersionAvailable);
		}
	}

	public StrategyManager()
	{
		strategies = new Dictionary<Strategy, StrategyManagerItem>();
		copiedSettings = new Dictionary<ScriptKey, IList<SettingItem>>();

		Core.Instance.Strategies.StrategyRemoved += OnStrategyRemoved;
		Core.Instance.Strategies.StrategyCreated += OnStrategyCreated;
		Core.Instance.Strategies.StrategyStateChanged += OnStrategyStateChanged;
		Core.Instance.Strategies.ScriptUpdated += OnScriptUpdated;
	}

	/// <summary>
	/// The log and settings handlers look the strategy up in the map, so events raised before the
	/// item is stored are ignored.
	/// </summary>
	internal void AddStrategy(Strategy strategy)
	{
		strategy.NewLog += OnStrategyNewLog;
		strategy.SettingsChanged += OnStrategySettingsChanged;
		var index = GetNextIndex(strategy);
		var item = new StrategyManagerItem(strategy, index);
		strategies[strategy] = item;
		Core.Instance.Loggers.Log(a.m.쒓(), a.m.쒦() + strategy.Name + a.m.쓧(), LoggingLevel.Trace, null);
		StrategyAdded?.Invoke(item);
	}

	internal void CreateStrategy(StrategyInfo strategyInfo)
	{
		// Only asks the platform to create the strategy; the item joins the map later, when the
		// platform raises StrategyCreated and OnStrategyCreated calls AddStrategy.
		var createdStrategy = Core.Instance.Strategies.CreateStrategy(strategyInfo);
		StrategyCreated?.Invoke(createdStrategy);
	}

	/// <summary>
	/// The map entry is not removed here but in OnStrategyRemoved, when the platform raises
	/// StrategyRemoved.
	/// </summary>
	internal static void DeleteStrategy(Strategy strategy)
	{
		Core.Instance.Strategies.DeleteStrategy(strategy);
		Core.Instance.Loggers.Log(a.m.쒓(), a.m.쒦() + strategy.Name + a.m.쓗(), LoggingLevel.Trace, null);
	}

	/// <summary>
	/// A null argument clears the selection and always raises the event. A strategy missing from
	/// the map is ignored, and reselecting the current item raises nothing.
	/// </summary>
	internal void SelectStrategy(Strategy strategy)
	{
		if (strategy == null)
		{
			SelectedStrategy = null;
			SelectedStrategyChanged?.Invoke(null);
		}
		else if (strategies.TryGetValue(strategy, out var value) && SelectedStrategy != value)
		{
			SelectedStrategy = value;
			SelectedStrategyChanged?.Invoke(value);
		}
	}

	/// <summary>
	/// Stops the strategy if it is running and keeps its settings, then deletes it and finds the
	/// script info with the same key. It creates a new instance, reapplies the settings and
	/// restarts it if it was running before. If no script info matches, the strategy stays deleted
	/// and nothing is logged.
	/// </summary>
	internal void UpdateStrategy(StrategyManagerItem item)
	{
		var wasRunning = item.IsRunning;
		if (wasRunning)
		{
			item.Stop();
		}

		var settings = item.Strategy.Settings;
		DeleteStrategy(item.Strategy);

		var strategyInfo = Core.Instance.Strategies.All.FirstOrDefault(delegate(StrategyInfo info)
		{
			var key = info.Key;
			ExecutionEntity strategy = item.Strategy;
			return key == strategy.Key;
		});
		if (strategyInfo == null)
		{
			return;
		}

		var script = Core.Instance.Strategies.CreateStrategy(strategyInfo);
		script.Settings = settings;
		// The restart happens only if the new instance is already in the map, which requires
		// OnStrategyCreated to have run for it.
		if (wasRunning && strategies.TryGetValue(script, out var value))
		{
			value.Start();
		}

		Core.Instance.Loggers.Log(a.m.쒓(), a.m.쒦() + item.Strategy.Name + a.m.쒷(), LoggingLevel.Trace, null);
	}

	internal void StopAll()
	{
		foreach (var item in strategies.Values)
		{
			item.Stop();
		}
	}

	internal void StartAll()
	{
		foreach (var item in strategies.Values)
		{
			item.Start();
		}
	}

	internal void UpdateAllStrategies()
	{
		// The items are copied to an array first, because each update deletes and creates
		// strategies, which can remove and add map entries during the loop.
		foreach (var item in (from s in strategies.Values
			where s.NewVersionAvailable
			select s).ToArray())
		{
			UpdateStrategy(item);
		}
	}

	internal bool HasCopiedSettings(ScriptKey key)
	{
		return copiedSettings.ContainsKey(key);
	}

	internal void CopySettings(StrategyManagerItem item)
	{
		copiedSettings.Clear();
		copiedSettings[item.Strategy.Key] = item.Strategy.Settings;
	}

	internal bool TryGetCopiedSettings(ScriptKey key, out IList<SettingItem> settings)
	{
		return copiedSettings.TryGetValue(key, out settings);
	}

	void IDisposable.Dispose()
	{
		Core.Instance.Strategies.StrategyRemoved -= OnStrategyRemoved;
		Core.Instance.Strategies.StrategyCreated -= OnStrategyCreated;
		Core.Instance.Strategies.StrategyStateChanged -= OnStrategyStateChanged;
		Core.Instance.Strategies.ScriptUpdated -= OnScriptUpdated;
		strategies.Clear();
	}

	private void OnStrategyNewLog(Strategy strategy, StrategyEventArgs e)
	{
		if (strategies.TryGetValue(strategy, out var value))
		{
			value.Logs.Add(e.LoggerEvent);
			// Every tracked strategy stores its logs, but the event fires only for the selected
			// one.
			if (SelectedStrategy != null && value.Equals(SelectedStrategy))
			{
				StrategyLogAdded?.Invoke(value, e.LoggerEvent);
			}
		}
	}

	private void OnStrategySettingsChanged(Strategy strategy)
	{
		if (strategies.TryGetValue(strategy, out var value))
		{
			StrategySettingsChanged?.Invoke(value);
		}
	}

	private void OnStrategyRemoved(Strategy strategy)
	{
		// The handlers are detached even for strategies the map does not track.
		strategy.NewLog -= OnStrategyNewLog;
		strategy.SettingsChanged -= OnStrategySettingsChanged;
		if (strategies.TryGetValue(strategy, out var value))
		{
			strategies.Remove(strategy);
			StrategyRemoved?.Invoke(value);
		}
	}

	private void OnStrategyCreated(Strategy strategy)
	{
		if (!strategies.ContainsKey(strategy))
		{
			AddStrategy(strategy);
		}
	}

	private void OnStrategyStateChanged(Strategy strategy, StrategyEventArgs e)
	{
		if (strategies.TryGetValue(strategy, out var value))
		{
			StrategyStateChanged?.Invoke(value);
			// Both names start from the same default, and the last symbol and account settings
			// found overwrite them.
			var symbolName = a.m.쓝();
			var accountName = a.m.쓝();
			foreach (var settingItem in strategy.Settings)
			{
				if (settingItem is SettingItemSymbol settingItemSymbol && settingItemSymbol.Value is Symbol symbol)
				{
					symbolName = symbol.Name;
					continue;
				}

				if (settingItem is SettingItemAccount settingItemAccount && settingItemAccount.Value is Account account)
				{
					accountName = account.Name;
				}
			}

			var loggers = Core.Instance.Loggers;
			var tag = a.m.쒓();
			var defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(44, 4);
			defaultInterpolatedStringHandler.AppendLiteral(a.m.쒦());
			defaultInterpolatedStringHandler.AppendFormatted(strategy.Name);
			defaultInterpolatedStringHandler.AppendLiteral(a.m.쒙());
			defaultInterpolatedStringHandler.AppendFormatted(e.StrategyState);
			defaultInterpolatedStringHandler.AppendLiteral(a.m.쓍());
			defaultInterpolatedStringHandler.AppendFormatted(symbolName);
			defaultInterpolatedStringHandler.AppendLiteral(a.m.쓞());
			defaultInterpolatedStringHandler.AppendFormatted(accountName);
			defaultInterpolatedStringHandler.AppendLiteral(a.m.쓐());
			loggers.Log(tag, defaultInterpolatedStringHandler.ToStringAndClear(), LoggingLevel.Trace, null);
		}
	}

	private void OnScriptUpdated(ScriptInfo scriptInfo, ScriptInfoEventArgs e)
	{
		// Copied to a list so that handlers can change the map without breaking the loop.
		foreach (var item in strategies.Values.ToList())
		{
			if (item.Strategy.Key.Equals(scriptInfo.Key))
			{
				StrategyScriptUpdated?.Invoke(item);
			}
		}
	}

	/// <summary>
	/// Returns the smallest positive index not used by items with the same script key, so gaps are
	/// filled. With 1, 2 and 4 taken it returns 3, and with none taken it returns 1.
	/// </summary>
	private int GetNextIndex(Strategy strategy)
	{
		var list = (from p in strategies.Values
			where p.Strategy.Key.Equals(strategy.Key)
			select p.Index).ToList();
		list.Sort();
		int num = 1;
		while (list.Contains(num))
		{
			num++;
		}

		return num;
	}
}
