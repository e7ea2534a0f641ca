/*
 * Wires the quote board together: the view model owns one manager and one viewer and hooks the
 * manager's cell events to the data provider and the viewer. An added cell is shown first and then
 * loaded. The provider fetches its bars on a pool thread and subscribes to its symbol. On each
 * quote, print or day bar it has the cell take its values and reports the cell's id to the
 * manager, whose ValuesUpdated event sends cells to the viewer to be bound again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;

namespace QuoteBoardPanel
{
    /// <summary>
    /// The board: its cells (QManager), their views (QViewer) and the data that feeds them. A cell added loads the bars
    /// of its range and then follows its symbol's quotes; a cell removed lets its symbol go.
    /// </summary>
    internal sealed class QBoardPanelViewModel
    {
        private readonly QBoardDataProvider dataProvider;

        public QBoardPanelViewModel(QBoardDataProvider dataProvider, QBoardValueFormatter formatter, QBoardBindingManager bindingManager)
        {
            this.dataProvider = dataProvider;
            bindingManager.Formatter = formatter;
            QManager = new QBoardManager();
            QViewer = new QBoardViewer(bindingManager, QManager);
        }

        public QBoardManager QManager { get; }

        public QBoardViewer QViewer { get; }

        public void Init()
        {
            // Init must run before cells are added, or they reach neither the viewer nor the
            // provider. A second call hooks ValuesUpdated and DataChanged twice.
            QManager.SubscribeAdded(OnAdded);
            QManager.SubscribeRemoved(OnRemoved);
            QManager.SubscribeUpdated(OnReplaced);
            QManager.ValuesUpdated += QViewer.Update;
            dataProvider.DataChanged += QManager.MarkChanged;
        }

        public void AddCell(QBoardCellSetting setting) => QManager.Add(new QBoardCell(setting));

        /// <summary>A cell handed in from outside: its symbol is taken again from the platform (the live instance).</summary>
        public void AddExternalCell(QBoardCellSetting setting)
        {
            // A null symbol is left as it is. When the platform finds no symbol for the info, the
            // one handed in is kept.
            if (setting.Symbol != null)
                setting.Symbol = Core.Instance.GetSymbol(setting.Symbol.CreateInfo()) ?? setting.Symbol;
            AddCell(setting);
        }

        public void Clear() => QManager.Clear();

        private void OnAdded(QBoardCell cell)
        {
            QViewer.Add(cell);
            dataProvider.Load(cell);
        }

        private void OnRemoved(QBoardCell cell)
        {
            dataProvider.Release(cell.Id);
            QViewer.Remove(cell.Id);
        }

        private void OnReplaced(QBoardCell cell)
        {
            // Release comes first because the edited cell may name another symbol or range. Load
            // then clears the released mark so the new load can subscribe.
            dataProvider.Release(cell.Id);
            QViewer.Replace(cell);
            dataProvider.Load(cell);
        }
    }

    /// <summary>
    /// Feeds cells: loads the bars of a cell's range (off the caller's thread), then follows its symbol's quotes, prints
    /// and day bars; tells which cell's data changed.
    /// </summary>
    internal sealed class QBoardDataProvider
    {
        /// <summary>
        /// Maps a cell id to the action that unhooks its handlers. This map and released are both
        /// guarded by locking this dictionary.
        /// </summary>
        private readonly Dictionary<Guid, Action> releases = new Dictionary<Guid, Action>();
        /// <summary>
        /// Ids whose release was asked for, so a load still fetching history knows not to
        /// subscribe. An id leaves this set only when it is loaded again.
        /// </summary>
        private readonly HashSet<Guid> released = new HashSet<Guid>();

        public event Action<Guid> DataChanged;

        public QBoardLoggerVm Logger { get; set; } = new QBoardLoggerVm();

        public void Load(QBoardCell cell)
        {
            lock (releases)
                released.Remove(cell.Id);
            Task.Run(() =>
            {
                var symbol = cell.State.Symbol;
                if (symbol == null)
                    return;
                try
                {
                    var to = Core.Instance.TimeUtils.DateTimeUtcNow;
                    // Counts the range's duration back from now: a one-day duration asked at 12:00
                    // UTC fetches from 12:00 the day before, in bars of the range's bar period.
                    var history = symbol.GetHistory(new HistoryRequestParameters
                    {
                        FromTime = to - cell.State.Range.ValueType.Duration,
                        ToTime = to,
                        Aggregation = new HistoryAggregationTime(cell.State.Range.BarPeriod, symbol.HistoryType),
                    });
                    // Bars are read by index from the history's start, 0 to Count - 1. A null
                    // history gives Count 0 and so an empty list.
                    cell.Bars = Enumerable.Range(0, history?.Count ?? 0).Select(i => history[i, SeekOriginHistory.Begin]).ToList();
                }
                catch (Exception ex)
                {
                    // A failed fetch is only logged. Bars keeps its old value and the cell still
                    // subscribes below.
                    Logger.Log(ex.Message);
                }

                // The handlers are held in locals so that the release action removes these same
                // delegate instances.
                SymbolQuoteHandler onQuote = (s, q) => Take(cell);
                SymbolLastHandler onLast = (s, l) => Take(cell);
                SymbolDayBarHandler onDayBar = (s, d) => Take(cell);
                lock (releases)
                {
                    // If Release ran for this id during the fetch, no handlers are hooked and no
                    // release is stored.
                    if (released.Contains(cell.Id))
                        return;
                    symbol.NewQuote += onQuote;
                    symbol.NewLast += onLast;
                    symbol.NewDayBar += onDayBar;
                    releases[cell.Id] = () =>
                    {
                        symbol.NewQuote -= onQuote;
                        symbol.NewLast -= onLast;
                        symbol.NewDayBar -= onDayBar;
                    };
                }
                // One take right away fills the values without waiting for a quote; it runs
                // outside the lock.
                Take(cell);
            });
        }

        public void Release(Guid id)
        {
            Action release;
            lock (releases)
            {
                released.Add(id);
                // Unhooking runs under the same lock as hooking. So it cannot fall between Load's
                // check and its subscription, and an id is marked even before any release action
                // exists.
                if (releases.Remove(id, out release))
                    release();
            }
        }

        private void Take(QBoardCell cell)
        {
            cell.TakeValues();
            DataChanged?.Invoke(cell.Id);
        }
    }

    /// <summary>Formats a cell's values as the symbol shows prices and the terminal shows volumes.</summary>
    internal sealed class QBoardValueFormatter
    {
        private readonly QBoardTerminalSettings terminalSettings;

        public QBoardValueFormatter(QBoardTerminalSettings terminalSettings) => this.terminalSettings = terminalSettings;

        public string Format(Symbol symbol, QBoardDataSeries series)
        {
            // A missing symbol or a NaN value gives empty text, not a formatted zero.
            if (symbol == null || double.IsNaN(series.Value))
                return string.Empty;
            // Percent change is formatted as a plain number with Format(2), whatever the symbol.
            // Volume follows the lot and abbreviation settings read at this call. Every other
            // column is formatted as the symbol's price.
            return series.Column switch
            {
                QuoteBoardColumn.ChangePercent => series.Value.Format(2),
                QuoteBoardColumn.Volume => symbol.FormatQuantity(series.Value, terminalSettings.DisplayQuantityInLots, terminalSettings.AbbreviateVolumes),
                _ => symbol.FormatPrice(series.Value),
            };
        }
    }

    /// <summary>The terminal's display settings that the board's values follow (read again on Update).</summary>
    internal sealed class QBoardTerminalSettings
    {
        public QBoardTerminalSettings() => Update();

        public bool AbbreviateVolumes { get; private set; }

        public bool DisplayQuantityInLots { get; private set; }

        public void Update()
        {
            // is true turns a missing setting or a value that is not a boolean into false. Values
            // are read once at construction and again only on Update.
            AbbreviateVolumes = Application.Instance.Settings.GetSettingValue(TradingPlatform.BusinessLayer.Configurations.AbbreviationsKeys.AbbreviateVolumesTableId) is true;
            DisplayQuantityInLots = Application.Instance.Settings.GetSettingValue(TradingPlatform.BusinessLayer.Configurations.AbbreviationsKeys.DisplayLots) is true;
        }
    }

    internal sealed class QBoardPanelState
    {
        public QBoardPanelState(QBoardLoggerVm logger) => Logger = logger;

        public QBoardLoggerVm Logger { get; }

        public QBoardTerminalSettings TerminalSettings { get; } = new QBoardTerminalSettings();
    }

    /// <summary>Writes the board's messages to the platform's log.</summary>
    internal sealed class QBoardLoggerVm
    {
        public void Log(string message) => Core.Instance.Loggers.Log(message, LoggingLevel.Error);
    }

    /// <summary>The panel title's suffix: the count of cells, e.g. " (3)".</summary>
    internal sealed class GraphTitleVM : ICustomPluginTitle
    {
        private readonly QBoardManager manager;

        public GraphTitleVM(QBoardManager manager) => this.manager = manager;

        public string Text => $" ({manager.Count})";

        public ICustomPluginTitleUpdateType UpdateType => ICustomPluginTitleUpdateType.Enabled;

        public ICustomPluginTitleType Type => ICustomPluginTitleType.TITLE_PROPERTY;
    }

    /// <summary>
    /// Batches the board's updates: once started, each timer tick (every given number of ticks) runs the update action.
    /// </summary>
    internal sealed class UpdateFrequencySetter
    {
        private readonly int ticksPerUpdate;
        private Action update;
        private int ticks;
        private volatile bool running;

        /// <summary>
        /// A count of 0 or less is raised to 1, so the update then runs on every tick.
        /// </summary>
        public UpdateFrequencySetter(int ticksPerUpdate) => this.ticksPerUpdate = Math.Max(1, ticksPerUpdate);

        public void SetUpdateAction(Action action) => update = action;

        public void Start() => running = true;

        public void Stop() => running = false;

        public void Tick()
        {
            // Ticks count only while running, and Stop keeps the count reached. With 3 per update,
            // the update runs on the 3rd, 6th and 9th running tick.
            if (!running || ++ticks < ticksPerUpdate)
                return;
            // The count is reset before the update runs, so an update that throws still starts a
            // fresh count. With no action set, nothing runs.
            ticks = 0;
            update?.Invoke();
        }
    }

    /// <summary>The style that new cells take, as a setting of the panel.</summary>
    internal static class QBoardCellSettingBuilder
    {
        private const string DefaultStyleName = nameof(DefaultStyle);

        /// <summary>
        /// Static, so one default is shared by every board in the process, and Apply changes it for
        /// all of them.
        /// </summary>
        public static QBoardCellStyle DefaultStyle { get; private set; } = QBoardCellStyle.Candles;

        public static SettingItem Build() => new SettingItemSelectorLocalized(DefaultStyleName, DefaultStyle.Name,
            QBoardCellStyle.GetAll().Select(s => new SelectItem(s.Name, s.Name)).ToList()) { Text = loc._(DefaultStyleName) };

        public static void Apply(SettingsHolder settings)
        {
            // Only a SelectItem holding a string is taken. A name that Create does not know gives
            // null and keeps the current style.
            if (settings.TryGetValue(DefaultStyleName, out var item) && (item.Value as SelectItem)?.Value is string name)
                DefaultStyle = QBoardCellStyle.Create(name) ?? DefaultStyle;
        }
    }
}
