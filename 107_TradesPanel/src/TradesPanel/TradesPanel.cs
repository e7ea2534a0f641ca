/*
 * Lists the trades whose time falls inside a chosen date range: it loads history from the
 * connected connections and then appends live trades as the core raises them. Initialize builds a
 * toolbar with a range combo box, two date buttons, an apply button and an export button, and it
 * subscribes to trade events. Populate selects the combo entry that matches the stored range and
 * starts the first load. PopulateTable cancels any earlier load, clears the table and queries each
 * connection in parallel on a background task, sending every received trade through the same range
 * check used for live trades. The shared range field is changed by the combo, the date picker
 * callbacks and saved settings.
 */
namespace TradesPanel
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Globalization;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;

  using TradingPlatform.BusinessLayer;
  using TradingPlatform.BusinessLayer.Utils;
  using TradingPlatform.PresentationLayer.Plugins;
  using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
  using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
  using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
  using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
  using TradingPlatform.PresentationLayer.Renderers.Table;
  using TradingPlatform.PresentationLayer.Renderers.Toolbar;

  using UsersAudit;

  using Resources = global::TradesPanel.Properties.Resources;

  /// <summary>
  /// Displays trades for the selected time range.
  /// </summary>
  public class TradesPanel : TablePlugin, ILinkable
  {
    #region initialization

    /// <summary>
    /// Gets plugin initialization info
    /// </summary>
    public static PluginInfo GetInfo()
    {
      // Places the panel in the Monitoring group with panel-style window parameters and the
      // ResizeToContentSize custom property set.
      return new()
      {
        Name = TradesPanelStrings.PluginName,

        Title = loc.key(TradesPanelStrings.Title),

        Group = PluginGroup.Monitoring,

        ShortName = TradesPanelStrings.ShortName,

        SortIndex = 30,

        HelpURL = TradesPanelStrings.Documentation,

        WindowParameters = new(NativeWindowParameters.Panel)
        {BrowserUsageType = BrowserUsageType.Inactive},

        CustomProperties = new()
        {
          {"ResizeToContentSize", true}
        }
      };
    }
    #endregion

    #region dimensions
    /// <summary>
    /// Default plugin size
    /// </summary>
    public override Size DefaultSize
    {
      get => new(UnitSize.Width * 3, UnitSize.Height);
    }
    #endregion

    #region associated table item

    /// <summary>
    /// Returns table item that will be linked to this table
    /// </summary>
    protected override TableItem AssociatedTableItem
    {
      get => new TableTradeItem();
    }

    /// <inheritdoc/>
    public override Symbol CurrentSymbol
    {
      // While a row is selected, the first selected trade's symbol takes precedence over the
      // panel's own symbol. With no table or no selection, the base value is returned.
      get => this.table != null && this.table.SelectedItems.Count > 0 ? this.table.SelectedItems[0].CurrentSymbol : base.CurrentSymbol;
      set => base.CurrentSymbol = value;
    }
    #endregion

    #region controls and plugin item

    protected ToolBarRenderer toolBarRenderer;
    protected ToolbarRendererComboBoxItem rangeController;

    private ToolBarRendererLabelItem processingItem;
    private ToolBarRendererButtonItem fromDateButton;
    private ToolBarRendererButtonItem toDateButton;
    private ToolBarRendererButtonItem applyButton;
    private ToolBarRendererButtonItem exportButton;

    /// <summary>
    /// Context menu entry that reloads history from the server; it is created in the constructor so
    /// it exists before Localize sets its text.
    /// </summary>
    private readonly NativeMenuItem extendedSubscriptionItem;
    #endregion

    #region settings

    /// <summary>
    /// Active time window, with From and To held in UTC. Every reader calls Update() first, so
    /// dynamic ranges are recomputed against the current time.
    /// </summary>
    private DateTimeRange range;
    private const int DEFAULT_ROWS_LIMIT = 10000;
    /// <summary>
    /// Cancels the running history load; PopulateTable replaces it on each call and Dispose cancels
    /// it.
    /// </summary>
    private CancellationTokenSource cancellationToken;

    /// <inheritdoc/>
    public override IList<SettingItem> Settings
    {
      get
      {
        var settings = base.Settings;

        // The rows limit is exposed with a minimum of 10, and the range is stored as an invisible
        // setting so it is saved with the layout without appearing in the settings UI.
        settings.Add(new SettingItemInteger(COUNT, this.table.RowsLimit)
        {
          Text = loc._("Rows count limit", null, TradesPanelStrings.ActionsLocKey),
          SortIndex = 11,
          Minimum = 10
        });

        settings.Add(new SettingItemRangeSelector(RANGE, this.range)
        {
          VisibilityMode = VisibilityMode.Invisible
        });

        return settings;
      }

      set
      {
        var settingsDictionary = new SettingsHolder(value);

        // Base settings are applied first, then COUNT and RANGE are read back; a RANGE value that
        // is not a DateTimeRange leaves the current range untouched.
        base.Settings = value;

        if (settingsDictionary.TryGetValue(COUNT, out var setting))
        {
          this.table.RowsLimit = (int)setting.Value;
        }

        if (settingsDictionary.TryGetValue(RANGE, out setting) && setting.Value is DateTimeRange newRange)
        {
          this.range = newRange;
        }
      }
    }

    #endregion

    #region subscription

    /// <inheritdoc/>
    protected override ToolBarRenderer TopToolBar => this.toolBarRenderer;
    #endregion

    /// <summary>
    /// Processing message
    /// </summary>
    public string ProcessingText
    {
      // Write-only. It is ignored until Initialize has created the label, and it marks the toolbar
      // background dirty so the new text is redrawn. The load progress callback also sets it from
      // background threads.
      set
      {
        if (this.processingItem != null)
        {
          this.processingItem.Text = value;
          this.toolBarRenderer?.BGisDirty();
        }
      }
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public TradesPanel()
    {
      this.extendedSubscriptionItem = new()
      {
        Action = this.ExtendedSubscriptionItem_Click
      };
    }

    /// <summary>
    /// Plugin initialization
    /// </summary>
    public override void Initialize()
    {
      base.Initialize();

      // Live trades are handled from this point on; Instance_TradeAdded drops any trade outside
      // the current range.
      Core.Instance.TradeAdded += this.Instance_TradeAdded;

      // The first range GetRanges yields serves as the default until Populate or restored settings
      // replace it.
      range = GetRanges().Values.First();

      this.toolBarRenderer = new ToolBarRenderer(this.Window.CreateRenderingControl());

      this.rangeController = this.toolBarRenderer.AddItem(new ToolbarRendererComboBoxItem()
      {
        Width = 95,
        Height = 20,
        TextCorrectionY = -2,
        Padding = 5,
      });

      this.rangeController.ValueChanged += this.RangeController_ValueChanged;

      var items = new List<ComboItem>();

      // Each combo entry keeps the localized label as its text and the DateTimeRange as its value;
      // IsCurrentRange later compares these values with the active range.
      foreach (var period in GetRanges())
      {
        var item = new ComboItem(period.Key, period.Value);

        items.Add(item);
      }

      this.rangeController.Items = items;

      // The date buttons start hidden and are shown by RangeController_ValueChanged only when a
      // Static range is selected.
      this.fromDateButton = this.toolBarRenderer.AddItem(new ToolBarRendererButtonItem()
      {
        Width = 95,
        Height = 20,
        TextCorrectionY = -2,
        Padding = 5,

        ContentType = ToolBarRendererButtonItemContentType.Symbol,
        FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
        Visible = false
      });

      this.fromDateButton.OnMouseClick += this.DateTimeFromButton_MouseClick;

      this.toDateButton = this.toolBarRenderer.AddItem(new ToolBarRendererButtonItem()
      {
        Width = 95,
        Height = 20,
        TextCorrectionY = -2,
        Padding = 5,

        ContentType = ToolBarRendererButtonItemContentType.Symbol,
        FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
        Visible = false
      });

      this.toDateButton.OnMouseClick += this.DateTimeToButton_MouseClick;

      // For a Static range, clicking this button starts the load after the bounds are checked.
      this.applyButton = this.toolBarRenderer.AddItem(new ToolBarRendererButtonItem()
      {
        Width = 95,
        Height = 20,
        TextCorrectionY = -2,
        Padding = 5,

        ContentType = ToolBarRendererButtonItemContentType.Symbol,
        FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
        Text = loc._("TODAY").ToUpper(),
        Visible = false
      });

      this.applyButton.OnMouseClick += this.ApplyButton_MouseClick;

      this.exportButton = this.toolBarRenderer.AddItem(new ToolBarRendererButtonItem()
      {
        Width = 95,
        Height = 20,
        TextCorrectionY = -2,
        Padding = 5,

        ContentType = ToolBarRendererButtonItemContentType.Symbol,
        FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
        Text = loc._("YESTERDAY").ToUpper(),
        Visible = false
      });

      this.exportButton.OnMouseClick += this.ExportButton_MouseClick;

      this.processingItem = this.toolBarRenderer.AddItem(new ToolBarRendererLabelItem()
      {
        Height = 16,
        HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left,

        ForeColor = Color.FromArgb(50, 219, 135),
        Padding = 5
      });

      // Gives the date buttons text for the default range before they are first shown.
      this.SetDateTimeRangeBorders();

      this.AllowDataExport = true;
      this.AlertsAllowed = true;
      // Sets the default cap on rows; restored settings may overwrite it through the Settings
      // setter.
      this.table.RowsLimit = DEFAULT_ROWS_LIMIT;
      this.table.ContextMenuItems.Add(this.extendedSubscriptionItem);

      this.ApplyFactorySettings();

      // Linking is limited to symbol and account scopes, and the table acts as the source of
      // linked values.
      RegisterService<LinkingPluginService>(service => service.AllowedScopes = new[] { LinkingScope.Symbol, LinkingScope.Account }).UseTableAsSource();
    }

    /// <summary>
    /// Plugin populating procedure.
    /// </summary>
    /// <param name="args">Parameters of plugin population <see cref="PluginParameters"/></param>
    public override void Populate(PluginParameters args = null)
    {
      base.Populate(args);

      if (args != null && args.GetParam(ShowToolBarPopupKey) is bool showToolBar)
      {
        this.ShowToolBar = showToolBar;
      }

      // A range passed in the parameters is wrapped in a new DateTimeRange rather than kept as the
      // caller's object.
      if (args?.GetParam(DateTimeRangeKey) is DateTimeRange paramsRange)
      {
        this.range = new(paramsRange);
      }

      var needSubscribe = true;
      // A Static range is stored in the last combo entry, the Custom one, so that IsCurrentRange
      // can match it below.
      if (this.range.RangeType == DateTimeRangeType.Static)
      {
        this.rangeController.Items.Last().Value = this.range;
      }

      // If no entry equals the current range, the first entry is used instead.
      var item = this.rangeController.Items.FirstOrDefault(this.IsCurrentRange) ?? this.rangeController.Items.FirstOrDefault();

      // When the selection changes to a dynamic range, loading is left to the ValueChanged
      // handler, which populates dynamic ranges. A static range is loaded here because that
      // handler only refreshes the date buttons for it.
      if (item != this.rangeController.SelectedItem)
      {
        this.rangeController.SelectedItem = item;
        needSubscribe = this.range.RangeType == DateTimeRangeType.Static;
      }

      if (needSubscribe)
      {
        this.PopulateTable(false);
      }
    }

    /// <summary>
    /// Plugin localization method
    /// </summary>
    public override void Localize()
    {
      this.extendedSubscriptionItem.Text = loc._("Reload from server", null, TradesPanelStrings.ActionsLocKey);

      base.Localize();
    }

    /// <summary>
    /// Plugin destructor
    /// </summary>
    public override void Dispose()
    {
      // Stops any history load still running before the trade subscription is removed.
      this.cancellationToken?.Cancel();
      Core.Instance.TradeAdded -= this.Instance_TradeAdded;
      this.DataObjectFilter = null;
      base.Dispose();
    }

    /// <summary>
    /// Plugin settings changed.
    /// </summary>
    public override void UpdateSettings()
    {
      base.UpdateSettings();

      if (this.table != null)
      {
        // DisplayQuantityInLots is static on TableTradeItem, so the flag is shared by every table
        // item; UpdateAllItems redraws the rows with the new quantity format.
        TableTradeItem.DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue(Resources.SettingQuantityInLotsKey);

        this.table.UpdateAllItems();
      }
    }

    /// <summary>
    /// Reacts when plugin layout is updated
    /// </summary>
    protected override void OnLayoutUpdated()
    {
      base.OnLayoutUpdated();

      if (this.table != null)
      {
        // Shifts the table down by the toolbar's 30-pixel height while the toolbar is visible.
        this.table.Layout.Margin = this.NonClientMargin.AddTop(this.ShowToolBar ? 30 : 0);
      }

      if (this.toolBarRenderer != null)
      {
        this.toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
        this.toolBarRenderer.Layout.Margin = this.NonClientMargin;
        this.toolBarRenderer.Layout.Height = 30;
        this.toolBarRenderer.Padding = new(5, 5, 5, 5);
      }
    }

    /// <summary>
    /// Called before the context menu is shown
    /// </summary>
    protected override void ShowContextMenu(NativeContextMenu contextMenu)
    {
      // Enabled when at least one connected connection allows reloading from the server;
      // PopulateTable(true) applies the same filter.
      this.extendedSubscriptionItem.Enabled = Core.Instance.Connections.Connected.Any(x => x.TradesHistoryMetadata.AllowReloadFromServer);

      base.ShowContextMenu(contextMenu);
    }

    /// <summary>
    /// Trade added handler.
    /// </summary>
    protected void Instance_TradeAdded(Trade trade)
    {
      // Handles both live trades and history chunks from PopulateTable. Both bounds are inclusive.
      // Example: with Today selected, a trade stamped one minute before midnight yesterday fails
      // the From check and is skipped.
      if (this.DataObjectFilter != null && !this.DataObjectFilter(trade))
      {
        return;
      }

      this.range.Update();

      var from = this.range.From;
      var to = this.range.To;

      if (trade.DateTime < from)
        return;

      if (trade.DateTime > to)
        return;

      this.table.AddItem(new TableTradeItem(trade));
    }

    /// <summary>
    /// Handles range controller action
    /// </summary>
    private void RangeController_ValueChanged()
    {
      // A Static range only updates the date button texts, and loading waits for the apply button.
      // A dynamic range loads at once.
      var range = (DateTimeRange)this.rangeController.SelectedItem.Value;
      if (range.RangeType == DateTimeRangeType.Static)
      {
        this.range = range;
        this.SetDateTimeRangeBorders();
      }
      else
      {
        this.range = range;
        this.PopulateTable(false);
      }


      // The chained assignment shows the to-date, apply and from-date buttons only for a Static
      // range.
      var isVisible = this.toDateButton.Visible = this.applyButton.Visible = range.RangeType == DateTimeRangeType.Static;
      this.fromDateButton.Visible = isVisible;
    }

    /// <summary>
    /// Handler of the ExtendedSubscription click
    /// </summary>
    private void ExtendedSubscriptionItem_Click(NativeMenuItem item)
    {
      this.PopulateTable(true);
    }

    /// <summary>
    /// Gets ranges list
    /// </summary>
    private static Dictionary<String, DateTimeRange> GetRanges()
    {
      // Builds a fresh dictionary on each call, keyed by localized labels. The Custom entry is
      // computed at call time as the last seven days up to now in UTC. Yesterday uses the
      // two-period constructor.
      return new()
      {
        [loc._("Today")] = new DateTimeRange(Period.DAY1, DateTimeRangeType.DynamicFromTheLastPeriodBeginning),
        [loc._("Yesterday")] = new DateTimeRange(Period.DAY1, Period.DAY1, DateTimeRangeType.DynamicFromTheLastPeriodBeginning),
        [loc._("Week")] = new DateTimeRange(Period.WEEK1, DateTimeRangeType.DynamicFromTheLastPeriod),
        [loc._("Month")] = new DateTimeRange(Period.MONTH1, DateTimeRangeType.DynamicFromTheLastPeriodBeginning),
        [loc._("Month (rolling)")] = new DateTimeRange(Period.MONTH1, DateTimeRangeType.DynamicFromTheLastPeriod),
        [loc._("Custom")] = new DateTimeRange(DateTime.UtcNow.AddDays(-7), DateTime.UtcNow)
      };
    }

    /// <summary>
    /// Sets range in toolbar.
    /// </summary>
    private void SetDateTimeRangeBorders()
    {
      // The bounds are stored in UTC but shown as short dates in the user's selected time zone.
      this.fromDateButton.Text = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.range.From).ToShortDateString();
      this.toDateButton.Text = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.range.To).ToShortDateString();

      this.toolBarRenderer.BGisDirty();
    }

    /// <summary>
    /// Populates trades list from server history
    /// </summary>
    protected virtual void PopulateTable(Boolean forceReload)
    {
      // Cancelling and disposing the previous source makes an earlier load stop before the new one
      // starts.
      this.cancellationToken?.Cancel();
      this.cancellationToken?.Dispose();
      this.cancellationToken = new();

      // A forced reload queries only connections that allow reloading from the server; a normal
      // load queries every connected connection.
      var connections = Core.Instance.Connections.Connected.Where(connection => !forceReload || connection.TradesHistoryMetadata.AllowReloadFromServer).ToArray();

      // With nothing to query, the table is cleared and the processing text removed, and no task
      // is started.
      if (!connections.Any())
      {
        this.table.SaveGroupsState();
        this.table.ClearAll();
        this.ProcessingText = null;
        return;
      }

      this.ProcessingText = loc._("Processing", null, TradesPanelStrings.ActionsLocKey);

      // The bounds are taken once here so that every connection queries the same window.
      this.range.Update();

      var from = this.range.From;
      var to = this.range.To;
      var token = this.cancellationToken.Token;

      Task.Factory.StartNew(() =>
      {
        try
        {
          // Drawing stays suspended while chunks arrive and is resumed by the final callback of
          // the last connection.
          this.table.SaveGroupsState();
          this.table.SuspendDrawing = true;
          this.table.ClearAll();

          // Progress is tracked per connection through progressCache and reported as messages into
          // ProcessingText.
          var tradesProgress = new GroupedProgress(connections, token, (message) => this.ProcessingText = message);

          var processed = 0;

          Parallel.ForEach(connections, new ParallelOptions { CancellationToken = token }, (connection) =>
          {
            try
            {
              if (token.IsCancellationRequested)
                return;

              Core.Instance.GetTrades(new TradesHistoryRequestParameters
              {
                CancellationToken = token,
                From = from,
                To = to,
                Progress = tradesProgress.progressCache[connection],
                ForceReload = forceReload
              }, (obj, isLastResult) =>
              {
                try
                {
                  if (token.IsCancellationRequested)
                    return;

                  // Each chunk is capped at the rows limit, then every trade goes through
                  // Instance_TradeAdded, so history and live trades pass the same filter and range
                  // checks.
                  var results = this.CheckTradesAmount(obj);

                  foreach (var trade in results)
                  {
                    this.Instance_TradeAdded(trade);
                    if (token.IsCancellationRequested)
                      return;
                  }

                  // Only the final callback of each connection counts toward completion.
                  if (!isLastResult)
                  {
                    return;
                  }

                  // Interlocked keeps the count right across parallel callbacks. Example: with
                  // three connections, the third final callback brings the count to 3 and runs the
                  // regroup, redraw, resort and empty progress report exactly once.
                  if (Interlocked.Increment(ref processed) == connections.Length)
                  {
                    this.table.Regroup();
                    this.table.SuspendDrawing = false;
                    this.table.Resort();
                    Thread.Sleep(1);
                    ((IProgress<string>)tradesProgress).Report(string.Empty);
                    tradesProgress.Dispose();
                  }
                }
                catch (Exception exception)
                {
                  Core.Instance.Loggers.Log(exception);
                }
              }, connection.Id);
            }
            catch (Exception exception)
            {
              Core.Instance.Loggers.Log(exception);
            }
          });
        }
        catch (Exception exception)
        {
          Core.Instance.Loggers.Log(exception);
        }
      }, token);
    }

    /// <summary>
    /// Check count of trades if it surpasses the table limit then cut to the limit size
    /// </summary>
    protected IList<Trade> CheckTradesAmount(IList<Trade> trades)
    {
      // The check applies to one received list, not to the table's total. Example: with a limit of
      // 10000 and 12000 trades received, an error is shown and the 10000 earliest trades by
      // DateTime are kept.
      if (trades.Count > this.table.RowsLimit)
      {
        Application.Instance.Notifications.ShowError(loc._($"Too many trades in selected time range. Received {trades.Count}. Limit is {table.RowsLimit}. Table contains only {table.RowsLimit} trades. Remove filters or try again with a shorter time range.", null, TradesPanelStrings.ActionsLocKey));
        trades = trades.OrderBy(item => item.DateTime).Take(this.table.RowsLimit).ToList();
      }

      return trades;
    }

    /// <summary>
    /// Provides the connection state capability.
    /// </summary>
    public override ConnectionDependency GetConnectionStateDependency()
    {
      return ConnectionDependency.TotalDependency;
    }
    #region ILinkable implementation

    /// <inheritdoc/>
    public LinkingState LinkingState => GetService<LinkingPluginService>().LinkingState;

    /// <inheritdoc/>
    public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
    {
      // Both accessors forward to the linking service, so handlers attach to the service's event.
      add => GetService<LinkingPluginService>().LinkingStateChanged += value;
      remove => GetService<LinkingPluginService>().LinkingStateChanged -= value;
    }
    #endregion


    /// <summary>
    /// Compares with the DateTimeRange == operator.
    /// </summary>
    private bool IsCurrentRange(ComboItem item) => (DateTimeRange)item.Value == this.range;

    private void ExportButton_MouseClick(ToolBarRendererBaseItem item)
    {
      // An empty table stops the export with an error before any confirmation dialog is shown.
      if (this.table.RowsArray.Count == 0)
      {
        Application.Instance.Notifications.ShowError(loc._("There are no trades to export", null, TradesPanelStrings.ActionsLocKey));
        return;
      }

      Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
      {
        Buttons = MessageBoxButton.YesNo,
        Message = loc._("Export trades?", null, TradesPanelStrings.ActionsLocKey),
        Callback = this.ToolbarActionDialogHandler
      }, this.ID);
    }

    private void ApplyButton_MouseClick(ToolBarRendererBaseItem item)
    {
      // Loading stops with an error when the custom start date is later than the end date.
      if (this.range.From > this.range.To)
      {
        Application.Instance.Notifications.ShowError("Start date is later than end date");
        return;
      }

      this.PopulateTable(false);
    }

    private void ToolbarActionDialogHandler(MessageBoxResult result)
    {
      if (result == MessageBoxResult.Yes)
      {
        try
        {
          // Only Trade objects that have both a symbol and an account are exported. Dates use an
          // invariant format with a UTC suffix, and missing PnL or fee values become 0.
          var tradesInfo = this.table.GetRows<TableTradeItem>()
            .Select(row => row.item.DataObject)
            .OfType<Trade>()
            .Where(item => item.Symbol != null)
            .Where(item => item.Account != null)
            .Select(item => new UserTradeInfoImport
            {
              tradeId = item.Id,
              date = item.DateTime.ToString("yyyy-MM-dd HH:mm:ss.FFF", CultureInfo.InvariantCulture) + " (UTC)",
              symbolName = item.Symbol.Name,
              accountName = item.Account.Name,
              price = item.Price,
              quantity = item.Quantity,
              side = item.Side == Side.Buy ? "BUY" : "SELL",
              pnl = item.NetPnl?.Value ?? 0,
              grossPnl = item.GrossPnl?.Value ?? 0,
              fee = item.Fee?.Value ?? 0,
            })
            .ToArray();

          // The send cannot be cancelled; any exception is logged and no success notification is
          // shown.
          var usersAudit = new UsersAuditManager(Resources.AppName, Core.Instance.Licences.AccessToken);
          usersAudit.SendTradeInfo(tradesInfo, System.Threading.CancellationToken.None);
          Application.Instance.Notifications.ShowNotification(
            "Export was successfull.",
            Resources.SuccessfulExportText,
            Resources.PackageSuccessContentName,
            NativeWindowDefaultPositionType.ScreenCenter);
        }
        catch (Exception exc)
        {
          Core.Instance.Loggers.Log(exc);
        }
      }
    }

    /// <summary>
    /// The picked day is stretched to its last tick in the selected time zone and then converted to
    /// UTC. Example: picking 5 March gives 5 March 23:59:59.9999999 local time as the new end.
    /// </summary>
    private void DateTimeToSelected(DateTime value)
    {
      if (value == this.range.To)
      {
        return;
      }

      var toLocal = value.Date;
      toLocal = toLocal.AddDays(1);
      value = toLocal.AddTicks(-1);

      value = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(value);

      this.range.SetRange(this.range.From, value);
      this.SetDateTimeRangeBorders();
    }

    private void DateTimeFromSelected(DateTime value)
    {
      if (value == this.range.To)
      {
        return;
      }

      // The start becomes midnight of the picked day in the selected time zone, converted to UTC.
      value = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(value.Date);

      this.range.SetRange(value, this.range.To);
      this.SetDateTimeRangeBorders();
    }

    private void DateTimeToButton_MouseClick(ToolBarRendererBaseItem item)
    {
      // Opens the date selector just below the button, showing the current end date in local time;
      // the chosen date comes back through DateTimeToSelected.
      var menuLocation = this.toolBarRenderer.PointToScreen((int)this.toDateButton.ClientRectangle.Left, (int)this.toDateButton.ClientRectangle.Bottom);

      var parameters = new PluginParameters()
        .Add("Requested location", menuLocation)
        .Add(DateTimeSelectorPlugin.CallbackKey, new Action<DateTime>(this.DateTimeToSelected))
        .Add(CurrentDateKey, Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.range.To).Date);

      Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
      {
        Name = DateTimeSelectorPluginName,
        Parameters = parameters
      });
    }

    private void DateTimeFromButton_MouseClick(ToolBarRendererBaseItem item)
    {
      var menuLocation = this.toolBarRenderer.PointToScreen((int)this.fromDateButton.ClientRectangle.Left, (int)this.fromDateButton.ClientRectangle.Bottom);

      var parameters = new PluginParameters()
        .Add("Requested location", menuLocation)
        .Add(DateTimeSelectorPlugin.CallbackKey, new Action<DateTime>(this.DateTimeFromSelected))
        .Add(CurrentDateKey, Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.range.From).Date);

      Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
      {
        Name = DateTimeSelectorPluginName,
        Parameters = parameters
      });
    }

    /// <summary>
    /// Keys under which the range and the rows limit are stored in the settings.
    /// </summary>
    private const String RANGE = nameof(RANGE);
    private const String COUNT = nameof(COUNT);
  };
}
