/*
 * Lists historical orders from every connected connection for a chosen date range, and also
 * appends orders reported later through the core's OrdersHistoryAdded event. Initialize builds a
 * toolbar with a preset-range combo, start and end date buttons and a refresh button (the last
 * three shown only for the custom range type), plus a progress label. Populate selects the saved
 * range in the combo and may load the table directly. UpdateOrdersHistory cancels any running
 * load, then on a background task clears the table and fetches each connection's history in
 * parallel, sending every order through OnOrderHistoryAdded, the same filtered path used for live
 * additions. _dateTimeRange is shared by the toolbar, the saved settings and the loader;
 * date-picker edits change it in place but only update button text, and the table is reloaded by
 * Refresh, by choosing a non-custom preset or by Populate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using BusinessLayer = TradingPlatform.BusinessLayer;
using PresentationLayer = TradingPlatform.PresentationLayer;

namespace OrdersHistoryPanel
{
    public sealed class OrdersHistoryPanel : TablePlugin, TradingPlatform.PresentationLayer.Plugins.Services.Linking.ILinkable, TradingPlatform.PresentationLayer.Plugins.Services.Linking.ILinkingArgumentProvider
    {
        /// <summary>
        /// Applied as the table's row limit in Initialize before factory settings; a RowsLimit
        /// value restored through the Settings setter replaces it.
        /// </summary>
        private const int MAX_LAST_ORDER_HISTORY = 10000;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = "Orders History",
                Title = loc.key("$Plugin.Orders.History.Title"),
                Group = PluginGroup.History,
                ShortName = "$Plugin.Orders.History.ShortName",
                SortIndex = 40,
                HelpURL = "https://help.broker.example/en/articles/orders-history",
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    BrowserUsageType = PresentationLayer.Plugins.BrowserUsageType.JustExternal
                },
                CustomProperties = new Dictionary<string, object>() { { "ApplyFactorySettings", true } }
            };
        }
        /// <summary>
        /// Follows the selection: the first selected row's symbol wins, and the base symbol is used
        /// when there is no table or no selection. The setter only forwards to base, so a value set
        /// here is hidden while any row is selected.
        /// </summary>
        public override Symbol CurrentSymbol { 
            get
            {
                if (table != null && table.SelectedItems.Count > 0)
                    return table.SelectedItems[0].CurrentSymbol; 
                return base.CurrentSymbol;
            }
            set { base.CurrentSymbol = value; } 
        }
        /// <summary>
        /// Builds a new empty item on every read rather than caching one.
        /// </summary>
        protected override PresentationLayer.Renderers.Table.TableItem AssociatedTableItem
        {
            get
            {
                return new OrderHistoryStaticTableItem();
            }
        }
        /// <summary>
        /// Three layout units wide and one unit high.
        /// </summary>
        public override Size DefaultSize
        {
            get
            {
                return new Size(base.UnitSize.Width * 3, base.UnitSize.Height);
            }
        }
        /// <summary>
        /// The getter appends RowsLimit (minimum 10) and an invisible DateTimeRange entry, so the
        /// chosen range is saved with the panel. The setter hands the whole list to base first,
        /// then reads those two entries back from the same list.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;

                settings.Add(new SettingItemInteger("RowsLimit", this.table.RowsLimit)
                {
                    Text = loc._("Orders.Trades.Limit"),
                    SortIndex = 11,
                    Minimum = 10
                });

                settings.Add(new SettingItemRangeSelector("DateTimeRange", _dateTimeRange)
                {
                    VisibilityMode = VisibilityMode.Invisible,
                });

                return settings;
            }
            set
            {
                var settingsHolder = new SettingsHolder(value);

                base.Settings = value;

                // The cast requires the stored value to be a boxed int.
                if (settingsHolder.TryGetValue("RowsLimit", out var rowLimitSetting))
                    this.table.RowsLimit = (int)rowLimitSetting.Value ;

                if (settingsHolder.TryGetValue("DateTimeRange", out var dateTimeRangeSetting))
                {
                    // A value of any other type is ignored and the current range is kept.
                    if (dateTimeRangeSetting.Value is DateTimeRange dtr)
                        _dateTimeRange = dtr;
                }
            }
        }
       
        protected override PresentationLayer.Renderers.Toolbar.ToolBarRenderer TopToolBar
        {
            get
            {
                return _toolbar;
            }
        }
       
        private PresentationLayer.Renderers.Toolbar.ToolBarRenderer _toolbar;
        private PresentationLayer.Renderers.Toolbar.ToolbarRendererComboBoxItem _timeFrameButton;
        private PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItem _dateStartButton;
        private PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItem _dateEndButton;
        private PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItem _refreshButton;
        private PresentationLayer.Renderers.Toolbar.ToolBarRendererLabelItem _processingLabel;
        private DateTimeRange _dateTimeRange;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Write-only. Writes are dropped until Initialize has created the label; marking the
        /// toolbar dirty makes the new text paint. The loader's progress callback writes here from
        /// background work.
        /// </summary>
        private string ProcessingText
        {
            set
            {
                if(_processingLabel != null)
                {
                    _processingLabel.Text = value;
                    _toolbar?.BGisDirty();
                }
            }
        }
        public override void Initialize()
        {
            base.Initialize();

            Core.Instance.OrdersHistoryAdded += OnOrderHistoryAdded;
            // Starts from the first entry of a freshly built preset dictionary. Populate may
            // replace it with a restored range.
            _dateTimeRange = GetDateTimeRanges()
               .Values
               .First();

            _toolbar = new PresentationLayer.Renderers.Toolbar.ToolBarRenderer(Window.CreateRenderingControl());
            _toolbar.AddItem(_timeFrameButton = new PresentationLayer.Renderers.Toolbar.ToolbarRendererComboBoxItem
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5
            });
            // Subscribed before Items and the selection are set, so later selection changes run
            // OnTimeFrameButtonValueChanged.
            _timeFrameButton.ValueChanged += OnTimeFrameButtonValueChanged;
            // Each preset becomes a combo item whose text is the localized key and whose Value is
            // the DateTimeRange. OnTimeFrameButtonValueChanged and Populate cast that Value back.
            var items = new List<PresentationLayer.Plugins.ViewControllers.ComboItem>();
            foreach (var pair in GetDateTimeRanges())
            {
                var comboItem = new PresentationLayer.Plugins.ViewControllers.ComboItem(pair.Key, pair.Value);
                items.Add(comboItem);
            }
            _timeFrameButton.Items = items;

            // Hidden until the custom range type is chosen (see OnTimeFrameButtonValueChanged).
            // Their text is set by OnDateChanged.
            _toolbar.AddItem(_dateStartButton = new PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItem
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItemContentType.Text,
                FontBrush = new SolidBrush(PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
                Visible = false
            });
            _dateStartButton.OnMouseClick += 
                OnDateStartButtonMouseClick;
            _toolbar.AddItem(_dateEndButton = new PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItem
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItemContentType.Text,
                FontBrush = new SolidBrush(PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
                Visible = false
            });
            _dateEndButton.OnMouseClick 
                += OnDateEndButtonMouseClick;
            _toolbar.AddItem(_refreshButton = new PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItem
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItemContentType.Text,
                FontBrush = new SolidBrush(PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
                Text = loc._("Refresh").ToUpper(),
                Visible = false
            });
            _refreshButton.OnMouseClick 
                += OnRefreshButtonMouseClick;
            // Text arrives through ProcessingText from load progress.
            _toolbar.AddItem(_processingLabel = new PresentationLayer.Renderers.Toolbar.ToolBarRendererLabelItem()
            {
                Height = 16,
                HorizontalAligment = PresentationLayer.Renderers.Toolbar.ToolBarRendererBaseItemHorizontalAligment.Left,
                ForeColor = Color.FromArgb(50, 219, 135),
                Padding = 5,
            });

            this.AlertsAllowed = true;
            AllowDataExport = true;

            CustomPluginTitle = new PresentationLayer.Renderers.Table.TablePluginTitle(table);

            // Set before ApplyFactorySettings, so factory settings can still change the limit.
            table.RowsLimit = MAX_LAST_ORDER_HISTORY;
            this.ApplyFactorySettings();
            // Linking accepts Symbol, Account and OrderParameters scopes, with the table as
            // source; TryGetLinkingArgument answers the OrderParameters scope.
            RegisterService<PresentationLayer.Plugins.Services.Linking.LinkingPluginService>(s =>
            {
                s.AllowedScopes = new PresentationLayer.Plugins.Services.Linking.Models.Scopes.LinkingScope[]
                {
                    PresentationLayer.Plugins.Services.Linking.Models.Scopes.LinkingScope.Symbol,
                    PresentationLayer.Plugins.Services.Linking.Models.Scopes.LinkingScope.Account,
                    PresentationLayer.Plugins.Services.Linking.Models.Scopes.LinkingScope.OrderParameters,
                };
            }).UseTableAsSource();
        }
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // Stays true only when the combo selection is already the wanted item; only then does
            // Populate load directly, and otherwise that direct load is skipped.
            var flg = true;
            // For a restored custom range, the last combo item's value is overwritten with it, so
            // the lookup below finds it, and the date buttons show its bounds.
            if (_dateTimeRange.RangeType == DateTimeRangeType.CustomDeprecated)
            {
                _timeFrameButton.Items.Last().Value = _dateTimeRange;
                OnDateChanged();
            }

            // Matches items by == against the current range and falls back to the first item when
            // none match.
            var item =
                _timeFrameButton.Items.FirstOrDefault(_ => (DateTimeRange)_.Value == _dateTimeRange) ??
                _timeFrameButton.Items.FirstOrDefault();
            if (item != _timeFrameButton.SelectedItem)
            {
                _timeFrameButton.SelectedItem = item;
                flg = false;
            }
            if (flg)
            {
                UpdateOrdersHistory();
            }
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            // Pushes the table down by 30, the same height the toolbar is given below, only while
            // the toolbar is shown.
            if (table != null)
                table.Layout.Margin = NonClientMargin.AddTop((this.ShowToolBar ? 30 : 0));
            if (_toolbar != null)
            {
                _toolbar.Layout.VerticalAlignment = PresentationLayer.Plugins.NativeVerticalAlignment.Top;
                _toolbar.Layout.Margin = NonClientMargin;
                _toolbar.Layout.Height = 30;
                _toolbar.Padding = new PresentationLayer.Plugins.NativeThickness(5,5,5,5);
            }
        }

        public override void UpdateSettings()
        {
            base.UpdateSettings();

            // The lots flag is static, so it is shared by every row item; all rows are then
            // redrawn to apply it.
            OrderHistoryStaticTableItem.DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue("DisplayQuantityInLots");
            table?.UpdateAllItems(false, null);
        }

        public override void Dispose()
        {
            // Cancels any running load before unsubscribing, so background work stops adding rows
            // to a disposed panel.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }
            Core.Instance.OrdersHistoryAdded -= OnOrderHistoryAdded;
            DataObjectFilter = null;
            base.Dispose();
        }
        /// <summary>
        /// Called both by core events and by the loader's parallel workers. A null filter admits
        /// every order.
        /// </summary>
        private void OnOrderHistoryAdded(OrderHistory orderHistory)
        {
            if (DataObjectFilter == null || DataObjectFilter(orderHistory))
                table.AddItem(new OrderHistoryStaticTableItem(orderHistory));
        }
        private void OnRefreshButtonMouseClick(PresentationLayer.Renderers.Toolbar.ToolBarRendererBaseItem item)
        {
            // An inverted range only shows an error; the table is left unchanged.
            if (_dateTimeRange.From > _dateTimeRange.To)
            {
                Application.Instance.Notifications.ShowError("Date start cannot be greater than date end");
                return;
            }
            UpdateOrdersHistory();
        }
        /// <summary>
        /// Opens the date picker under the end button, seeded with the current end converted to the
        /// selected time zone and cut to its date; the picker reports back through
        /// OnDateEndChanged.
        /// </summary>
        private void OnDateEndButtonMouseClick(PresentationLayer.Renderers.Toolbar.ToolBarRendererBaseItem item)
        {
            System.Drawing.Point controlLocation = _toolbar.PointToScreen(_dateEndButton.ClientRectangle.Left, _dateEndButton.ClientRectangle.Bottom);

            var parameter = new PluginParameters();
            parameter.Add("ControlLocation", controlLocation);
            parameter.Add("OnValueChanged", new Action<DateTime>(OnDateEndChanged));
            parameter.Add("Date", Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_dateTimeRange.To).Date);

            Application.Instance.SendCommand(new PresentationLayer.Plugins.ApplicationCommandOpenPlugin()
            {
                Name = PluginWindowNames.DATE_PICKER_WINDOW,
                Parameters = parameter
            });
        }
        /// <summary>
        /// Same as the end button, but seeded from the range start and reporting to
        /// OnDateStartChanged.
        /// </summary>
        private void OnDateStartButtonMouseClick(PresentationLayer.Renderers.Toolbar.ToolBarRendererBaseItem item)
        {
            System.Drawing.Point controlLocation = _toolbar.PointToScreen(_dateStartButton.ClientRectangle.Left, _dateStartButton.ClientRectangle.Bottom);

            var parameter = new PluginParameters();
            parameter.Add("ControlLocation", controlLocation);
            parameter.Add("OnValueChanged", new Action<DateTime>(OnDateStartChanged));
            parameter.Add("Date", Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_dateTimeRange.From).Date);

            Application.Instance.SendCommand(new PresentationLayer.Plugins.ApplicationCommandOpenPlugin()
            {
                Name = PluginWindowNames.DATE_PICKER_WINDOW,
                Parameters = parameter
            });
        }
        /// <summary>
        /// Shows both bounds as short dates in the selected time zone; nothing is reloaded here.
        /// </summary>
        private void OnDateChanged()
        {
            _dateStartButton.Text = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_dateTimeRange.From).ToShortDateString();
            _dateEndButton.Text = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_dateTimeRange.To).ToShortDateString();
            _toolbar.BGisDirty();
        }
        /// <summary>
        /// A custom range only refreshes the button text and waits for Refresh. Any other preset
        /// replaces the range and reloads at once. The three custom controls are visible only for
        /// the custom type.
        /// </summary>
        private void OnTimeFrameButtonValueChanged()
        {
            var dtr = (DateTimeRange)_timeFrameButton.SelectedItem.Value;
            if (dtr.RangeType == DateTimeRangeType.CustomDeprecated)
            {
                _dateTimeRange = dtr;
                OnDateChanged();
            }
            else
            {
                _dateTimeRange = dtr;
                UpdateOrdersHistory();
            }
            _refreshButton.Visible = _dateEndButton.Visible = _dateStartButton.Visible = dtr.RangeType == DateTimeRangeType.CustomDeprecated;
        }
        private void UpdateOrdersHistory()
        {
            // Cancelling first stops an older load from still filling the table the new load is
            // about to clear.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }
            _cancellationTokenSource = new CancellationTokenSource();
            // Recomputes the range before capturing From and To, so later edits to _dateTimeRange
            // do not affect this run.
            _dateTimeRange.Update();
            var from = _dateTimeRange.From;
            var to = _dateTimeRange.To;
            // The token is captured locally because the field is replaced by the next call.
            // Passing it to StartNew means an already-cancelled run never starts.
            var token = _cancellationTokenSource.Token;
            Task.Factory.StartNew(() => RefreshOrdersHistory(), token);
            void RefreshOrdersHistory()
            {
                GroupedProgress progress = null;
                try
                {
                    // Group state is saved and drawing suspended before clearing; Regroup below
                    // restores the grouping after all rows are added.
                    table.SaveGroupsState();
                    table.SuspendDrawing = true;
                    table.ClearAll();
                    var connections = Core.Instance.Connections.Connected;
                    // Tracks progress per connection; each request gets its own entry from
                    // progressCache, keyed by connection.
                    progress = new GroupedProgress(connections, token, text => ProcessingText = text);
                    var option = new ParallelOptions { CancellationToken = token };
                    // Connections are fetched in parallel. A failure on one connection is logged
                    // inside the loop, so the others still run. Cancelling the token makes
                    // Parallel.ForEach throw OperationCanceledException, which the outer catch
                    // logs.
                    Parallel.ForEach(connections, option, (connection) =>
                    {
                        try
                        {
                            // Checked before the request, after it and after each row, so a
                            // cancelled run stops adding rows quickly.
                            if (token.IsCancellationRequested)
                            {
                                return;
                            }
                            var parameters = new OrdersHistoryRequestParameters
                            {
                                From = from,
                                To = to,
                                CancellationToken = token,
                                Progress = progress?.progressCache[connection]
                            };
                            var ordersHistory = connection.GetOrdersHistory(parameters);

                            if (token.IsCancellationRequested)
                            {
                                return;
                            }
                            foreach (var orderHistory in ordersHistory)
                            {
                                OnOrderHistoryAdded(orderHistory);
                                if (token.IsCancellationRequested)
                                {
                                    return;
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Core.Instance.Loggers.Log(exception);
                        }
                    });
                    // A cancelled run returns with drawing still suspended; the table is left to
                    // the run that replaced it.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    // Regroup, re-enable drawing and resort, in that order, once all connections
                    // are done.
                    table.Regroup();
                    table.SuspendDrawing = false;
                    table.Resort();
                    Thread.Sleep(1);
                    // Reports an empty string as the final progress.
                    progress?.Report(string.Empty);
                }
                catch (Exception exception)
                {
                    Core.Instance.Loggers.Log(exception);
                }
                finally
                {
                    // Runs on every path, including cancellation and errors.
                    progress?.Dispose();
                }
            }
        }
        private void OnDateEndChanged(DateTime dateTime)
        {
            // The raw picked value is compared with the stored UTC end; an equal value is ignored.
            if (dateTime == _dateTimeRange.To)
                return;
            // Moves to the last tick of the picked day (day D becomes D + 1 day − 1 tick, that is
            // 23:59:59.9999999), then converts from the selected zone to UTC, so the whole picked
            // day is included.
            dateTime = dateTime.Date.AddDays(1).AddTicks(-1);
            dateTime = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(dateTime);
            _dateTimeRange.SetRange(_dateTimeRange.From, dateTime);
            OnDateChanged();
        }
        private void OnDateStartChanged(DateTime dateTime)
        {
            // Like the end handler, a value equal to the stored end is ignored.
            if (dateTime == _dateTimeRange.To)
                return;
            // Uses midnight of the picked day in the selected zone, converted to UTC; the end is
            // kept.
            dateTime = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(dateTime.Date);
            _dateTimeRange.SetRange(dateTime, _dateTimeRange.To);
            OnDateChanged();
        }
        /// <summary>
        /// Builds new range objects on every call. The last-7-days entry is fixed from the current
        /// UTC time when the dictionary is built.
        /// </summary>
        static Dictionary<string, DateTimeRange> GetDateTimeRanges()
        {
            return new Dictionary<string, DateTimeRange>
            {
                [loc._("Drp.Today")] = new DateTimeRange(BusinessLayer.Period.DAY1, DateTimeRangeType.Current),
                [loc._("Drp.Yesterday")] = new DateTimeRange(BusinessLayer.Period.DAY1, BusinessLayer.Period.DAY1, DateTimeRangeType.Current),
                [loc._("Drp.ThisWeek")] = new DateTimeRange(BusinessLayer.Period.WEEK1, DateTimeRangeType.Current),
                [loc._("Drp.ThisMonth")] = new DateTimeRange(BusinessLayer.Period.MONTH1, DateTimeRangeType.Current),
                [loc._("Drp.LastMonth")] = new DateTimeRange(BusinessLayer.Period.MONTH1, DateTimeRangeType.Previous),
                [loc._("Drp.Last7Days")] = new DateTimeRange(DateTime.UtcNow.AddDays(-7), DateTime.UtcNow),
            };
        }

        public override ConnectionDependency GetConnectionStateDependency()
        {
            return ConnectionDependency.TotalDependency;
        }

        #region ILinkable
        /// <summary>
        /// Both the state and the event delegate to the linking service registered in Initialize.
        /// </summary>
        public PresentationLayer.Plugins.Services.Linking.LinkingState LinkingState => GetService<PresentationLayer.Plugins.Services.Linking.LinkingPluginService>().LinkingState;
        public event EventHandler<PresentationLayer.Plugins.Services.Linking.EventArgs.LinkingEntityEventArgs> LinkingStateChanged
        {
            add => GetService<PresentationLayer.Plugins.Services.Linking.LinkingPluginService>().LinkingStateChanged += value;
            remove => GetService<PresentationLayer.Plugins.Services.Linking.LinkingPluginService>().LinkingStateChanged -= value;
        }

        /// <summary>
        /// Returns true for every OrderParameters scope, even when no order row is selected; the
        /// argument then stays null. Other scopes return false. When a row holds an order, the
        /// argument carries its order type and the additional parameters built from it.
        /// </summary>
        public bool TryGetLinkingArgument(PresentationLayer.Plugins.Services.Linking.Models.Scopes.LinkingScope scope, out object argument)
        {
            argument = null;
            if (scope is PresentationLayer.Plugins.Services.Linking.Models.Scopes.OrderParametersLinkingScope)
            {
                if (Table?.SelectedItems?.FirstOrDefault() is OrderHistoryStaticTableItem item)
                {
                    if (item.DataObject is IOrder order)
                    {
                        argument = new PresentationLayer.Plugins.Services.Linking.OrderEntryLinkingArgument()
                        {
                            OrderType = order.OrderType,
                            OrderParameters = new PlaceOrderRequestParameters(order).AdditionalParameters,
                        };
                    }
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
