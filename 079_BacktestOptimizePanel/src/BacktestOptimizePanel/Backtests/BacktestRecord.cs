/*
 * Represents one backtest kept in its own folder, either reloaded from disk or created for a new
 * run. The loading constructor reads metadata, both settings lists and metrics from an existing
 * folder and throws if no metadata is found. The creating constructor makes fresh metadata,
 * creates a folder named by the metadata id under the strategy's backtests directory, and writes
 * metadata, settings and an initial snapshot there. It then attaches a running interaction whose
 * callbacks route logs, metrics, state and snapshots back into this record. Both constructors open
 * a logger named by the metadata id that writes into the folder's logs subfolder. When the run
 * finishes, a stored interaction replaces the running one.
 */
namespace BacktestOptimizePanel.Backtests;

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using global::BacktestOptimizePanel;
using ConsoleStartup;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;
using SettingItem = TradingPlatform.BusinessLayer.SettingItem;


internal sealed partial class BacktestRecord : IDisposable
{
    private const string MetadataFile = "metadata.xml";
    private const string EnvironmentSettingsFile = "backtestingEnvironment.xml";
    private const string StrategySettingsFile = "strategySettings.xml";
    private const string MetricsFile = "metrics.xml";

    public event Action<LoggerEvent>? LogReceived;

    public event Action<BacktestRecord, BacktestingState>? StateChanged;

    public event Action? Updated;

    public BacktestResultMetadata? Metadata { get; private set; }
    public StrategyInfo StrategyInfo { get => strategyInfo; }
    private readonly StrategyInfo strategyInfo;
    internal IList<SettingItem>? StrategySettings { get => strategySettings; private set => strategySettings = value; }
    private IList<SettingItem>? strategySettings;
    public SimulationEnvironmentControls.Models.BacktestingEnvironment? backtestingEnvironment { get => environment; private set => environment = value; }
    private SimulationEnvironmentControls.Models.BacktestingEnvironment? environment;
    /// <summary>
    /// Returns log history from the run's start date to one day past the current time. The result
    /// is empty when there is no logger, and also empty when reading throws, in which case the
    /// exception is logged instead of rethrown.
    /// </summary>
    public IEnumerable<LoggerEvent> Logs
    {
        get
        {
            try
            {
                if (logger is not null)
                {
                    return logger.GetHistory(Metadata!.Date, TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow.AddDays(1));
                }
            }
            catch(Exception ex)
            {
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
            }

            return Array.Empty<LoggerEvent>();
        }
    }
    public List<StrategyMetric> Metrics { get => metrics; private set => metrics = value; }
    private List<StrategyMetric> metrics;
    private readonly ILogger logger;

    /// <summary>
    /// State lives inside Metadata, so SaveMetadata persists it. Every assignment raises
    /// StateChanged, even when the value is unchanged.
    /// </summary>
    public BacktestingState State { get => Metadata!.State; private set { Metadata!.State = value; StateChanged?.Invoke(this, Metadata.State); } }
    public IList<SettingItem>? EnvironmentSettings { get => backtestingEnvironment!.Settings; }

    public ResultInteraction interaction { get => currentInteraction; private set => currentInteraction = value; }
    private ResultInteraction currentInteraction;

    internal readonly string FolderPath;


    /// <summary>
    /// Only Metrics is set here, so a record always has a metrics list, empty until one is loaded
    /// or reported.
    /// </summary>
    public BacktestRecord()
    {
        Metrics = new List<StrategyMetric>();
        return;
    }

    public BacktestRecord(StrategyInfo info, string path)
    : this()
    {
        FolderPath = path;
        // The environment must exist before Load, because Load assigns its Settings.
        backtestingEnvironment = new SimulationEnvironmentControls.Models.BacktestingEnvironment();
        strategyInfo = info;
        // Load must run first because the logger below is named by Metadata.Id.
        Load(path);
        // Metadata stays null when the metadata file is missing or its first item is not a
        // BacktestResultMetadata.
        if (Metadata == null) throw new Exception(StringTable.MetadataNotFoundMessage());
       
        logger = TradingPlatform.BusinessLayer.Core.Instance.Loggers.GetLogger(new ()
        {
            LoggerName = Metadata.Id,
            OutputFolderPath = Path.Combine(FolderPath, StringTable.LogsFolderName()),
            Scope = LoggerScope.Logger,
        });

        // Records loaded from disk get a stored interaction rather than a running one.
        interaction = new StoredResultInteraction(this);
    }

