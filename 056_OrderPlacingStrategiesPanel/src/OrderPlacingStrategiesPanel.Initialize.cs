/*
 * Sets up the order-placing strategies panel and takes it down again. Initialize builds the
 * toolbar, the table's context menu and its handlers, and a hidden log table and top menu. It then
 * subscribes to the platform's strategy created and removed events, whose handlers move to the
 * window's thread before touching rows. Dispose drops those same subscriptions and the selected
 * strategy's log handler before it frees the controls, so the platform keeps no delegate pointing
 * into a disposed panel.
 */
namespace OrderPlacingStrategiesPanel
{
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    /// <summary>
    /// The panel's set-up: the toolbar (stop all, remove all, logs toggle), the strategies table with its context menu,
    /// the log pane under its header, and the handlers that keep them in step with the platform's strategies.
    /// </summary>
    public partial class OrderPlacingStrategiesPanel
    {
        /// <summary>
        /// Both keys hold their own identifier as text, so renaming either constant changes the
        /// string it yields.
        /// </summary>
        private const string LoggingKeys = nameof(LoggingKeys);
        private const string LogsHeightResizeKeys = nameof(LogsHeightResizeKeys);

        public override void Initialize()
        {
            base.Initialize();

            toolBar = new ToolBarRenderer(Window.CreateRenderingControl(nameof(toolBar)));
            // The buttons are created here with no text of their own. Each gets its own click
            // handler, and the remove-all button is wired to deleteToolbarButton_Click.
            stopAllToolbarButton = toolBar.AddItem(new ToolBarRendererButtonItem { ContentType = ToolBarRendererButtonItemContentType.Text, Padding = 5 });
            stopAllToolbarButton.OnMouseClick += stopAllToolbarButton_Click;
            removeAllToolbarButton = toolBar.AddItem(new ToolBarRendererButtonItem { ContentType = ToolBarRendererButtonItemContentType.Text, Padding = 5 });
            removeAllToolbarButton.OnMouseClick += deleteToolbarButton_Click;
            // This is an image button item, yet its content type is set to text like the other
            // two.
            logsToolbarButton = toolBar.AddItem(new ToolBarRendererImageButtonItem { ContentType = ToolBarRendererButtonItemContentType.Text, Padding = 5 });
            logsToolbarButton.OnMouseClick += logsToolbarButton_OnClick;

            stopContextMenuItem = new NativeMenuItem { Action = Stop_OnClick };
            removeContextMenuItem = new NativeMenuItem { Action = Remove_OnClick };
            stopAllContextMenuItem = new NativeMenuItem { Action = StopAll_OnClick };
            removeAllContextMenuItem = new NativeMenuItem { Action = Delete_OnClick };
            // The four items are appended to the list in this order.
            table.ContextMenuItems.AddRange(new[] { stopContextMenuItem, removeContextMenuItem, stopAllContextMenuItem, removeAllContextMenuItem });
            table.SelectionChanged += Strategy_OnChangedProperty;
            table.CellValueChanged += Table_OnCellValueChanged;
            table.CellClicked += Table_OnCellClicked;

            topMenu = Window.CreateRenderingControl(nameof(topMenu));
            logs = new Table(Window.CreateRenderingControl(nameof(logs)), Window.ClipboardManager);
            // The columns come from a blank LoggerEventTableItem, and both the log table and the
            // top menu start hidden.
            logs.SetColumns(new LoggerEventTableItem());
            logs.Layout.Visible = false;
            topMenu.Layout.Visible = false;

            // The subscriptions come after every control exists, so an event that fires straight
            // away still finds a table to add its row to.
            Core.Instance.OrderPlacingStrategies.StrategyCreated += OnStrategyCreated;
            Core.Instance.OrderPlacingStrategies.StrategyRemoved += OnStrategyRemoved;
            // ResizeLogTable and Localize run last, after every control above has been created.
            ResizeLogTable();
            Localize();
        }

        public override void Dispose()
        {
            Core.Instance.OrderPlacingStrategies.StrategyCreated -= OnStrategyCreated;
            Core.Instance.OrderPlacingStrategies.StrategyRemoved -= OnStrategyRemoved;
            // A strategy may outlive the panel. Its NewLog event keeps this handler, and so the
            // panel, until the handler is removed here.
            if (selectedOrderPlacingStrategy != null)
                selectedOrderPlacingStrategy.NewLog -= SelectedStrategyLog;
            // The null checks cover a Dispose that runs without Initialize having built these
            // controls. The base disposal runs last.
            logs?.Dispose();
            toolBar?.Dispose();
            base.Dispose();
        }

        // The platform's events come from the strategies' threads: the rows are changed on the window's thread.
        private void OnStrategyCreated(OrderPlacingStrategy strategy) => Window.InvokeAsync(() => AddRow(strategy));

        /// <summary>
        /// InvokeAsync queues the removal instead of waiting for it, so the event returns before
        /// the row is gone.
        /// </summary>
        private void OnStrategyRemoved(OrderPlacingStrategy strategy) => Window.InvokeAsync(() => RemoveRow(strategy));

        /// <summary>A click on a row's action cell cancels a working strategy or removes a finished one.</summary>
        private void Table_OnCellClicked(TableItem item, int columnIndex)
        {
            // Clicks on any other column are ignored, and so are rows that are not strategy items.
            if (columnIndex == OrderPlacingStrategyTableItem.STATE_COLUMN_INDEX && item is OrderPlacingStrategyTableItem strategyItem)
                strategyItem.Execute();
        }
    }
}
