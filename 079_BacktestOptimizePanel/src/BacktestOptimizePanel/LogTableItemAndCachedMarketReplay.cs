using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using SimulationEnvironmentControls.Models;
using TradingPlatform.PresentationLayer.Renderers.Table;
namespace BacktestOptimizePanel
{
	/// <summary>
	/// Represents an item in a table that holds information related to logging events.
	/// </summary>
	/// <remarks>
	/// This class inherits from <see cref="T:TradingPlatform.PresentationLayer.Renderers.Table.TableItem" /> and is designed to provide
	/// a structured representation of log entries, including their type, date, and associated event details.  It
	/// provides cell value retrieval for rendering in tabular formats.
	/// </remarks>
	internal sealed class LogTableItem : TableItem
	{
		private static readonly List<TableColumnDefinition> columnsDefinition = new List<TableColumnDefinition>
		{
			new TableColumnDefinition(loc.key("Date"), TableComparingType.CustomCompareAscDesc, 20, showColumnHeaderAutoFilterButton: true, showColumnHeaderMenuButton: false),
			new TableColumnDefinition(loc.key("Type"), TableComparingType.Alphabetical, 10, showColumnHeaderAutoFilterButton: true, showColumnHeaderMenuButton: false),
			new TableColumnDefinition(loc.key("Event"), TableComparingType.Alphabetical, 90, showColumnHeaderAutoFilterButton: true, showColumnHeaderMenuButton: false)
		};

		public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;

		private readonly LoggerEvent loggerEvent;

		/// <summary>
		/// An item built with this constructor has no event, and GetCellValue on columns 0 to 2
		/// then throws a NullReferenceException.
		/// </summary>
		public LogTableItem()
		{
		}

		public LogTableItem(LoggerEvent item)
		{
			loggerEvent = item;
		}

