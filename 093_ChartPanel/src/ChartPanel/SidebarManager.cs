/*
 * Builds and runs the narrow toolbar beside a chart. It holds buttons for indicators, overlays,
 * alerts and alert settings, undo and redo, show/hide and remove-all menus, the object manager,
 * and one button per favorite drawing tool. Call Initialize once after construction and before any
 * other member, since the toolbar and buttons only exist from then on. Each click either submits a
 * command to the chart's CommandProcessor or opens a plugin through
 * Application.Instance.SendCommand. Menus are built at click time and then shown through
 * window.InvokeAsync. Favorite buttons are added and removed as DrawingToolsRegistry reports
 * changes, and RefreshUndoRedoButtons must be called from outside to update which buttons are
 * enabled.
 */
namespace ChartPanel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Drawing;
    using System;
    using TradingPlatform.BusinessLayer;
    using Uids = global::ChartPanel.Resources.Uids;
    using TradingPlatform.BusinessLayer.Chart;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Resources;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Overlays;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading;

    public class SidebarManager
    {
        private const string IndicatorIcon = "\uE900";

        private const string OverlayIcon = "\uE914";

        private const string ResetHistoryIcon = "\uE907";

        private const string SettingIcon = "\uE904";

        private const string AlertIcon = "\uE94A";

        /// <summary>
        /// Used as both the width and the height of every button made by PrepareButton, so all
        /// buttons are square.
        /// </summary>
        private const int ToolbarItemWidth = 20;

        /// <summary>
        /// Spacing used around buttons and separators, and as the toolbar's bottom padding when the
        /// bottom separator is hidden.
        /// </summary>
        private const int ToolbarItemPadding = 5;

        /// <summary>
        /// Width of the alert settings window opened by ShowAlertSettingsWindow.
        /// </summary>
        private const int IndicatorWindowWidth = 215;

        private const int IndicatorWindowMarginFromChart = 6;

        /// <summary>
        /// Width of the sidebar while it is visible, and the Size given to every separator.
        /// </summary>
        public const int WIDTH = 30;

        private INativeWindow window;

        private Chart chart;

        private string id;

        private IPlugin owner;

        private ToolBarRenderer toolbar;

        public ToolBarRendererButtonItem addIndicatorButton;

        public ToolBarRendererButtonItem addOverlayButton;

        public ToolBarRendererButtonItem addAlertButton;

        private ToolBarRendererButtonItem alertSettingsButton;

        private ToolBarRendererButtonItem oldDrawingToolButton;

        private ToolBarRendererButtonItem removeAllObjectsButton;

        private ToolBarRendererButtonItem showHideObjectsButton;

        private ToolBarRendererButtonItem undoButton;

        private ToolBarRendererButtonItem redoButton;

        /// <summary>
        /// The favorite drawing button clicked most recently. ReleaseSelectedDrawingButton unchecks
        /// it but leaves the field set.
        /// </summary>
        private ToolBarRendererButtonItem selectedDrawingButton;

        /// <summary>
        /// Created hidden in Initialize; OnLayoutUpdated later shows or hides it to match
        /// showBottomSeparator.
        /// </summary>
        private ToolBarRendererSeparatorItem favoriteDrawingsSeparator;

        /// <summary>
        /// One toolbar item per favorite DrawingType. Adding a type twice throws in Dictionary.Add,
        /// and removing a type that was never added throws in the indexer.
        /// </summary>
        private Dictionary<DrawingType, ToolBarRendererBaseItem> drawingbuttons;

        /// <summary>
        /// Only read by OnLayoutUpdated, so a change takes effect at the next layout update.
        /// </summary>
        public bool IsVisible
        {
            get => isVisible;
            set => isVisible = value;
        }

        private bool isVisible = true;

        private bool allowIndicators = true;

        private bool allowDrawings = true;

        private bool allowOverlays = true;

        /// <summary>
        /// Only stores its arguments; no toolbar or button exists until Initialize runs.
        /// </summary>
        public SidebarManager(INativeWindow window, Chart chart, string ID, Plugin owner)
        {
            this.window = window;
            this.chart = chart;
            this.id = ID;
            this.owner = owner;
        }

        /// <summary>
        /// Reads the toolbar layout, so it needs Initialize to have run. Fractional sizes are
        /// truncated to whole pixels.
        /// </summary>
        public Size Size => new Size((int)toolbar.Layout.Width, (int)toolbar.Layout.Height);

        /// <summary>
        /// Only stored. The flag is read when the show/hide and remove-all menus are built, so it
        /// changes the next menu opened; the add-indicator button itself stays visible.
        /// </summary>
        public bool AllowIndicators
        {
            get => allowIndicators;
            set => allowIndicators = value;
        }

        /// <summary>
        /// Unlike the other two flags, setting this one applies at once to every existing favorite
        /// button and to the alert settings button. Because it dereferences both, it needs
        /// Initialize to have run. Favorite buttons added later read the current value in
        /// AddFavoriteToolsButton.
        /// </summary>
        public bool AllowDrawings
        {
            get => allowDrawings;
            set
            {
                allowDrawings = value;
                foreach (var button in drawingbuttons)
                {
                    button.Value.Visible = allowDrawings;
                }

                alertSettingsButton.Visible = allowDrawings;
            }
        }

        /// <summary>
        /// Only stored; it controls whether overlay entries appear in menus built afterwards.
        /// </summary>
        public bool AllowOverlays
        {
            get => allowOverlays;
            set => allowOverlays = value;
        }

        /// <summary>
        /// Item order matters: AddFavoriteToolsButton inserts at index 6, which counts the six
        /// items added first (leading separator, four buttons, separator). Favorite buttons
        /// therefore sit between that separator and the centered separator before undo.
        /// </summary>
        public void Initialize()
        {
            // Chart requests for the indicator lookup or the object manager are routed to the same
            // handlers the sidebar buttons use.
            chart.IndicatorLookupRequested += ChartOnIndicatorLookupRequested;
            chart.ObjectManagerRequested += ChartOnObjectManagerRequested;
            toolbar = new(window.CreateRenderingControl(Resources.Uids.SidebarToolbarRenderingControlUid));
            toolbar.AllowScrolling = true;
            toolbar.Initialize();
            toolbar.PlacingType = ToolBarRendererPlacingType.SeparatedBlock;
            toolbar.Padding = new NativeThickness(5, 0, 5, 0);
            toolbar.AddItem(new ToolBarRendererSeparatorItem() { Size = WIDTH, Padding = ToolbarItemPadding });
            toolbar.AddItem(addIndicatorButton = PrepareButton(Resources.Uids.IndicatorIconUid, this.AddIndicatorButton_OnClick));
            toolbar.AddItem(addOverlayButton = PrepareButton(Resources.Uids.OverlayIconUid, this.OverlayButton_OnClick));
            toolbar.AddItem(addAlertButton = PrepareButton(Resources.Uids.AlertIconUid, this.AlertButton_OnClick));
            toolbar.AddItem(alertSettingsButton = PrepareButton(Resources.Uids.RemoveAllObjectsIconUid, this.AlertSettingsButton_OnClick));
            toolbar.AddItem(new ToolBarRendererSeparatorItem() { Size = WIDTH, Padding = ToolbarItemPadding });
            toolbar.AddItem(new ToolBarRendererSeparatorItem() { HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center, Size = WIDTH });

            // Undo and redo start disabled and only become enabled once RefreshUndoRedoButtons
            // finds something to undo or redo.
            toolbar.AddItem(undoButton = PrepareButton(UtilsUids.UndoIconUid, UndoButton_OnClick));
            undoButton.Enabled = false;
            undoButton.GlyphFont = Fonts.IconsFont10;
            undoButton.HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center;

            toolbar.AddItem(redoButton = PrepareButton(UtilsUids.RedoIconUid, RedoButton_OnClick));
            redoButton.Enabled = false;
            redoButton.GlyphFont = Fonts.IconsFont10;
            redoButton.HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center;

            toolbar.AddItem(new ToolBarRendererSeparatorItem() { HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center, Size = WIDTH, Padding = ToolbarItemPadding });

            toolbar.AddItem(showHideObjectsButton = PrepareButton(Resources.Uids.ShowHideObjectsIconUid, ShowHideObjectsButton_OnClick));
            showHideObjectsButton.Enabled = true;
            showHideObjectsButton.GlyphFont = Fonts.IconsFont10;
            showHideObjectsButton.HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center;

            toolbar.AddItem(new ToolBarRendererSeparatorItem() { HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center, Size = WIDTH, Padding = ToolbarItemPadding });

            // Starts disabled until RefreshUndoRedoButtons finds at least one drawing, overlay or
            // indicator.
            toolbar.AddItem(removeAllObjectsButton = PrepareButton(Resources.Uids.RemoveAllObjectsIconUid, this.RemoveAllObjectsButton_OnClick));
            removeAllObjectsButton.Enabled = false;
            removeAllObjectsButton.GlyphFont = Fonts.IconsFont10;
            removeAllObjectsButton.HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center;

            toolbar.AddItem(new ToolBarRendererSeparatorItem() { HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center, Size = WIDTH, Padding = ToolbarItemPadding });

            toolbar.AddItem(oldDrawingToolButton = PrepareButton(Resources.Uids.OldDrawingIconUid, OldDrawingToolButton_OnClick));
            oldDrawingToolButton.HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center;

            ToolBarRenderer toolBarRenderer = this.toolbar;
            SidebarManager sidebarManager = this;
            // The separator above the favorite tools starts hidden and is kept in a field so
            // OnLayoutUpdated can toggle it later.
            ToolBarRendererSeparatorItem item = new ToolBarRendererSeparatorItem()
            {
                Padding = ToolbarItemPadding,
                Size = WIDTH,
                HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center,
                Visible = false
            };
            ToolBarRendererSeparatorItem separatorItem = item;
            sidebarManager.favoriteDrawingsSeparator = item;
            ToolBarRendererSeparatorItem rendererSeparatorItem = separatorItem;

            toolBarRenderer.AddItem(rendererSeparatorItem);
            // Must exist before the loop below, because AddFavoriteToolsButton adds each button to
            // it.
            this.drawingbuttons = [];
            // Each later insertion also goes to index 6, so the button added last ends up first in
            // the block.
            foreach (DrawingType key in DrawingToolsRegistry.FavoriteTools)
            {
                AddFavoriteToolsButton(key);
            }

            // These registry subscriptions keep the buttons in step with the favorites list;
            // Dispose removes both.
            DrawingToolsRegistry.SubscribeAdded(OnFavoriteDrawingAdded);
            DrawingToolsRegistry.SubscribeRemoved(RemoveFavoriteToolsButton);
            // When the chart cancels creating a tool, the checked favorite button is unchecked.
            chart.NewToolStrategy.OnCancelToolCreation += OldDrawingToolCancelToolCreation;
        }

        /// <summary>
        /// Needs Initialize to have run, since it writes to every button. Favorite tooltips are
        /// recomputed from each DrawingType's localized description.
        /// </summary>
        public void Localize()
        {
            this.alertSettingsButton.Tooltip = "CreationAlertSettingsChartUIPlugin".ToLocalized();
            this.oldDrawingToolButton.Tooltip = "OldDrawingChartUIPlugin".ToLocalized();
            this.addIndicatorButton.Tooltip = "CreationIndicatorChartUIPlugin".ToLocalized();
            this.addAlertButton.Tooltip = "CreationAlertChartUIPlugin".ToLocalized();
            this.addOverlayButton.Tooltip = "CreationOverlayChartUIPlugin".ToLocalized();
            this.removeAllObjectsButton.Tooltip = "RemoveAllObjectsChartUIPlugin".ToLocalized();
            this.showHideObjectsButton.Tooltip = "RemoveDrawingsChartUIPlugin".ToLocalized();
            this.undoButton.Tooltip = "UndoChartUIPlugin".ToLocalized();
            this.redoButton.Tooltip = "RedoChartUIPlugin".ToLocalized();
            foreach (var tool in this.drawingbuttons)
            {
                tool.Value.Tooltip = PrepareDrawingButtonTooltip(tool.Key);
            }
        }

        /// <summary>
        /// Works even if Initialize never ran, because the toolbar is disposed only when it is not
        /// null.
        /// </summary>
        public void Dispose()
        {
            DrawingToolsRegistry.UnsubscribeAdded(OnFavoriteDrawingAdded);
            DrawingToolsRegistry.UnsubscribeRemoved(RemoveFavoriteToolsButton);
            this.toolbar?.Dispose();
        }

        /// <summary>
        /// While IsVisible is false the toolbar keeps a width of 1 instead of WIDTH. Bottom padding
        /// is 0 when the bottom separator shows and ToolbarItemPadding when it does not, and the
        /// favorites separator follows the same flag.
        /// </summary>
        public void OnLayoutUpdated(NativeThickness NonClientMargin, bool showBottomSeparator)
        {
            if (this.toolbar != null)
            {
                this.toolbar.Layout.Margin = NonClientMargin;
                this.toolbar.Layout.HorizontalAlignment = NativeHorizontalAlignment.Left;
                this.toolbar.Layout.Width = this.IsVisible ? SidebarManager.WIDTH : 1;
                this.toolbar.Padding.Bottom = showBottomSeparator ? 0 : SidebarManager.ToolbarItemPadding;
            }

            if (this.favoriteDrawingsSeparator != null)
            {
                this.favoriteDrawingsSeparator.Visible = showBottomSeparator;
            }
        }

        /// <summary>
        /// Does nothing if the chart or its CommandProcessor is null.
        /// </summary>
        private void UndoButton_OnClick(ToolBarRendererBaseItem obj)
        {
            this.chart?.CommandProcessor?.Undo();
        }

        private void RedoButton_OnClick(ToolBarRendererBaseItem obj)
        {
            this.chart?.CommandProcessor?.Redo();
        }

        /// <summary>
        /// Opens the object manager plugin, tagged with this sidebar's id. It passes the chart, a
        /// floating position relative to the cursor, and a start point from
        /// PrepareInitialInfoForOldDrawingWindow.
        /// </summary>
        private void OldDrawingToolButton_OnClick(ToolBarRendererBaseItem obj)
        {
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = Resources.Uids.OldDrawingPluginIdUid,
                Marker = this.id,
                Owner = owner,
                Parameters = new PluginParameters(Uids.WindowParameterNameUid, this.chart).Add(Uids.DefaultPositionParameterNameUid, NativeWindowDefaultPositionType.FloatingRelativeToCursorPosition).Add(Uids.CreatePluginInitialInfoParameterNameUid, PrepareInitialInfoForOldDrawingWindow())
            });
        }

        private void ShowHideObjectsButton_OnClick(ToolBarRendererBaseItem sender)
        {
            // Each entry is built from a chart command bound to the CommandProcessor, so its
            // Enabled state comes from that command.
            var overlaysItem = new ShowOrHideAllOverlaysChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor);
            var drawingsItem = new ShowOrHideAllDrawingsChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor);
            var indicatorsItem = new ShowOrHideAllIndicatorsChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor);
            var priceLevelsItem = new ShowOrHideAllPriceLevelsChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor);
            var tradesItem = new ShowOrHideAllTradesChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor);
            var positionsOrdersItem = new ShowOrHideAllPositionsOrdersChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor);
            var collapsePositionsOrdersItem = new CollapseAllPositionsOrdersChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor);

            // True when any of the five listed entries is enabled; the price-levels and collapse
            // entries are not considered. The all-objects command gets this value.
            bool anyChanges = drawingsItem.Enabled || indicatorsItem.Enabled || overlaysItem.Enabled || tradesItem.Enabled || positionsOrdersItem.Enabled;

            var showHideAllObjectsCommand = new ShowOrHideAllObjectsChartCommand(this.chart, anyChanges).ToNativeMenuItem(this.chart.CommandProcessor);

            // Menu order: indicators (if allowed), separator, price levels, then overlays and
            // drawings each behind a separator when allowed.
            var menuItems = new List<NativeMenuItem>();
            if (AllowIndicators)
            {
                menuItems.Add(indicatorsItem);
            }

            menuItems.Add(new NativeMenuSeparator());
            menuItems.Add(priceLevelsItem);
            if (AllowOverlays)
            {
                menuItems.Add(new NativeMenuSeparator());
                menuItems.Add(overlaysItem);
            }

            if (AllowDrawings)
            {
                menuItems.Add(new NativeMenuSeparator());
                menuItems.Add(drawingsItem);
            }

            // The list already holds at least a separator and the price-levels entry here, so the
            // all-objects entry and a separator are put at the front.
            if (menuItems.Count > 0)
            {
                menuItems.Insert(0, showHideAllObjectsCommand);
                menuItems.Insert(1, new NativeMenuSeparator());
            }

            // The trading entries always come last, whatever the Allow flags say.
            menuItems.Add(new NativeMenuSeparator());
            menuItems.Add(tradesItem);
            menuItems.Add(positionsOrdersItem);
            menuItems.Add(collapsePositionsOrdersItem);

            // The list is built now but shown later on the window; the local function captures it.
            window.InvokeAsync(ShowContextMenu);

            bool ShowContextMenu()
            {
                // Uses the mouse position at the moment the queued call runs.
                var contextMenu = new NativeContextMenu() { Position = window.Mouse.Position };
                contextMenu.Items = menuItems;
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Name = Resources.Uids.ContextMenuPluginIdUid,
                    Parameters = new PluginParameters(Uids.WindowParameterNameUid, contextMenu)
                });
                return true;
            }
        }

        private void RemoveAllObjectsButton_OnClick(ToolBarRendererBaseItem sender)
        {
            // Each category entry starts disabled. Below it is enabled and gets its count appended
            // only when the chart has items of that kind; for example, 3 overlays give the overlay
            // text plus " (3)".
            var indicatorsItem = new NativeMenuItem()
            {
                Text = "RemoveAllIndicatorsChartUIPlugin".ToLocalized(),
                Action = RemoveAllIndicatorButton_OnClick,
                Enabled = false
            };
            var overlaysItem = new NativeMenuItem()
            {
                Text = "RemoveAllOverlaysChartUIPlugin".ToLocalized(),
                Action = RemoveAllOverlayButton_OnClick,
                Enabled = false
            };
            var drawingsItem = new NativeMenuItem()
            {
                Text = "RemoveAllDrawingsChartUIPlugin".ToLocalized(),
                Action = RemoveAllDrawingButton_OnClick,
                Enabled = false
            };
            // The all-objects entry is never disabled, even when the chart is empty.
            var allObjectsItem = new NativeMenuItem()
            {
                Text = "RemoveAllObjectsChartUIPlugin".ToLocalized(),
                Action = RemoveAllObjectsCommand,
            };

            if (this.chart.IndicatorRenderers.Any())
            {
                indicatorsItem.Enabled = true;
                indicatorsItem.Text += $" ({this.chart.IndicatorRenderers.Count})";
            }

            if (this.chart.Overlays.Any())
            {
                overlaysItem.Enabled = true;
                overlaysItem.Text += $" ({this.chart.Overlays.Count})";
            }

            // Counts only the drawings for the chart's current instrument.
            var drawingcount = this.chart.Drawings.GetAll(this.chart.Instrument).Count();
            if (drawingcount > 0)
            {
                drawingsItem.Enabled = true;
                drawingsItem.Text += $" ({drawingcount})";
            }

            // Category entries appear only where their Allow flag is set; the separator and the
            // remove-all entry are always added.
            var requestButtons = new List<NativeMenuItem>();
            if (AllowIndicators)
            {
                requestButtons.Add(indicatorsItem);
            }

            if (AllowOverlays)
            {
                requestButtons.Add(overlaysItem);
            }

            if (AllowDrawings)
            {
                requestButtons.Add(drawingsItem);
            }

            requestButtons.Add(new NativeMenuSeparator());
            requestButtons.Add(allObjectsItem);

            window.InvokeAsync(ShowContextMenu);

            bool ShowContextMenu()
            {
                var contextMenu = new NativeContextMenu() { Position = window.Mouse.Position };
                contextMenu.Items = requestButtons;
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Name = Resources.Uids.ContextMenuPluginIdUid,
                    Parameters = new PluginParameters(Uids.WindowParameterNameUid, contextMenu)
                });
                return true;
            }
        }

        /// <summary>
        /// Runs the three removals in turn with a null sender; the handlers ignore it. The Allow
        /// flags are not checked here.
        /// </summary>
        private void RemoveAllObjectsCommand(NativeMenuItem sender)
        {
            RemoveAllIndicatorButton_OnClick(null);
            RemoveAllOverlayButton_OnClick(null);
            RemoveAllDrawingButton_OnClick(null);
        }

        private void RemoveAllIndicatorButton_OnClick(NativeMenuItem sender)
        {
            this.chart.RemoveAllIndicators(true);
        }

        private void RemoveAllOverlayButton_OnClick(NativeMenuItem sender)
        {
            this.chart.RemoveAllOverlays();
        }

        /// <summary>
        /// Unlike indicators and overlays, drawings are removed by submitting a command to the
        /// CommandProcessor.
        /// </summary>
        private void RemoveAllDrawingButton_OnClick(NativeMenuItem sender)
        {
            this.chart.CommandProcessor.ExecuteCommand(new RemoveMultipleDrawingsChartCommand(this.chart, true));
        }

        private void OnFavoriteDrawingAdded(DrawingType type)
        {
            AddFavoriteToolsButton(type);
        }

        /// <summary>
        /// The lookup throws if the type has no button. The item leaves the toolbar before the map,
        /// and BGisDirty then marks the toolbar background for redrawing.
        /// </summary>
        private void RemoveFavoriteToolsButton(DrawingType type)
        {
            ToolBarRendererBaseItem item = this.drawingbuttons[type];
            this.toolbar.RemoveItem(item);
            this.drawingbuttons.Remove(type);
            this.toolbar.BGisDirty();
        }

        private void AlertSettingsButton_OnClick(ToolBarRendererBaseItem e)
        {
            window.InvokeAsync(ShowAlertSettingsWindow);
        }

        private void AddIndicatorButton_OnClick(ToolBarRendererBaseItem e)
        {
            window.InvokeAsync(ShowIndicatorLookup);
        }

        private void OverlayButton_OnClick(ToolBarRendererBaseItem e)
        {
            this.chart.CommandProcessor.ExecuteCommand(new OpenOverlayScreenChartCommand(this.chart));
        }

        /// <summary>
        /// Flips this button's checked state and unchecks any other selected button first. Then it
        /// starts creating a drawing of the button's type and records this button as selected.
        /// </summary>
        private void OnTypedDrawingAddingButton_OnClick(ToolBarRendererBaseItem button)
        {
            var enchantedButton = (ToolBarRendererButtonItem)button;
            enchantedButton.Checked = !enchantedButton.Checked;
            if (this.selectedDrawingButton != button)
            {
                ReleaseSelectedDrawingButton();
            }

            // Tag holds the DrawingType, so ToString followed by Enum.Parse gives back the same
            // value.
            this.chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(chart, (DrawingType)Enum.Parse(typeof(DrawingType), button.Tag.ToString()), null));
            this.selectedDrawingButton = enchantedButton;
        }

        /// <summary>
        /// Offers horizontal-line and trend-line alert creation as plain, non-checkable entries.
        /// When drawings are not allowed, the list stays empty but the menu is still opened.
        /// </summary>
        private void AlertButton_OnClick(ToolBarRendererBaseItem e)
        {
            var horizontalAlertItem = new CreationDrawingChartCommand(this.chart, DrawingType.HorizontalLineAlert, null).ToNativeMenuItem(this.chart.CommandProcessor);
            var trendAlertItem = new CreationDrawingChartCommand(this.chart, DrawingType.TrendLineAlert, null).ToNativeMenuItem(this.chart.CommandProcessor);
            horizontalAlertItem.IsCheckable = false;
            trendAlertItem.IsCheckable = false;

            var menuItems = new List<NativeMenuItem>();
            if (AllowDrawings)
            {
                menuItems.Add(horizontalAlertItem);
                menuItems.Add(trendAlertItem);
            }

            window.InvokeAsync(ShowContextMenu);

            bool ShowContextMenu()
            {
                var contextMenu = new NativeContextMenu() { Position = window.Mouse.Position };
                contextMenu.Items = menuItems;
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Name = Resources.Uids.ContextMenuPluginIdUid,
                    Parameters = new PluginParameters(Uids.WindowParameterNameUid, contextMenu)
                });
                return true;
            }
        }

        /// <summary>
        /// The new button is visible only while AllowDrawings is set. A type already in
        /// drawingbuttons makes Add throw before the button reaches the toolbar.
        /// </summary>
        private void AddFavoriteToolsButton(DrawingType type)
        {
            var button = PrepareButton(type.GetIconUid(), OnTypedDrawingAddingButton_OnClick);
            button.Tag = type;
            button.Tooltip = PrepareDrawingButtonTooltip(type);
            button.Visible = this.AllowDrawings;
            this.drawingbuttons.Add(type, button);
            this.toolbar.InsertItem(button, 6);
            this.toolbar.BGisDirty();
        }

        /// <summary>
        /// Every button is made as a checkable button in the chart icon font; callers may replace
        /// GlyphFont afterwards, as undo and redo do. The handler is attached to mouse clicks.
        /// </summary>
        private ToolBarRendererButtonItem PrepareButton(string icon, Action<ToolBarRendererBaseItem> handler)
        {
            var button = new ToolBarRendererButtonItem();
            button.GlyphFont = Fonts.ChartIconsFont12;
            button.Glyph = icon;
            button.Mode = ToolBarRendererImageButtonItemMode.Check;
            button.Width = ToolbarItemWidth;
            button.Height = ToolbarItemWidth;
            button.Padding = ToolbarItemPadding;
            button.OnMouseClick += handler;
            return button;
        }

        /// <summary>
        /// Takes the centre of the window bounds and moves it 150 pixels up. For example, bounds at
        /// (100, 50) sized 800×600 give (500, 350), then (500, 200).
        /// </summary>
        private Point PrepareInitialInfoForOldDrawingWindow()
        {
            Rectangle rect = this.window.Bounds;
            Point point = new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
            point.Y = point.Y - 150;
            return point;
        }

        /// <summary>
        /// Has no effect before any favorite button was clicked. The cast reaches the Checked
        /// property, and the background is marked dirty so the change is repainted.
        /// </summary>
        private void ReleaseSelectedDrawingButton()
        {
            if (this.selectedDrawingButton is not null)
            {
                ((ToolBarRendererImageButtonItem)selectedDrawingButton).Checked = false;
                this.toolbar.BGisDirty();
            }
        }

        private void OldDrawingToolCancelToolCreation()
        {
            ReleaseSelectedDrawingButton();
        }

        private string PrepareDrawingButtonTooltip(DrawingType type)
        {
            return type.GetDescription().ToLocalized();
        }

        /// <summary>
        /// Returns early without a chart. Remove-all is enabled when the current instrument has a
        /// drawing or the chart has an overlay or indicator. Undo and redo follow CanUndo and
        /// CanRedo, and are false when there is no CommandProcessor.
        /// </summary>
        internal void RefreshUndoRedoButtons()
        {
            if (this.chart == null)
            {
                return;
            }

            removeAllObjectsButton.Enabled = this.chart.Drawings.GetAll(this.chart.Instrument).Count() > 0 || this.chart.Overlays.Count > 0 || this.chart.IndicatorRenderers.Count > 0;
            this.undoButton.Enabled = this.chart?.CommandProcessor?.CanUndo() ?? false;
            this.redoButton.Enabled = this.chart?.CommandProcessor?.CanRedo() ?? false;
        }

        /// <summary>
        /// Reuses the button handler with a null sender, which it does not read.
        /// </summary>
        private void ChartOnIndicatorLookupRequested()
        {
            AddIndicatorButton_OnClick(null);
        }

        private void ChartOnObjectManagerRequested()
        {
            OldDrawingToolButton_OnClick(null);
        }

        /// <summary>
        /// Places the window 33 pixels right of and 53 pixels below the window's top-left corner,
        /// IndicatorWindowWidth wide and as tall as the chart layout. A window at (100, 50) gives a
        /// window at (133, 103).
        /// </summary>
        private bool ShowAlertSettingsWindow()
        {
            var r = window.Bounds;
            CreatePluginInitialInfo intialInfo = new CreatePluginInitialInfo();
            intialInfo.Bounds = new Rectangle(r.Left + 33, r.Top + 53, IndicatorWindowWidth, (int)this.chart.Layout.Height);
            Application.Instance.SendCommand(
            new ApplicationCommandOpenPlugin
            {
                Name = ChartPanel.UIIDs.alertWindowUiid,
                CreatePluginInitialInfo = intialInfo,
                Owner = owner,
                Parameters =
                new PluginParameters().Add(Uids.WindowParameterNameUid, new AlertSettings { Chart = chart })
            });
            return true;
        }

        /// <summary>
        /// Opens the indicator list plugin, floating relative to the chart panel. The chosen
        /// indicator comes back through the AddIndicator callback.
        /// </summary>
        private bool ShowIndicatorLookup()
        {
            Application.Instance.SendCommand(
            new ApplicationCommandOpenPlugin
            {
                Name = ChartPanel.UIIDs.overlayList,
                Owner = owner,
                Parameters = new PluginParameters(Uids.OnOverlayChangedParameterNameUid, new Action<IndicatorInfo>(this.AddIndicator))
                .Add(Uids.DefaultPositionParameterNameUid, NativeWindowDefaultPositionType.FloatingRelativeToChartPanel)
            });
            return true;
        }

        /// <summary>
        /// Called with each indicator picked in the lookup window and forwards it to the chart.
        /// </summary>
        private void AddIndicator(IndicatorInfo indicatorInfo)
        {
            this.chart.AddIndicator(indicatorInfo, true, null, null, true);
        }
    }
}
