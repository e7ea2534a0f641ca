/*
 * Lists the drawings, indicators and overlays of one chart in a browser-rendered tree, lets the
 * user hide, find or remove them, and filters the drawings by type and by a cutoff date. Populate
 * takes the chart from its parameters, builds three tree groups and fills each from the chart. It
 * then re-fills a group whenever the chart reports a change, by disposing every item controller in
 * that group and recreating them. Each item controller keeps its chart object in Tag, and the
 * click handlers act on that object through chart commands. The toolbar buttons open a context
 * menu of bulk removals guarded by confirmations, open a date picker, or reset the filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Overlays;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;

namespace ObjectManagerPlugin
{
    /// <summary>
    /// Plugin hosted in a native window whose HTML content is driven through Window.Browser; most
    /// state lives in the three item lists and the filter fields below.
    /// </summary>
    public class ObjectManagerPlugin : Plugin
    {
        /// <summary>
        /// Element ids and parameter keys shared with the HTML template; group is also appended to
        /// a group name to address that group's header element.
        /// </summary>
        private const string all_objects = "all_objects";
        private const string until_date = "until_date";
        private const string remove = "remove";
        private const string group = "group";
        private const string notFoundBlock = "notFoundBlock";
        private const string drawing_types_selector = "drawing_types_selector";

        /// <summary>
        /// Group names, built from localization keys; each also serves as the element id of its
        /// tree group and as the group argument of its item controllers.
        /// </summary>
        private static readonly string groupDrawings = loc.key(Loc._00021);
        private static readonly string groupIndicators = loc.key(Loc._00020);
        private static readonly string groupOverlays = loc.key(Loc._00022);
        private static readonly string mainWindowText = loc.key(Loc._0001f);
        private static readonly string subWindowText = loc.key(Loc._0001d);

        /// <summary>
        /// Set once by Populate; until then it is null, and the chart-based members must not run.
        /// </summary>
        private Chart chart;

        /// <summary>
        /// Item controllers per group, each holding its chart object in Tag; they are null until
        /// the first non-empty build, and cleared (not nulled) on rebuild.
        /// </summary>
        private List<ObjectManagerItemViewController> histories_drawings;
        private List<ObjectManagerItemViewController> history_indicators;
        private List<ObjectManagerItemViewController> history_overlays;

        /// <summary>
        /// Drawing date cutoff in UTC; DateTime.MaxValue means no date filter is set.
        /// </summary>
        private DateTime until_date_event = DateTime.MaxValue;
        /// <summary>
        /// Expanded state of each group's child list, toggled by the matching SwitchState handler
        /// and reset to collapsed on every rebuild.
        /// </summary>
        private bool drawings_is_expanded_childrens;
        private bool indicators_is_expanded_childrens;
        private bool overlays_is_expanded_childrens;

        private ButtonViewController reset_until_date;
        private ButtonViewController setUntilDate;
        private ButtonViewController removeAllObjects;
        private FilterDrawingTypesButtonViewController drawingTypesSelector;

        /// <summary>
        /// Running counters appended to item names; they only grow, so a rebuild never reuses an
        /// earlier element id. For example, two drawings built as 0 and 1 come back as 2 and 3
        /// after the next rebuild.
        /// </summary>
        private int overlays_index;
        private int indicators_index;
        private int drawings_index;

        /// <summary>
        /// Static registration data: a free, headered window placed at the right center of the
        /// screen, with geometry not cached.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = PluginNames.ObjectManagerPlugin,
                Title = loc.key(PluginTitles.ObjectManagerPlugin),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.Free,
                    CachingBehavior = CachingBehavior.DontCacheFilterAndGeometry,
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.RightCenter
                },
                TemplateName = PluginTemplateNames.ObjectManagerPlugin,
                FolderName = PluginFolderNames.ObjectManagerPlugin,
            };
        }
        public override System.Drawing.Size DefaultSize => new System.Drawing.Size(345, 490);

        /// <summary>
        /// The null-conditional guards cover lists that have never been built, which count as
        /// empty.
        /// </summary>
        private bool HasIndicators => (this.history_indicators?.Count ?? 0) > 0;
        private bool HasOverlays => (this.history_overlays?.Count ?? 0) > 0;
        private bool HasDrawings => (this.histories_drawings?.Count ?? 0) > 0;
        /// <summary>
        /// True if any of the three groups has at least one item; it drives button visibility and
        /// the "Remove all objects" menu entry.
        /// </summary>
        private bool HasObjects => HasIndicators || HasOverlays || HasDrawings;

        /// <summary>
        /// Creates the toolbar controllers and wires their handlers; it must run before Populate,
        /// which uses removeAllObjects.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The button bound to the remove id clears the filter, while the one bound to
            // all_objects opens the removal menu; ids and roles do not line up by name.
            this.reset_until_date = new ButtonViewController(this.Window.Browser, remove);
            this.reset_until_date.Initialize();
            this.reset_until_date.Click += ResetFilterEvent;

            this.setUntilDate = new ButtonViewController(this.Window.Browser, until_date);
            this.setUntilDate.Initialize();
            this.setUntilDate.Click += ResetUntilDateDrawingTool;

            this.removeAllObjects = new ButtonViewController(this.Window.Browser, all_objects);
            this.removeAllObjects.Initialize();
            this.removeAllObjects.Click += GetContextMenuByButton;

            drawingTypesSelector = new FilterDrawingTypesButtonViewController(Window.Browser, drawing_types_selector)
            {
                OwnerPlugin = this,
            };
            drawingTypesSelector.Initialize();
            // The type selector raises AplyFiltration whenever its checked types change, and this
            // re-applies both the type and date filters.
            drawingTypesSelector.AplyFiltration += OnFilterChanged;
        }

        /// <summary>
        /// Without a Chart under "chart" it returns before any subscription, so the plugin stays
        /// empty and disconnected.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            var chart = args?.GetParam("chart") as Chart;
            if (chart is null)
                return;

            this.removeAllObjects.Populate();

            this.chart = chart;

            // Both additions and removals run the same handler, which rebuilds the whole drawings
            // group from the chart.
            chart.Drawings.Added += OnDrawingsAdded;
            chart.Drawings.Removed += OnDrawingsAdded;
            chart.IndicatorsOverlaysChanged += OnIndicatorsOverlaysChanged;

            // Group skeletons are inserted with a zero count and collapsed children, then filled
            // by the Update calls, which overwrite the header count when the group has items.
            HideAllObjectTabItemCount();

            switchStateDrawings(ObjectManagerPlugin.groupDrawings, 0, SwitchStateDrawings);
            switchStateDrawings(ObjectManagerPlugin.groupIndicators, 0, SwitchStateIndicators);
            switchStateDrawings(ObjectManagerPlugin.groupOverlays, 0, SwitchStateOverlays);

            // Button visibility is computed last because it depends on all three lists having been
            // rebuilt.
            UpdateIndicators();
            UpdateDrawings();
            UpdateOverlays();
            UpdateButtonsVisibility();
        }

        /// <summary>
        /// Re-applies every culture-dependent text: each item's labels and tooltips, the group
        /// headers, the filter status, the button captions and the not-found message.
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            if (this.history_indicators is not null)
            {
                foreach (var model in this.history_indicators)
                {
                    UpdateItemProperties(model);
                }
            }
            if (this.history_overlays is not null)
            {
                foreach (var model in this.history_overlays)
                {
                    UpdateItemProperties(model);
                }
            }
            if (this.histories_drawings is not null)
            {
                foreach (var model in this.histories_drawings)
                {
                    UpdateItemProperties(model);
                }
            }
            // The drawings header counts only items passing the current filter, while the other
            // two headers count the chart's current indicators and overlays.
            UpdateTreeViewHeaderText(groupDrawings, DrawingsWithPassingFilter().Count);
            UpdateTreeViewHeaderText(groupOverlays, Overlays(this.chart).Count);
            UpdateTreeViewHeaderText(groupIndicators, Indicators(this.chart).Count);
            this.drawingTypesSelector.UpdateFilterStatus();

            this.setUntilDate.Text = UntilDateText;
            this.reset_until_date.Text = loc._("Reset filter", overrideCulture: LanguageName.EN);
            this.removeAllObjects.Text = loc._("Remove", overrideCulture: LanguageName.EN);

            Window.Browser.UpdateHtml("notFound", HtmlAction.SetText, loc._("Objects not found", overrideCulture: LanguageName.EN));
            UpdateTitle();
        }

        /// <summary>
        /// Detaches from the chart and the remove button, then disposes every item controller in
        /// all three groups before the base disposal.
        /// </summary>
        public override void Dispose()
        {
            if (this.chart?.Drawings is not null)
            {
                this.chart.Drawings.Added -= OnDrawingsAdded;
                this.chart.Drawings.Removed -= OnDrawingsAdded;
                this.chart.IndicatorsOverlaysChanged -= OnIndicatorsOverlaysChanged;
            }

            if (this.removeAllObjects is not null)
            {
                this.removeAllObjects.Click -= GetContextMenuByButton;
                this.removeAllObjects.Dispose();
            }

            UnsubscribeObjects();
            UnsubscribeIndicators();
            UnsubscribeOverlays();

            base.Dispose();
        }

        /// <summary>
        /// Re-applies the filter: a drawing stays visible only when its type is among the selected
        /// types and at least one of its points falls before the date cutoff.
        /// </summary>
        private void OnFilterChanged()
        {
            if (histories_drawings is null)
                return;

            // The selection is read once here and used for every drawing in the loop.
            System.Collections.Generic.IList<DrawingType> selected = drawingTypesSelector.Selected;
            foreach (var drawingElementData in histories_drawings)
            {
                // Items whose tag is not a ToolView, or whose dataCacheTool is null, keep their
                // current visibility.
                if (drawingElementData.Tag is ToolView drawing_view && drawing_view.dataCacheTool is not null)
                {
                    drawingElementData.Visible = selected.Contains(drawing_view.dataCacheTool.Type) && ContainsDate(drawing_view);
                }
            }

            this.setUntilDate.Text = this.UntilDateText;
            this.UpdateTreeViewHeaderText(groupDrawings, DrawingsWithPassingFilter().Count);
        }

        /// <summary>
        /// Each point's first element is compared with the cutoff as ticks. For example, with the
        /// cutoff at tick 500 and points at 400 and 900, the result is true. A drawing with no
        /// points returns false, and with the cutoff at MaxValue any drawing that has a point
        /// passes.
        /// </summary>
        private bool ContainsDate(ToolView drawing)
        {
            bool contains = false;
            var points = drawing.dataCacheTool.Points;
            for (int i = 0; i < points.Length; i++)
                contains |= points[i][0] < until_date_event.Ticks;
            return contains;
        }

        /// <summary>
        /// Opens the drawing_types_selector plugin next to the date button. It passes today's date
        /// in the selected time zone under "chart" and OnResetUntilDateChanged as the callback
        /// under "group".
        /// </summary>
        private void ResetUntilDateDrawingTool(object sender, EventArgs args)
        {
            var parameters = new PluginParameters(until_date, this.setUntilDate.Bounds.Location)
                .Add("chart", Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(Core.Instance.TimeUtils.DateTimeUtcNow.Date))
                .Add(group, new Action<DateTime>(OnResetUntilDateChanged));

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin() { Name = drawing_types_selector, Parameters = parameters });
        }

        /// <summary>
        /// The picked time is converted to UTC before it is stored, because ContainsDate compares
        /// it with point ticks that DrawingSettingEvent treats as UTC.
        /// </summary>
        private void OnResetUntilDateChanged(DateTime time)
        {
            until_date_event = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(time);
            OnFilterChanged();
        }

        private void ResetFilterEvent(object _, EventArgs __)
        {
            ResetFilterEvent();
        }

        /// <summary>
        /// Clears both the date and the type filters and marks every drawing item visible, so the
        /// header again counts all drawings.
        /// </summary>
        private void ResetFilterEvent()
        {
            until_date_event = DateTime.MaxValue;
            drawingTypesSelector.ClearFilter();

            histories_drawings?.ForEach(drawing => drawing.Visible = true);
            UpdateTreeViewHeaderText(groupDrawings, DrawingsWithPassingFilter().Count);
        }

        /// <summary>
        /// Shows "Set date" while no cutoff is set; otherwise it shows "Clear date" followed by the
        /// formatted cutoff.
        /// </summary>
        private string UntilDateText => until_date_event == DateTime.MaxValue
            ? loc._("Set date", overrideCulture: LanguageName.EN)
            : loc._("Clear date", overrideCulture: LanguageName.EN) + Core.Instance.TimeUtils.GetFormatedDate(until_date_event);

        /// <summary>
        /// Copies the chart's tools into a list; the foreach casts each element to ToolView.
        /// </summary>
        private List<ToolView> ToolsRenderer(Chart renderer)
        {
            var list = new List<ToolView>();
            foreach (ToolView toolView in renderer.ToolsRenderer.AllTools)
            {
                list.Add(toolView);
            }
            return list;
        }

        /// <summary>
        /// The Visible flag set by OnFilterChanged or ResetFilterEvent is the filter outcome, so
        /// this returns the drawings currently passing the filter.
        /// </summary>
        private List<ObjectManagerItemViewController> DrawingsWithPassingFilter()
        {
            if (histories_drawings is null)
                return new List<ObjectManagerItemViewController>();

            return histories_drawings
                .Where(drawing =>
                    drawing.Visible)
                .ToList();   
        }

        /// <summary>
        /// Rebuilds the drawings group. The old controllers and filter menu entries go first, then
        /// the filters are reset, then one item is created per chart tool. With no tools the list
        /// is left empty and the header and icon are not touched.
        /// </summary>
        private void UpdateDrawings()
        {
            UnsubscribeObjects();
            ResetFilterEvent();

            var tools = ToolsRenderer(chart);
            if (tools.Count > 0)
            {
                // The group is rebuilt collapsed, so the expanded flag must agree with what the
                // browser shows.
                drawings_is_expanded_childrens = false;
                this.histories_drawings = new List<ObjectManagerItemViewController>();

                for (int i = 0; i < tools.Count; i++)
                {
                    AddItemDrawings(tools[i], drawings_index);
                    this.drawings_index++;
                }

                ShowGroupIcon(groupDrawings);
                UpdateTreeViewHeaderText(groupDrawings, tools.Count);
            }
        }

        private void AddItemDrawings(ToolView tool, int index)
        {
            // The element id comes from the tool name with spaces turned into underscores, "(T&S)"
            // removed, and ":index" appended. For example, a tool named "Trend line (T&S)" at
            // index 5 becomes "Trend_line_:5".
            var name = new StringBuilder(tool.dataCacheTool.Name).Replace(' ', '_').Replace("(T&S)", string.Empty).Append(":").Append(index).ToString();
            var model = new ObjectManagerItemViewController(Window.Browser, name, groupDrawings, chart)
            {
                AllowSearch = true,
                AllowChangeActiveState = true
            };
            model.Initialize();
            // Tag must be set before UpdateItemProperties, which picks its labels by the tag's
            // type.
            model.Tag = tool;
            UpdateItemProperties(model);
            model.IsActive = tool.Visible;
            model.Color = tool.dataCacheTool.Color;

            model.SubscribeRemove(DrawingRemoveEvent);
            model.SubscribeSearch(DrawingSettingEvent);
            model.SubscribeActiveState(DrawingChangeActiveStateEvent);

            histories_drawings.Add(model);
            // Registers the drawing's type with the type selector so it can be filtered.
            drawingTypesSelector.AddItem(tool.dataCacheTool.Type);
        }

        /// <summary>
        /// The search handler scrolls the chart to the drawing and makes it the only selected tool.
        /// The scroll target is the average time of its points; for example, points at ticks 100
        /// and 300 give 200.
        /// </summary>
        private void DrawingSettingEvent(object _)
        {
            if (_ is not ToolView chartDrawing)
                return;

            double avg_time = 0;
            for (int i = 0; i < chartDrawing.dataCacheTool.Points.Length; i++)
            {
                avg_time += chartDrawing.dataCacheTool.Points[i][0];
            }
            avg_time /= chartDrawing.dataCacheTool.Points.Length;

            chart.EnsureVisible(new DateTime((long)avg_time, DateTimeKind.Utc), EnsureVisibleType.ScrollIfNeeded);

            // Clears the selection of every hovered or selected tool across all chart windows, so
            // only the found drawing ends up selected.
            foreach (var tool in chart.AllWindowsHoverAndSelectedTools)
            {
                tool.ResetSelection();
            }
            chartDrawing.SelectTool();

            var mainCashItemSeries = chart.MainCashItemSeries;
            if (mainCashItemSeries.LeftRelativeBorder <= chartDrawing.dataCacheTool.Points[0][0] ||
                mainCashItemSeries.RightRelativeBorder >= chartDrawing.dataCacheTool.Points[0][0] ||
                (chartDrawing.dataCacheTool.PointLevel >= 2 &&
                (mainCashItemSeries.LeftRelativeBorder <= chartDrawing.dataCacheTool.Points[1][0] ||
                mainCashItemSeries.RightRelativeBorder >= chartDrawing.dataCacheTool.Points[1][0])))
            {
                chart.EnsureVisible(new DateTime((long)chartDrawing.dataCacheTool.Points[0][0], DateTimeKind.Utc), EnsureVisibleType.ScrollIfNeeded);
            }

            chart.RedrawBuffer();
        }

        /// <summary>
        /// Removes the drawing from the chart through a command, detaches and disposes its item,
        /// and drops the drawing's type from the filter menu when no other item has that type. For
        /// example, removing one of two items of the same type keeps the menu entry, while removing
        /// the last one drops it.
        /// </summary>
        private void DrawingRemoveEvent(object _)
        {
            if (_ is not ObjectManagerItemViewController model)
                return;
            if (model.Tag is not ToolView chartDrawing)
                return;

            // The type is read before the removal command runs so that the filter menu check can
            // use it afterwards.
            var typeForRemove = chartDrawing.dataCacheTool.Type;

            chart.CommandProcessor.ExecuteCommand(new RemoveDrawingChartCommand(
                chartDrawing.dataCacheTool.GetRelatedCollection(chart),
                chartDrawing.dataCacheTool));

            model.UnsubscribeRemove(DrawingRemoveEvent);
            model.UnsubscribeSearch(DrawingSettingEvent);
            model.UnsubscribeActiveState(DrawingChangeActiveStateEvent);

            model.Dispose();

            this.histories_drawings?.Remove(model);

            if (this.histories_drawings is not null && !this.histories_drawings.Any(drawing => drawing.Tag is ToolView visibisle && visibisle.dataCacheTool.Type == typeForRemove))
                this.drawingTypesSelector.filterMenu.Items.RemoveAll(item => (DrawingType)item.Tag == typeForRemove);

            UpdateButtonsVisibility();
        }

        /// <summary>
        /// Toggles the drawings group: it hides the children if they are expanded and shows them
        /// otherwise, then flips the flag.
        /// </summary>
        private void SwitchStateDrawings(object _, object __)
        {
            Window.Browser.UpdateHtml(groupDrawings, drawings_is_expanded_childrens ? HtmlAction.Hide : HtmlAction.Show, "objecttree_childrens");
            drawings_is_expanded_childrens = !drawings_is_expanded_childrens;
        }

        /// <summary>
        /// Handles both additions and removals. It empties the group's HTML and hides its remove
        /// icon before rebuilding, because UpdateDrawings does not clear the browser content
        /// itself.
        /// </summary>
        private void OnDrawingsAdded(DrawingEventArgs __)
        {
            ClearGroup(groupDrawings);
            UpdateDrawings();
            UpdateButtonsVisibility();
        }

        /// <summary>
        /// Removal is asynchronous from the plugin's view; the group is rebuilt in the command's
        /// OnRemoved callback, not after ExecuteCommand returns.
        /// </summary>
        private void RemoveAllDrawings()
        {
            chart.CommandProcessor.ExecuteCommand(new RemoveMultipleDrawingsChartCommand(chart, true)
            {
                OnRemoved = OnRemovedDrawings
            });

            void OnRemovedDrawings()
            {
                OnDrawingsAdded(__: null);
            }
        }

        /// <summary>
        /// Before the command runs, visible items are selected and hidden ones deselected, so the
        /// chart's selection matches the filter at that moment.
        /// </summary>
        private void RemoveFilteredDrawings()
        {
            foreach (var model in histories_drawings ?? new List<ObjectManagerItemViewController>())
            {
                if (model.Tag is ToolView tool)
                {
                    if (model.Visible)
                        tool.SelectTool();
                    else
                        tool.ResetSelection();
                }
            }

            chart.CommandProcessor.ExecuteCommand(new RemoveMultipleDrawingsChartCommand(chart, false)
            {
                OnRemoved = OnRemovedFilteredDrawings
            });

            void OnRemovedFilteredDrawings()
            {
                OnDrawingsAdded(__: null);
            }
        }

        /// <summary>
        /// Detaches and disposes every drawing item and empties both the list and the filter menu;
        /// the list object itself is kept.
        /// </summary>
        private void UnsubscribeObjects()
        {
            if (this.histories_drawings is not null)
            {
                foreach (var model in histories_drawings)
                {
                    model.UnsubscribeRemove(DrawingRemoveEvent);
                    model.UnsubscribeSearch(DrawingSettingEvent);
                    model.UnsubscribeActiveState(DrawingChangeActiveStateEvent);

                    model.Dispose();
                }

                histories_drawings.Clear();
                drawingTypesSelector.filterMenu.Items.Clear();
            }
        }

        /// <summary>
        /// Copies the chart's indicator renderers into a list, with the foreach casting each one.
        /// </summary>
        private List<ChartIndicatorRenderer> Indicators(Chart renderer)
        {
            var list = new List<ChartIndicatorRenderer>();
            foreach (ChartIndicatorRenderer indicator in renderer.IndicatorRenderers)
            {
                list.Add(indicator);
            }
            return list;
        }

        /// <summary>
        /// Rebuilds the indicators group in the same way as the drawings group, naming each item
        /// after its indicator plus the running index. The label is the indicator's short name, and
        /// the color comes from its first line series, or Color.Empty if it has none.
        /// </summary>
        private void UpdateIndicators()
        {
            UnsubscribeIndicators();

            var indicators = Indicators(chart);
            if (indicators.Count > 0)
            {
                indicators_is_expanded_childrens = false;
                this.history_indicators = new List<ObjectManagerItemViewController>();

                for (int i = 0; i < indicators.Count; i++)
                {
                    var indicator = indicators[i];
                    var name = $"{indicator.Indicator.Name}_{indicators_index}";
                    var model = new ObjectManagerItemViewController(Window.Browser, name, groupIndicators, chart)
                    {
                        Tag = indicator,
                        AllowChangeActiveState = true
                    };
                    model.Initialize();

                    model.IsActive = indicator.Visible;
                    model.Text = indicator.Indicator.ShortName;
                    UpdateItemProperties(model);

                    if (indicator.Indicator.LinesSeries.Any())
                        model.Color = indicator.Indicator.LinesSeries[0].Color;
                    else
                        model.Color = Color.Empty;

                    model.SubscribeRemove(DrawingRemoveEvent_indicator);
                    model.SubscribeActiveState(DrawingChangeActiveStateEvent_indicator);

                    history_indicators.Add(model);

                    this.indicators_index++;
                }

                ShowGroupIcon(groupIndicators);
                UpdateTreeViewHeaderText(groupIndicators, indicators.Count);
            }
        }

        /// <summary>
        /// Sets the window label and tooltips by tag type. Indicators in a separate window read
        /// "sub window" plus their window number, and drawings are labelled by whether their window
        /// is the main one. A drawing's text is its custom name, else its custom text, else its
        /// localized title. Untagged items are left as they are.
        /// </summary>
        private void UpdateItemProperties(ObjectManagerItemViewController model)
        {
            if (model.Tag is null)
                return;

            if (model.Tag is ChartIndicatorRenderer indicator)
            {
                string windowType = indicator.Indicator.SeparateWindow
                    ? string.Format(loc._(subWindowText, overrideCulture: LanguageName.EN) + " " + indicator.WindowsNumber)
                    : loc._(mainWindowText, overrideCulture: LanguageName.EN);

                model.WindowText = windowType;
                model.SetttingTooltip = loc._("Settigs", overrideCulture: LanguageName.EN);
                model.RemoveTooltip = loc._("Remove", overrideCulture: LanguageName.EN);
            }
            else if (model.Tag is ToolView tool)
            {
                string windowType = chart.Windows[tool.dataCacheTool.WinNum].IsMainWindow
                                ? loc._(mainWindowText, overrideCulture: LanguageName.EN)
                                : string.Format(loc._(subWindowText, overrideCulture: LanguageName.EN) + " " + tool.dataCacheTool.WinNum);

                model.WindowText = windowType;
                model.Text = !string.IsNullOrEmpty(tool.dataCacheTool.CustomName)
                    ? tool.dataCacheTool.CustomName
                    : (tool.dataCacheTool as IChartDrawingCustomText)?.CustomText is string customText && !string.IsNullOrEmpty(customText)
                    ? customText
                    : loc._(tool.Title, overrideCulture: LanguageName.EN);

                model.SetttingTooltip = loc._("Setting of item", overrideCulture: LanguageName.EN);
                model.RemoveTooltip = loc._("Remove", overrideCulture: LanguageName.EN);
                model.SearchTooltip = loc._("Find object on graphic", overrideCulture: LanguageName.EN);
            }
            else if (model.Tag is ChartOverlay)
            {
                model.WindowText = loc._(mainWindowText, overrideCulture: LanguageName.EN);
                model.SetttingTooltip = loc._("Show overlay settings", overrideCulture: LanguageName.EN);
                model.RemoveTooltip = loc._("Remove", overrideCulture: LanguageName.EN);
            }
        }

        /// <summary>
        /// Same toggle as SwitchStateDrawings, for the indicators group.
        /// </summary>
        private void SwitchStateIndicators(object _, object __)
        {
            Window.Browser.UpdateHtml(groupIndicators, indicators_is_expanded_childrens ? HtmlAction.Hide : HtmlAction.Show, "objecttree_childrens");
            indicators_is_expanded_childrens = !indicators_is_expanded_childrens;
        }

        /// <summary>
        /// Only runs the removal command; the list itself is rebuilt when the chart raises
        /// IndicatorsOverlaysChanged.
        /// </summary>
        private void DrawingRemoveEvent_indicator(object _)
        {
            if (_ is not ObjectManagerItemViewController model)
                return;

            if (model.Tag is not ChartIndicatorRenderer indicator)
                return;

            chart.CommandProcessor.ExecuteCommand(new RemoveIndicatorChartCommand(chart, indicator));

            UpdateButtonsVisibility();
        }

        /// <summary>
        /// Flips the drawing's visibility through a command, then reads the resulting state back so
        /// the item's checkbox matches the chart; the command is disposed once used.
        /// </summary>
        private void DrawingChangeActiveStateEvent(ObjectManagerItemViewController _)
        {
            if (_.Tag is not ToolView chartDrawing)
                return;

            using (ChangeDrawingVisibilityChartCommand command = new ChangeDrawingVisibilityChartCommand(chartDrawing))
            {
                chart.CommandProcessor.ExecuteCommand(command);
                _.IsActive = chartDrawing.Visible;
            }
        }

        /// <summary>
        /// Same as DrawingChangeActiveStateEvent, for indicators: it toggles through the command
        /// and reads the outcome from the renderer.
        /// </summary>
        private void DrawingChangeActiveStateEvent_indicator(ObjectManagerItemViewController _)
        {
            if (_.Tag is not ChartIndicatorRenderer indicator)
                return;

            using (ChangeIndicatorVisibilityChartCommand command = new ChangeIndicatorVisibilityChartCommand(indicator))
            {
                chart.CommandProcessor.ExecuteCommand(command);
                _.IsActive = indicator.Visible;
            }
        }

        /// <summary>
        /// A snapshot is iterated, so the loop is unaffected if the list is cleared or rebuilt
        /// while the commands run, for example through OnIndicatorsOverlaysChanged.
        /// </summary>
        private void RemoveAllIndicators()
        {
            if (history_indicators is not null)
            {
                foreach (var model in history_indicators.ToArray())
                {
                    chart.CommandProcessor.ExecuteCommand(
                        new RemoveIndicatorChartCommand(chart, model.Tag as ChartIndicatorRenderer));
                }
            }

            UnsubscribeIndicators();
        }

        /// <summary>
        /// Detaches and disposes the indicator items and clears the list; the browser content is
        /// left to ClearGroup.
        /// </summary>
        private void UnsubscribeIndicators()
        {
            if (history_indicators is not null)
            {
                foreach (var model in history_indicators)
                {
                    model.UnsubscribeRemove(DrawingRemoveEvent_indicator);
                    model.UnsubscribeActiveState(DrawingChangeActiveStateEvent_indicator);

                    model.Dispose();
                }
                history_indicators.Clear();
            }
        }

        private List<ChartOverlay> Overlays(Chart renderer) => renderer.Overlays.ToList();

        /// <summary>
        /// Rebuilds the overlays group. Each item is named after the group plus the running index
        /// and labelled with the overlay's symbol name. Its active state is read from a visibility
        /// command that is created and disposed but never executed.
        /// </summary>
        private void UpdateOverlays()
        {
            UnsubscribeOverlays();

            var overlays = Overlays(chart);
            if (overlays.Count > 0)
            {
                overlays_is_expanded_childrens = false;
                this.history_overlays = new List<ObjectManagerItemViewController>();

                for (int i = 0; i < overlays.Count; i++)
                {
                    var overlay = overlays[i];
                    var name = $"{groupOverlays}_{overlays_index}";
                    var model = new ObjectManagerItemViewController(Window.Browser, name, groupOverlays, chart)
                    {
                        Tag = overlay,
                        AllowChangeActiveState = true
                    };
                    model.Initialize();

                    using (var cmd = new ChangeOverlayVisibilityChartCommand(overlay))
                    {
                        model.IsActive = cmd.IsActive;
                        model.Text = overlay.Symbol.Name;

                        UpdateItemProperties(model);
                        model.SubscribeRemove(DrawingRemoveEvent_overlay);
                        model.SubscribeActiveState(DrawingChangeActiveStateEvent_overlay);

                        model.Color = overlay.MarkerBrush.Color;

                        history_overlays.Add(model);
                    }

                    this.overlays_index++;
                }

                ShowGroupIcon(groupOverlays);
                UpdateTreeViewHeaderText(groupOverlays, overlays.Count);
            }
        }

        /// <summary>
        /// Same toggle as SwitchStateDrawings, for the overlays group.
        /// </summary>
        private void SwitchStateOverlays(object _, object __)
        {
            Window.Browser.UpdateHtml(
                groupOverlays,
                overlays_is_expanded_childrens
                    ? HtmlAction.Hide
                    : HtmlAction.Show, "objecttree_childrens");
            overlays_is_expanded_childrens = !overlays_is_expanded_childrens;
        }

        /// <summary>
        /// Only runs the removal command; the list itself is rebuilt on IndicatorsOverlaysChanged.
        /// </summary>
        private void DrawingRemoveEvent_overlay(object _)
        {
            if (_ is not ObjectManagerItemViewController model)
                return;

            if (model.Tag is not ChartOverlay overlay)
                return;

            chart.CommandProcessor.ExecuteCommand(new RemoveOverlayChartCommand(overlay));
            UpdateButtonsVisibility();
        }

        /// <summary>
        /// The first command toggles the overlay; a second, unexecuted command is created only to
        /// read the resulting IsActive for the checkbox.
        /// </summary>
        private void DrawingChangeActiveStateEvent_overlay(ObjectManagerItemViewController _)
        {
            if (_.Tag is not ChartOverlay overlay)
                return;

            chart.CommandProcessor.ExecuteCommand(new ChangeOverlayVisibilityChartCommand(overlay));

            using (var cmd = new ChangeOverlayVisibilityChartCommand(overlay))
            {
                _.IsActive = cmd.IsActive;
            }
        }

        /// <summary>
        /// Like RemoveAllIndicators, this iterates a snapshot and then disposes the remaining
        /// items.
        /// </summary>
        private void RemoveAllOverlays()
        {
            if (this.history_overlays is not null)
            {
                foreach (var model in history_overlays.ToArray())
                {
                    chart.CommandProcessor.ExecuteCommand(
                        new RemoveOverlayChartCommand(model.Tag as ChartOverlay));
                }
            }
            UnsubscribeOverlays();
        }

        private void UnsubscribeOverlays()
        {
            if (this.history_overlays is not null)
            {
                foreach (var model in history_overlays)
                {
                    model.UnsubscribeRemove(DrawingRemoveEvent_overlay);
                    model.UnsubscribeActiveState(DrawingChangeActiveStateEvent_overlay);

                    model.Dispose();
                }

                history_overlays.Clear();
            }
        }

        /// <summary>
        /// Empties the not-found block's text so no stale message shows when the groups are first
        /// built.
        /// </summary>
        private void HideAllObjectTabItemCount()
        {
            Window.Browser.UpdateHtml(notFoundBlock, HtmlAction.SetText, string.Empty);
        }

        /// <summary>
        /// Despite its name, this builds a group skeleton: it inserts the group template, writes
        /// "name (count)" into the header, hides the children and remove icon, and binds the
        /// handler to the group's expand icon.
        /// </summary>
        private void switchStateDrawings(string name, int count, JavaScriptHandler handler)
        {
            Window.Browser.InsertTemplate("objecttree_group", name, null, HtmlInsertPosition.BeforeEnd);
            Window.Browser.UpdateHtml(name + group, HtmlAction.SetText, $"{name} ({count})");

            Window.Browser.UpdateHtml(name, HtmlAction.Hide, "objecttree_childrens");
            Window.Browser.UpdateHtml(name, HtmlAction.Hide, "objecttree_remove_icon");

            Window.Browser.AddEventHandler(name + "_icon", "click", handler, true);
        }

        /// <summary>
        /// Hides the group's remove icon and empties its children container so a rebuild starts
        /// from a blank group.
        /// </summary>
        private void ClearGroup(string name)
        {
            Window.Browser.UpdateHtml(name, HtmlAction.Hide, "objecttree_remove_icon");
            Window.Browser.UpdateHtml(name + "_childrens", HtmlAction.SetText, string.Empty);
        }

        private void ShowGroupIcon(string name)
        {
            Window.Browser.UpdateHtml(name, HtmlAction.Show, "objecttree_remove_icon");
        }

        /// <summary>
        /// The header element id is the group id plus "group". For example, a count of 3 shows as
        /// the localized group name followed by " (3)".
        /// </summary>
        private void UpdateTreeViewHeaderText(string id, int count) => Window.Browser.UpdateHtml(id + group, HtmlAction.SetText, string.Format("{0} ({1})", loc._(id, overrideCulture: LanguageName.EN), count));

        /// <summary>
        /// All four toolbar controls share one visibility rule, and the whole tree is hidden by
        /// style when the plugin has no objects.
        /// </summary>
        private void UpdateButtonsVisibility()
        {
            this.reset_until_date.Visible = HasObjects;
            this.setUntilDate.Visible = HasObjects;
            this.removeAllObjects.Visible = HasObjects;
            this.drawingTypesSelector.Visible = HasObjects;

            Window.Browser.UpdateHtml("objecttree", HtmlAction.SetStyle, this.removeAllObjects.Visible ? "display: block" : "display: none");
        }

        /// <summary>
        /// Indicators and overlays share one chart event, so both groups are cleared and rebuilt on
        /// every change to either.
        /// </summary>
        private void OnIndicatorsOverlaysChanged()
        {
            ClearGroup(groupIndicators);
            UpdateIndicators();
            ClearGroup(groupOverlays);
            UpdateOverlays();
            UpdateButtonsVisibility();
        }

        #region DefaultNativeMenu
        /// <summary>
        /// Builds the removal menu each time the button is clicked, so each entry's enabled state
        /// reflects the filters and group contents at that moment.
        /// </summary>
        private void GetContextMenuByButton(object _, EventArgs __)
        {
            ShowContextMenu(new NativeContextMenu()
            {
                Items = new List<NativeMenuItem>
                {
                    new NativeMenuItem
                    {
                        // "Remove filtered drawings" is enabled only while a date is set or some
                        // drawing type is checked. Its action removes the drawings that pass the filter.
                        Text = loc._("Remove filtered drawings", overrideCulture: LanguageName.EN),
                        Action = new NativeMenuItemHandler(RemoveFilteredDrawingsMenu),
                        Enabled = until_date_event != DateTime.MaxValue || drawingTypesSelector.filterMenu.Items.Any(item => item.IsChecked)
                    },
                    new NativeMenuSeparator(),
                    new NativeMenuItem
                    {
                        Text = loc._("Remove all drawings", overrideCulture: LanguageName.EN),
                        Action = new NativeMenuItemHandler(RemoveDrawingsConfirmationRequest),
                        Enabled = HasDrawings
                    },
                    new NativeMenuItem
                    {
                        Text = loc._("Remove all indicators", overrideCulture: LanguageName.EN),
                        Action = new NativeMenuItemHandler(RemoveIndicatorsConfirmationRequest),
                        Enabled = HasIndicators
                    },
                    new NativeMenuItem
                    {
                        Text = loc._("Remove all overlays", overrideCulture: LanguageName.EN),
                        Action = new NativeMenuItemHandler(RemoveOverlaysConfirmationRequest),
                        Enabled = HasOverlays
                    },
                    new NativeMenuSeparator(),
                    new NativeMenuItem
                    {
                        Text = loc._("Remove all objects", overrideCulture: LanguageName.EN),
                        Action = new NativeMenuItemHandler(RemoveAllObjectsConfirmationRequest),
                        Enabled = HasObjects
                    }
                }
            });
        }

        /// <summary>
        /// Runs without a confirmation, unlike the other removal entries.
        /// </summary>
        private void RemoveFilteredDrawingsMenu(NativeMenuItem _)
        {
            RemoveFilteredDrawings();
        }

        private void RemoveDrawingsConfirmationRequest(NativeMenuItem _)
        {
            Application.Instance.Notifications.ShowConfirmation(
                loc._("Do you really want to delete drawings?", overrideCulture: LanguageName.EN),
                OnRemoveDrawingsConfirmed);
        }

        /// <summary>
        /// Only Yes proceeds; any other answer leaves the drawings in place.
        /// </summary>
        private void OnRemoveDrawingsConfirmed(MessageBoxResult _)
        {
            if (_ is MessageBoxResult.Yes)
                RemoveAllDrawings();
        }

        private void RemoveIndicatorsConfirmationRequest(NativeMenuItem _)
        {
            Application.Instance.Notifications.ShowConfirmation(
                loc._("Do you really want to delete indicators?", overrideCulture: LanguageName.EN),
                OnRemoveIndicatorsConfirmed);
        }

        /// <summary>
        /// Only Yes proceeds with removing the indicators.
        /// </summary>
        private void OnRemoveIndicatorsConfirmed(MessageBoxResult _)
        {
            if (_ is MessageBoxResult.Yes)
                RemoveAllIndicators();
        }

        private void RemoveOverlaysConfirmationRequest(NativeMenuItem _)
        {
            Application.Instance.Notifications.ShowConfirmation(
                loc._("Do you really want to delete overlays?", overrideCulture: LanguageName.EN),
                OnRemoveOverlaysConfirmed);
        }

        /// <summary>
        /// Only Yes proceeds with removing the overlays.
        /// </summary>
        private void OnRemoveOverlaysConfirmed(MessageBoxResult _)
        {
            if (_ is MessageBoxResult.Yes)
                RemoveAllOverlays();
        }

        private void RemoveAllObjectsConfirmationRequest(NativeMenuItem _)
        {
            Application.Instance.Notifications.ShowConfirmation(
                loc._("Do you really want to delete all objects?", overrideCulture: LanguageName.EN),
                OnRemoveAllConfirmed);
        }

        /// <summary>
        /// Only Yes proceeds with removing everything.
        /// </summary>
        private void OnRemoveAllConfirmed(MessageBoxResult _)
        {
            if (_ is MessageBoxResult.Yes)
                RemoveAllObjects();
        }

        /// <summary>
        /// Indicators and overlays are removed and their items disposed right away, while the
        /// drawings group is rebuilt later in the removal command's callback.
        /// </summary>
        private void RemoveAllObjects()
        {
            RemoveAllIndicators();
            RemoveAllOverlays();
            RemoveAllDrawings();
        }

        #endregion
    }
}