		public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
		{
			string formattedValue = null;
			object value = null;
			switch (columnIndex)
			{
			case 0:
				value = loggerEvent.Date;
				// The raw UTC value stays as the cell value for sorting, and only the shown text
				// is converted to the selected time zone.
				formattedValue = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(loggerEvent.Date));
				break;
			case 1:
				value = loggerEvent.Type;
				break;
			case 2:
				value = loggerEvent.Event;
				break;
			}
			// The Type and Event columns have no preformatted text, so their values are shown with
			// ToString. A null value gives null text.
			if (RequireFormattedValue && formattedValue == null && value != null)
			{
				formattedValue = value.ToString();
			}
			return (value, formattedValue);
		}
	}

	/// <summary>
	/// Provides functionality for caching market replay history, ensuring efficient reuse of cached data across
	/// multiple backtesting sessions.
	/// </summary>
	/// <remarks>
	/// This class manages the caching of market replay data, ensuring that the history for a given backtesting
	/// environment is only cached once and reused as needed. It is designed to handle scenarios where multiple execution
	/// providers request the same market replay history.
	/// </remarks>
	internal sealed class CachedMarketReplayGetter : IDisposable
	{
		private readonly string cacheRootPath;

		private readonly ConcurrentDictionary<int, CachedMarketHistory> cachedHistories;

		private CachedMarketHistory currentHistory;

		/// <summary>
		/// Initializes a new instance of the CachedMarketReplayGetter class.
		/// </summary>
		/// <remarks>
		/// This constructor sets up the directory path for caching market replay data and initializes
		/// a dictionary for tracking cache contexts. The cache path is determined by combining a base directory
		/// with a constant subdirectory name. The dictionary uses hash codes as keys to reference cache contexts.
		/// </remarks>
		public CachedMarketReplayGetter()
		{
			// All entry directories sit under this root, so Dispose can delete them in one call.
			cacheRootPath = Path.Combine(Const.TEMP_PATH, "MarketReplay");
			cachedHistories = new ConcurrentDictionary<int, CachedMarketHistory>();
		}

		/// <summary>
		/// Loads market history for the specified environment and ensures it is cached locally.
		/// </summary>
		/// <remarks>
		/// This method ensures that the market history for the specified environment is cached locally.
		/// If the history is already cached, it is reused. Otherwise, the history is fetched and cached.
		/// The method also manages cache usage and cleanup to optimize storage and performance.
		/// </remarks>
		/// <param name="strategyName">The name of the strategy for which the market history is being loaded.</param>
		/// <param name="bt">The backtesting environment containing the symbols and time range for which market history is required.</param>
		/// <param name="ct">A cancellation token that can be used to cancel the operation. Pass <see cref="P:System.Threading.CancellationToken.None" /> if cancellation is not required.</param>
		/// <param name="progress">An optional progress reporter that provides updates about the loading process. Can be <see langword="null"/>.</param>
		/// <returns>The path to the cached market history directory, or <see langword="null"/> if the operation was canceled.</returns>
		public string LoadHistory(string strategyName, BacktestingEnvironment bt, CancellationToken ct, IProgress<string> progress)
		{
			progress?.Report("Check existing history cache...");
			// Entries are keyed only by this hash, so two environments with equal hashes share one
			// cached directory.
			int hash = bt.CalculateHashForHistoryCache();
			// The check and the insert below are separate steps, so two callers with a new hash
			// can each build an entry. The indexer keeps only the last one, and the other entry's
			// directory is no longer tracked.
			if (!cachedHistories.TryGetValue(hash, out var history))
			{
				history = new CachedMarketHistory
				{
					Hash = hash
				};
				Guid guid = Guid.NewGuid();
				// A fresh GUID gives every entry its own directory, so entries never share files
				// even if they are built at the same time.
				history.Path = Path.Combine(cacheRootPath, guid.ToString());
				cachedHistories[history.Hash] = history;
			}
			// Remember the previous current entry before replacing it, so that it can be cleaned
			// up after the new history is ready.
			CachedMarketHistory previousHistory = currentHistory;
			currentHistory = history;
			// Locking the entry serialises callers that share a hash, so a second caller waits
			// until the first has finished writing the directory and then finds it in place.
			lock (history)
			{
				history.Usages.Add(strategyName);
				// The strategy stays registered even when this returns null, so the caller is
				// still expected to call Release for it.
				if (ct.IsCancellationRequested)
				{
					return null;
				}
				// An existing directory is the only sign of a finished cache. A failed copy that
				// leaves no directory is retried on the next load.
				if (!Directory.Exists(history.Path))
				{
					progress?.Report("Caching specified history...");
					MarketReplayUtils.CacheHistorySingleFile(bt.SymbolItems.OfType<SymboltemMarketReplay>(), history.Path, bt.From, bt.To, ct, progress);
					if (ct.IsCancellationRequested)
					{
						// A cancelled copy can leave a partial directory. Deleting it means the
						// next load with the same hash writes the history again instead of reusing
						// incomplete data.
						history.Delete();
						return null;
					}
				}
				else
				{
					progress?.Report("Cached history is exists!");
				}
			}
			// Runs outside the lock and after the switch to the new entry, so an entry that was
			// current until this call and has no users left is removed here. Release skips the
			// current entry; without this step it would stay on disk until Dispose.
			if (previousHistory != null)
			{
				lock (previousHistory)
				{
					if (!previousHistory.Usages.Any() && previousHistory.Hash != currentHistory.Hash)
					{
						cachedHistories.TryRemove(previousHistory.Hash, out var _);
						previousHistory.Delete();
					}
				}
			}
			return history.Path;
		}

		/// <summary>
		/// Releases cached market history resources associated with the specified strategy.
		/// </summary>
		/// <remarks>
		/// This method removes the specified strategy from the usage list of the cached market history.
		/// If the cached history is no longer in use and is not the currently active cache, it is removed and deleted.
		/// </remarks>
		/// <param name="strategyName">The name of the strategy whose associated cache is to be released.</param>
		/// <param name="bt">A <see cref="T:SimulationEnvironmentControls.Models.BacktestingEnvironment" /> instance used to identify the cached market history to release.</param>
		public void Release(string strategyName, BacktestingEnvironment bt)
		{
			int key = bt.CalculateHashForHistoryCache();
			// An unknown hash means the entry was already removed and deleted, so there is nothing
			// to release.
			if (!cachedHistories.TryGetValue(key, out var value))
			{
				return;
			}
			lock (value)
			{
				value.Usages.Remove(strategyName);
				// The current entry is kept even with no users, so a following backtest with the
				// same history can reuse its directory. Only LoadHistory switches away from it and
				// deletes it.
				if (!value.Usages.Any() && value.Hash != currentHistory.Hash)
				{
					cachedHistories.TryRemove(value.Hash, out var _);
					value.Delete();
				}
			}
		}

		/// <summary>
		/// Releases all resources used by the <see cref="CachedMarketReplayGetter" /> instance.
		/// </summary>
		/// <remarks>
		/// This method ensures that temporary files or directories created by the instance are cleaned up.
		/// If an exception occurs while attempting cleanup, it is logged but not rethrown.
		/// </remarks>
		public void Dispose()
		{
			try
			{
				// Removes every cached history, including entries still in use. The dictionary is
				// not cleared.
				Directory.Delete(cacheRootPath, recursive: true);
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}
	}

	/// <summary>
	/// Represents a context used for managing cached market replay data, including its hash, storage path, and usage
	/// information.
	/// </summary>
	/// <remarks>
	/// This class is typically used to group and manage cached market replay data efficiently, ensuring that
	/// resources are utilized optimally and cleaned up when no longer needed.
	/// </remarks>
	internal sealed class CachedMarketHistory
	{
		private int hash;

		private string path;

		private HashSet<string> usages;

		/// <summary>
		/// Gets or sets the unique hash value associated with the current context.
		/// </summary>
		public int Hash
		{
			get
			{
				return hash;
			}
			set
			{
				hash = value;
			}
		}

		/// <summary>
		/// Gets or sets the file system path associated with the cached files.
		/// </summary>
		/// <remarks>The path is used to locate and manage the cached files. Ensure that the path is valid
		/// and accessible.</remarks>
		public string Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		/// <summary>
		/// Gets or sets a collection of strings representing the current usages.
		/// </summary>
		/// <remarks>The collection may be empty if no usages are currently tracked. Modifications to the
		/// collection are reflected in the underlying state.</remarks>
		public HashSet<string> Usages
		{
			get
			{
				return usages;
			}
			set
			{
				usages = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CachedMarketHistory" /> class and sets up its internal state for tracking
		/// usage information.
		/// </summary>
		/// <remarks>This constructor is typically used to create an instance that manages cached market
		/// history. The <see cref="Usages" /> property is initialized to an empty collection, which can be populated as needed during the object's
		/// lifecycle.</remarks>
		public CachedMarketHistory()
		{
			Usages = new HashSet<string>();
		}

		/// <summary>
		/// Deletes the directory at the specified path and all its contents.
		/// </summary>
		/// <remarks>Any exception encountered during the deletion process, including a missing directory,
		/// is logged but not rethrown.</remarks>
		public void Delete()
		{
			try
			{
				// A missing directory raises an exception that is logged here. Calling Delete
				// twice only adds a log entry.
				Directory.Delete(Path, recursive: true);
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}
	}
}
