/*
 * Shows application log events in a table, with a toolbar that holds an event-type filter and a
 * time-range button. Initialize builds the menus and toolbar, checks only the Error filter and
 * subscribes to new log events. The LoggingLevelsSelected map is shared state:
 * ApplyFilteringPeriod rebuilds it from the filter checkboxes, and both the live handler and the
 * background history load read it. Changing the range or the filter goes through LoadDataByRange,
 * which cancels any running load and refills the table from history. Settings save and restore the
 * checkboxes, row limit, sticking flag and range.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EncodedStrings;
using EventLogComponents;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace EventLogPanel
{
    public class EventLogPanel : TablePlugin
    {
        /// <summary>
        /// Starting row cap. The settings can raise or lower it, down to a minimum of 10.
        /// </summary>
        private const int UI_ROWS_LIMIT = 10000;
        private ToolBarRendererButtonItem timeRangeButton;
        private EventTypeFilterItem eventTypeFilter;
        /// <summary>
        /// Says for each level whether its events are shown. Every level an incoming event can
        /// carry needs an entry, because the lookups index it directly.
        /// </summary>
        private readonly Dictionary<LoggingLevel, bool> LoggingLevelsSelected;
        private NativeMenuItem clearMenuItem;
        private NativeMenuItem copyMenuItem;
        private ToolBarRenderer toolBarRenderer;
        /// <summary>
        /// The current history range. Initialize sets it to the first predefined range, and the
        /// date picker or restored settings replace it.
        /// </summary>
        private DateTimeRange _dateTime;
        /// <summary>
        /// Belongs to the most recent history load. It is cancelled and replaced on each reload and
        /// cancelled in Dispose.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private bool useSticking;

        public static PluginInfo GetInfo()
        {
            var windowParameters = NativeWindowParameters.Panel;
            windowParameters.AllowDrop = true;
            windowParameters.BrowserUsageType = BrowserUsageType.Complex;

            return new PluginInfo()
            {
                Name = StringResources.쓖(),
                Title = loc.key(StringResources.쓯()),
                Group = PluginGroup.Market,
                ShortName = StringResources.쒉(),
                SortIndex = 30,
                HelpURL = StringResources.쒊(),
                WindowParameters = windowParameters,
                CustomProperties = new Dictionary<string, object>
                    {
                        { StringResources.쓏(), true},
                    },
            };
        }

        protected override ToolBarRenderer TopToolBar => toolBarRenderer;

        protected override TableItem AssociatedTableItem => new EventLogTableItem();

        /// <summary>
        /// Keeps the field and the table's flag in step. The setter writes to the table, so it
        /// works only after base.Initialize has created the table.
        /// </summary>
        private bool UseSticking
        {
            get => useSticking;
            set
            {
                useSticking = value;
                table.UseSticking = value;
            }
        }

        public EventLogPanel()
        {
            LoggingLevelsSelected = new Dictionary<LoggingLevel, bool>();
        }

        /// <summary>
        /// Three units wide and one unit high.
        /// </summary>
        public override Size DefaultSize => new Size(UnitSize.Width * 3, UnitSize.Height);

        /// <summary>
        /// base.Initialize must run first because every later step uses the table. The filter menu
        /// must exist before ApplyFilteringPeriod reads its checkboxes, and subscribing comes last
        /// so the handler never runs with an empty map.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // PredefinedRanges builds a new dictionary on each access; this takes its first entry.
            _dateTime = PredefinedRanges.Values.First();

            AlertsAllowed = true;
            AllowDataExport = true;
            clearMenuItem = new NativeMenuItem
            {
                Action = ClearTable,
                Text = loc._(StringResources.쒹(), null, StringResources.쒜()),
            };
            copyMenuItem = new NativeMenuItem
            {
                Action = CopyRows,
                Text = loc._(StringResources.쒌(), null, StringResources.쒜()),
            };
            table.ContextMenuItems.Add(copyMenuItem);
            table.ContextMenuItems.Add(clearMenuItem);
            table.RowsLimit = UI_ROWS_LIMIT;
            UseSticking = true;
            toolBarRenderer = new ToolBarRenderer(Window.CreateRenderingControl(StringResources.쒿()));
            toolBarRenderer.AddItem(eventTypeFilter = new EventTypeFilterItem(this) { Padding = 5 });
            toolBarRenderer.AddItem(new ToolBarRendererSeparatorItem { Size = 20, StartCoord = 5, Padding = 5 });
            toolBarRenderer.AddItem(timeRangeButton = new ToolBarRendererButtonItem
            {
                ContentType = ToolBarRendererButtonItemContentType.ImageAndText,
                Text = StringResources.쓮(),
                TextCorrectionY = -2,
                Height = 20,
                Padding = 5
            });
            timeRangeButton.OnMouseClick += CustomClick;

            // Only these four levels can be toggled, and only Error starts checked. Tag holds the
            // level, which filter_LoggingType matches on. System is labelled with its description
            // and the others with their enum names.
            var menuItems = new List<TableStringFilterMenuItem>
            {
                new TableStringFilterMenuItem { Key = LoggingLevel.System.GetDescription(), Tag = LoggingLevel.System},
                new TableStringFilterMenuItem { Key = LoggingLevel.Call.ToString(), Tag = LoggingLevel.Call},
                new TableStringFilterMenuItem { Key = LoggingLevel.Error.ToString(), Tag = LoggingLevel.Error, IsChecked = true},
                new TableStringFilterMenuItem { Key = LoggingLevel.Trading.ToString(), Tag = LoggingLevel.Trading},
            };
            eventTypeFilter.items.Items = menuItems;
            eventTypeFilter.BuildMenu(OnFilterChanged);

            // Fills LoggingLevelsSelected before the NewLog subscription can deliver events.
            ApplyFilteringPeriod();
            Core.Instance.Loggers.NewLog += Handle_LogEvent;
        }

        /// <summary>
        /// Reloads history for the current range and updates the range button's label.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            eventTypeFilter.Refresh();
            LoadDataByRange();
            UnitChanged();
        }

        public override void Localize()
        {
            base.Localize();
            eventTypeFilter?.Refresh();
        }

        /// <summary>
        /// The getter reports the row limit, the four checkbox states, the sticking flag and the
        /// range. The setter restores only the keys that are present and does not reload history
        /// itself.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var list = base.Settings;
                list.Add(new SettingItemInteger(StringResources.쑾(), table.RowsLimit)
                {
                    Text = loc._(StringResources.쓎(), null, StringResources.쒜()),
                    SortIndex = 11,
                    Minimum = 10,
                });
                list.Add(new SettingItemBoolean(StringResources.쓤(), filter_LoggingType(LoggingLevel.Error).IsChecked)
                {
                    VisibilityMode = VisibilityMode.Group,
                });
                list.Add(new SettingItemBoolean(StringResources.쒮(), filter_LoggingType(LoggingLevel.System).IsChecked)
                {
                    VisibilityMode = VisibilityMode.Group,
                });
                list.Add(new SettingItemBoolean(StringResources.쒏(), filter_LoggingType(LoggingLevel.Call).IsChecked)
                {
                    VisibilityMode = VisibilityMode.Group,
                });
                list.Add(new SettingItemBoolean(StringResources.쒥(), filter_LoggingType(LoggingLevel.Trading).IsChecked)
                {
                    VisibilityMode = VisibilityMode.Group,
                });
                list.Add(new SettingItemBoolean(StringResources.쒀(), UseSticking, 55)
                {
                    Text = loc._(StringResources.쒍(), null, StringResources.쒜()),
                });
                list.Add(new SettingItemRangeSelector(StringResources.쑽(), _dateTime, 0)
                {
                    VisibilityMode = VisibilityMode.Group,
                });

                return list;
            }
            set
            {
                var dict = new SettingsHolder(value);
                // Base settings are applied before this panel's own keys are read.
                base.Settings = value;

                if (dict.ContainsKey(StringResources.쓤()))
                {
                    filter_LoggingType(LoggingLevel.Error).IsChecked = (bool)dict[StringResources.쓤()].Value;
                }

                if (dict.ContainsKey(StringResources.쒮()))
                {
                    filter_LoggingType(LoggingLevel.System).IsChecked = (bool)dict[StringResources.쒮()].Value;
                }

                if (dict.ContainsKey(StringResources.쒏()))
                {
                    filter_LoggingType(LoggingLevel.Call).IsChecked = (bool)dict[StringResources.쒏()].Value;
                }

                if (dict.ContainsKey(StringResources.쒥()))
                {
                    filter_LoggingType(LoggingLevel.Trading).IsChecked = (bool)dict[StringResources.쒥()].Value;
                }

                if (dict.TryGetValue(StringResources.쒀(), out var stickingItem))
                {
                    UseSticking = (bool)stickingItem.Value;
                }
                if (dict.ContainsKey(StringResources.쑾()))
                {
                    table.RowsLimit = (int)dict[StringResources.쑾()].Value;
                }
                if (dict.TryGetValue(StringResources.쑽(), out var rangeItem) && rangeItem.Value is DateTimeRange dateRageValue)
                {
                    _dateTime = dateRageValue;
                }

                // Rebuilds the level map so it matches the restored checkboxes.
                ApplyFilteringPeriod();
            }
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            if (table != null)
                table.Layout.Margin = NonClientMargin.AddTop(ShowToolBar ? 30 : 0);
            if (toolBarRenderer != null)
            {
                toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                toolBarRenderer.Layout.Margin = NonClientMargin;
                toolBarRenderer.Layout.Height = 30;
                toolBarRenderer.Padding = new NativeThickness(5, 5, 5, 5);
            }
        }
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // Clear is offered only when the table has rows.
            clearMenuItem.Enabled = table.RowsArray.Count > 0;
            base.ShowContextMenu(contextMenu);
        }

        public override void Dispose()
        {
            // Stops a running history load before the handler is unsubscribed and the toolbar is
            // disposed.
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }
            Core.Instance.Loggers.NewLog -= Handle_LogEvent;
            toolBarRenderer.Dispose();
            base.Dispose();
        }

        public override void UpdateSettings()
        {
            base.UpdateSettings();
            UnitChanged();
            table?.UpdateAllItems();
        }

        public override ConnectionDependency GetConnectionStateDependency() => ConnectionDependency.NoDependency;

        /// <summary>
        /// Called both for live NewLog events and from the history loop.
        /// </summary>
        private void Handle_LogEvent(ApplicationLoggerEvent appLoggerEvent)
        {
            if (LoggingLevelsSelected[appLoggerEvent.Type])
                table.AddItem(new EventLogTableItem(appLoggerEvent));
        }

        private void CustomClick(ToolBarRendererBaseItem obj)
        {
            // Screen position of the button's top-left corner. The picker opens 8 units to the
            // left and 9 units below it.
            var location = timeRangeButton.parentToolbar.PointToScreen(timeRangeButton.ClientRectangle.X, timeRangeButton.ClientRectangle.Y);

            // The date picker reports the chosen range through OnDatePickerCallback. It gets a
            // copy of the current range.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = StringResources.쓈(),
                Parameters = new PluginParameters()
                    .Add(StringResources.쓛(), new Point(location.X - 8, location.Y + 9))
                    .Add(StringResources.쓸(), new DatePickerParams
                    {
                        Callback = OnDatePickerCallback,
                        Format = DatePickerPluginFormat.SingleTwoDates,
                        RangeSelector = new DateTimeRange(_dateTime),
                        Ranges = PredefinedRanges,
                    }),
            });
        }

        /// <summary>
        /// Reloads the whole range so that rows hidden before the change appear once their level is
        /// turned on.
        /// </summary>
        private void OnFilterChanged()
        {
            ApplyFilteringPeriod();
            LoadDataByRange();
        }

        /// <summary>
        /// Cancels the previous load and starts a new one on a background task.
        /// </summary>
        private void LoadDataByRange()
        {
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }
            cancellationTokenSource = new CancellationTokenSource();

            // The bounds are captured before the task starts, so a later change to _dateTime does
            // not affect this run.
            var fromDate = _dateTime.From;
            var toDate = _dateTime.To;
            var token = cancellationTokenSource.Token;
            Task.Factory.StartNew(() =>
            {
                table.SaveGroupsState();
                table.SuspendDrawing = true;
                table.ClearAll();
                List<ApplicationLoggerEvent> histroyList = Core.Instance.Loggers.GetHistory(fromDate, toDate);
                // Keeps only the last RowsLimit entries of the list. With 12,000 entries and a
                // limit of 10,000, the loop starts at index 2,000; a limit of 0 keeps every entry.
                int startiIndex = (table.RowsLimit != 0 && histroyList.Count > table.RowsLimit) ? histroyList.Count - table.RowsLimit : 0;
                for (int i = startiIndex, endIndex = histroyList.Count; i < endIndex; ++i)
                {
                    if (LoggingLevelsSelected[histroyList[i].Type])
                        Handle_LogEvent(histroyList[i]);
                    // A cancelled run returns here, skipping Regroup and leaving drawing
                    // suspended. The newer load that cancelled it suspends drawing again and
                    // resumes it when it finishes.
                    if (token.IsCancellationRequested)
                        return;
                }
                table.Regroup();
                table.SuspendDrawing = false;
                table.Resort();
            }, token);
        }

        /// <summary>
        /// Finds the menu item whose Tag matches the level. Only the four levels placed in the menu
        /// can be looked up this way.
        /// </summary>
        private TableStringFilterMenuItem filter_LoggingType(LoggingLevel loggingLevel) =>
                eventTypeFilter.items.Items.First(i => (LoggingLevel)i.Tag == loggingLevel);

        /// <summary>
        /// Info and Warning are always shown, and Connection and Connector never. The four menu
        /// levels follow their checkboxes, except that all four are shown when none is checked.
        /// With only Error checked, just Error is true among the four; with nothing checked, all
        /// four are true.
        /// </summary>
        private void ApplyFilteringPeriod()
        {
            LoggingLevelsSelected[LoggingLevel.Info] = true;
            LoggingLevelsSelected[LoggingLevel.Warning] = true;
            LoggingLevelsSelected[LoggingLevel.Connection] = false;
            LoggingLevelsSelected[LoggingLevel.Connector] = false;

            bool nothingIsFiltered = !eventTypeFilter.items.Items.Any(x => x.IsChecked);
            LoggingLevelsSelected[LoggingLevel.System] = filter_LoggingType(LoggingLevel.System).IsChecked || nothingIsFiltered;
            LoggingLevelsSelected[LoggingLevel.Call] = filter_LoggingType(LoggingLevel.Call).IsChecked || nothingIsFiltered;
            LoggingLevelsSelected[LoggingLevel.Error] = filter_LoggingType(LoggingLevel.Error).IsChecked || nothingIsFiltered;
            LoggingLevelsSelected[LoggingLevel.Trading] = filter_LoggingType(LoggingLevel.Trading).IsChecked || nothingIsFiltered;
        }

        /// <summary>
        /// Relabels the range button from the current range and marks the toolbar for redraw.
        /// </summary>
        private void UnitChanged()
        {
            timeRangeButton.Text = _dateTime.ToShortDateString();
            toolBarRenderer.BGisDirty();
        }

        /// <summary>
        /// Keys are the names listed in the picker; the dictionary is rebuilt on each access.
        /// </summary>
        private static Dictionary<string, DateTimeRange> PredefinedRanges => new()
        {
            [StringResources.쒄()] = new DateTimeRange(Period.DAY1, DateTimeRangeType.From),
            [StringResources.쒓()] = new DateTimeRange(Period.DAY1, Period.DAY1, DateTimeRangeType.From),
            [StringResources.쒦()] = new DateTimeRange(Period.WEEK1, DateTimeRangeType.To),
            [StringResources.쓧()] = new DateTimeRange(Period.MONTH1, DateTimeRangeType.From),
            [StringResources.쓗()] = new DateTimeRange(Period.MONTH1, DateTimeRangeType.To),
        };

        private void ClearTable(NativeMenuItem sender) => table.ClearAll();

        private void CopyRows(NativeMenuItem sender) => table.CopyAction();

        /// <summary>
        /// Stores the chosen range, reloads history for it and updates the button label.
        /// </summary>
        private void OnDatePickerCallback(DatePickerParams obj)
        {
            _dateTime = obj.RangeSelector;
            LoadDataByRange();
            UnitChanged();
        }
    }
}