    public BacktestRecord(StrategyInfo info, 
        IList<SettingItem> settings, 
        SimulationEnvironmentControls.Models.BacktestingEnvironment backtestingEnvironment, 
        BacktestInteractor interactionClass, 
        ConsoleStartupOptions? startupOptions
    )
    : this()
    {
        Metadata = new ();

        if(startupOptions is not null)
        {
            // Runs that come with console startup options are marked by a fixed comment.
            Metadata.Comment = StringTable.ConsoleRunComment();
        }

        strategyInfo = info;
        StrategySettings = settings;
        this.backtestingEnvironment = backtestingEnvironment;
        Metadata.Version = StrategyInfo.Version;

        var snapshot = SimulationEnvironmentControls.Models.SnapshotUtils.PrepareSnapshot(backtestingEnvironment.SymbolItems, backtestingEnvironment.InitialBalance, 1);

        // The path is scripts data, then the backtests folder, then the encoded strategy key, then
        // the new GUID id, so each run gets a separate folder.
        FolderPath = Path.Combine(Const.SCRIPTS_DATA_PATH, StringTable.BacktestsFolderName(), StrategyInfo.Key.ToString().EncodeFilePathPart(), Metadata.Id);

        if(!Directory.Exists(FolderPath))
            Directory.CreateDirectory(FolderPath);

        // These files are written before the run starts, so the loading constructor can reopen
        // this folder later.
        SaveMetadata();
        Serializer.SerializeXML(Path.Combine(FolderPath, StringTable.EnvironmentSettingsFileName()), new List<IXElementSerialization>(backtestingEnvironment.Settings));
        Serializer.SerializeXML(Path.Combine(FolderPath, StringTable.StrategySettingsFileName()), new List<IXElementSerialization>(StrategySettings));
        SaveSnapshot(snapshot);
        logger = TradingPlatform.BusinessLayer.Core.Instance.Loggers.GetLogger(new()
        {
            LoggerName = Metadata.Id,
            OutputFolderPath = Path.Combine(FolderPath, StringTable.LogsFolderName()),
            Scope = LoggerScope.Logger,
        });

        // Each callback writes back into this record: logs to the logger, metrics to Metrics,
        // state to State, snapshots to disk, and finishing swaps the interaction.
        interaction = new RunningResultInteraction(this, interactionClass, startupOptions, snapshot)
        {
            OnUpdated = RaiseUpdated,
            OnLog = HandleLog,
            OnMetrics = HandleMetrics,
            OnSnapshot = HandleSnapshot,
            OnStateChanged = HandleState,
            OnFinished = HandleFinished,
        };

        // No handler can be subscribed inside the constructor, so this only sets Metadata.State.
        // The file stores it after the next SaveMetadata, for example on a snapshot.
        State = BacktestingState.Ready;
    }

    /// <summary>
    /// Removes the whole run folder recursively. A failure is logged and not rethrown.
    /// </summary>
    internal void DeleteFiles()
    {
        try
        {
            Directory.Delete(FolderPath, true);
        }
        catch (Exception ex)
        {
            TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
        }
    }

    /// <summary>
    /// Stops the interaction first and then disposes the logger.
    /// </summary>
    public void Dispose()
    {
        interaction?.Stop();
        logger.Dispose();
        return;
    }

    /// <summary>
    ///     Deserialization of all settings.
    /// </summary>
    private void Load(string target)
    {
        var backtestingMetadataPath = Path.Combine(target, StringTable.MetadataFileName());

        if (File.Exists(backtestingMetadataPath))
        {
            // The factory ignores the element and returns a fresh instance. FromXElement then
            // fills it in.
            Metadata = Serializer.DeserializeXML(backtestingMetadataPath, out _, _ => new BacktestResultMetadata())
                .FirstOrDefault() as BacktestResultMetadata;
        }

        var environmentSettingsPath = Path.Combine(target, StringTable.EnvironmentSettingsFileName());

        if (File.Exists(environmentSettingsPath))
        {
            // The loaded list replaces the environment's settings outright. The cast throws if any
            // item is not a SettingItem.
            backtestingEnvironment!.Settings = Serializer.DeserializeXML(environmentSettingsPath, out _,
                SettingItem.DesserrializationFabric).ConvertAll(x => (SettingItem)x);
        }

        var strategySettingsPath = Path.Combine(target, StringTable.StrategySettingsFileName());

        if (File.Exists(strategySettingsPath))
        {
            StrategySettings = Serializer.DeserializeXML(strategySettingsPath, out _, SettingItem.DesserrializationFabric)
                .ConvertAll(x => (SettingItem)x);
        }

        var metricsPath = Path.Combine(target, StringTable.MetricsFileName());

        if (File.Exists(metricsPath))
        {
            // If the file or its holder is missing, Metrics keeps the empty list from the default
            // constructor.
            if(Serializer.DeserializeXML(metricsPath, out _, _ => new MetricsHolder()).FirstOrDefault() is MetricsHolder temp)
            {
                Metrics = temp.Metrics.ToList();
            }
        }
    }

    /// <summary>
    /// Each event is written to this run's own log file, and a copy is forwarded to LogReceived
    /// subscribers.
    /// </summary>
    private void HandleLog(LoggerEvent @event)
    {
        logger.Log(@event.Event, @event.Date, @event.Type);
        LogReceived?.Invoke(new ()
        {
            Date = @event.Date,
            Event = @event.Event,
            Type = @event.Type,
        });
    }

    /// <summary>
    /// Every snapshot rewrites the snapshot, metadata and metrics files. The saved metrics are
    /// whatever HandleMetrics last stored.
    /// </summary>
    private void HandleSnapshot(SnapshotData snapshot)
    {
        SaveSnapshot(snapshot);
        SaveMetadata();
        Serializer.SerializeXML(Path.Combine(FolderPath, StringTable.MetricsFileName()), new List<IXElementSerialization> { new MetricsHolder(Metrics) });
    }

    private void SaveSnapshot(SnapshotData snapshot)
    {
        Serializer.SerializeXML(
            Path.Combine(FolderPath, StringTable.SnapshotFileName()),
            new List<IXElementSerialization> { snapshot }
        );
    }

    internal void SaveMetadata()
    {
        Serializer.SerializeXML(Path.Combine(FolderPath, StringTable.MetadataFileName()), new List<IXElementSerialization> { Metadata! });
    }


    private void RaiseUpdated()
    {
        Updated?.Invoke();
    }

    /// <summary>
    /// Stores the caller's list reference itself, not a copy.
    /// </summary>
    private void HandleMetrics(List<StrategyMetric> metrics)
    {
        Metrics = metrics;
    }

    private void HandleState(BacktestingState state)
    {
        State = state;
    }

    /// <summary>
    /// Once swapped, the record reads its results from disk. The event is raised directly, since
    /// the state may not change at this point.
    /// </summary>
    private void HandleFinished()
    {
        interaction = new StoredResultInteraction(this);
        StateChanged?.Invoke(this, Metadata!.State);
    }
}
