/*
 * Builds and applies the chart panel's settings list. The getter gathers the base settings, the
 * formatted-value provider's and the chart's own groups, visibility toggles, hidden link IDs for
 * side panels, splitter ratios and hotkey trading options. The setter looks each item up by name
 * through a SettingsHolder and pushes every value it finds into the chart, its renderers and the
 * panel properties. Side-panel IDs and settings are parked in restore fields when the panel does
 * not exist yet. The layout, duplicate and template overrides start from such lists and strip
 * per-instance IDs and some chart-group entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers;

namespace ChartPanel
{
    public partial class ChartPanel : Plugin, IGetOrderParameters, IIndicatorSupportedPlugin, IAggregationSupportedPlugin, IDrawingToolSupportedPlugin, ISymbolsMappingDependency, ILinkable, ILinkingArgumentProvider, ILinkingArgumentHandler, ISupportGlobalRefreshAndReloadHistory
    {
        /// <summary>
        /// The getter builds a new list on every read. The setter reads items by name, so it
        /// accepts any subset of what the getter emits, plus names the getter never emits.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                // Everything below is appended to the base plugin's list. The setter calls
                // base.Settings first, so base items are applied before panel items.
                var settings = base.Settings;
                // The provider's settings are nested as one group. The setter assigns that list
                // back only when its value really is an IList<SettingItem>.
                settings.Add(new SettingItemGroup(ChartPanelSettingsCaters.FormattedValueProvider, FormattedValueProvider.Settings));
                if (chart != null)
                {
                    // The chart's full settings list travels as one nested group. The setter hands
                    // it back to chart.Settings inside its own try, so a failure there is logged
                    // without stopping the rest.
                    settings.Add(new SettingItemGroup(ChartPanelSettingsCaters.ChartGroup, chart.Settings) { Text = loc._("Chart") });
                }
                var separtorGroup = new SettingItemSeparatorGroup(loc._("Chart"), 50);
                // One color item carries two values: the font color as its value, and the
                // description's visibility as its checkbox. The setter splits them apart again.
                settings.Add(new SettingItemColor(ChartPanelSettingsCaters.SymbolDescriptionColor, chart.SymbolDescOnChartRenderer.FontColor,15) { ColorText = loc._("Color"), WithCheckBox = true, Text = loc._("Symbol"), Checked = chart.SymbolDescOnChartRenderer.Visible, SeparatorGroup = separtorGroup });
                // Each toggle below is attached to the shared "Chart" separator group so it is
                // shown under that heading.
                settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.ShowSideBar, ShowSideBar, 20) { SeparatorGroup = separtorGroup, Text = loc._("Side bar") });
                settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.ShowToolBar, ShowToolBar, 30) { SeparatorGroup = separtorGroup, Text = loc._("Tool Bar") });
                settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.ShowVABar, ShowVABar, 35) { SeparatorGroup = separtorGroup, Text = loc._("VA Bar") });

                // This item is added only when the chart has an end-of-bar renderer. The value it
                // saves is the quick OE renderer's visibility, which the setter writes back to the
                // same renderer.
                if (chart.EndofBarRenderer != null)
                {
                    settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.OeInChart, chart.QuickOERenderer.Visible, 35) { SeparatorGroup = separtorGroup, Text = loc._("OE on Chart") });
                }
                settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.UseCloseConfirmation, UseCloseConfirmation, 50) { SeparatorGroup = separtorGroup, Text = loc._("Close confirmation") });

                separtorGroup = new SettingItemSeparatorGroup(loc._("Panels"), 0);

                settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.ShowOeType, ShowOe, 10) { Text = loc._("Quick OE") });
                // Each linked panel's ID comes from the live panel if one exists, otherwise from
                // the restore ID kept by an earlier load, otherwise null. This keeps the link
                // across repeated save/load cycles even before the panel is recreated.
                string toLayout = null;
                if (TimeSalesPanel != null)
                {
                    toLayout = TimeSalesPanel.ID;
                }
                else if (!string.IsNullOrEmpty(TimeSalesRestoreId))
                {
                    toLayout = TimeSalesRestoreId;
                }
                // NotVisible items reach saved layouts but are not shown to the user.
                settings.Add(new SettingItemString(ChartPanelSettingsCaters.TimeSalesID, toLayout) { VisibilityMode = VisibilityMode.NotVisible });
                settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.TimeSalesType, TimeSalesVisible) { VisibilityMode = VisibilityMode.NotVisible });

                string value = null;
                if (PowerTradesPanel != null)
                {
                    value = PowerTradesPanel.ID;
                }
                else if (!string.IsNullOrEmpty(PowerTradesRestoreId))
                {
                    value = PowerTradesRestoreId;
                }
                settings.Add(new SettingItemString(ChartPanelSettingsCaters.ExtSettingID, value) { VisibilityMode = VisibilityMode.NotVisible });
                settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.ExtSettingVisible, PowerTradesPanelVisible) { VisibilityMode = VisibilityMode.NotVisible });
                settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.EnabledKeyBoardTrading, EnabledKeyBoardTrading) { VisibilityMode = VisibilityMode.NotVisible });


                string dockPanelID = null;
                if (auxiliaryPlugin != null)
                {
                    dockPanelID = auxiliaryPlugin.ID;
                }
                else if (!string.IsNullOrEmpty(RestoreOeId))
                {
                    dockPanelID = RestoreOeId;
                }
                settings.Add(new SettingItemString(ChartPanelSettingsCaters.OeTypeID, dockPanelID) { VisibilityMode = VisibilityMode.NotVisible});
                // The OE quantity is kept as a hidden item and written back to OeQuantity in the
                // setter.
                settings.Add(new SettingItemDouble(ChartPanelSettingsCaters.OeQuantity, OeQuantity, 70) { VisibilityMode = VisibilityMode.NotVisible });

                // The auxiliary plugin's settings are embedded as one group. Each visible item in
                // it that has no relation of its own becomes enabled only while the Quick OE
                // toggle is on. Hidden items, and items that already have a relation, are left
                // unchanged.
                if (auxiliaryPlugin != null)
                {
                    var subItems = auxiliaryPlugin.Settings;
                    var relation2 = new SettingItemRelationEnability(ChartPanelSettingsCaters.ShowOeType, true);
                    var expandedItems = subItems.ExpandGroups();
                    if (expandedItems != null)
                    {
                        foreach (var item in expandedItems)
                        {
                            if (item.VisibilityMode != VisibilityMode.Visible)
                                continue;
                            if (item.Relation == null)
                                item.Relation = relation2;
                        }
                    }
                    settings.Add(new SettingItemGroup(ChartPanelSettingsCaters.OeTypeSettings, subItems));
                }
                // Splitter positions are stored as fractions of column 4's width. For example,
                // column 0 at 300 and column 4 at 1200 give 0.25. A width of zero or less skips
                // both items, avoiding a decimal divide by zero. Any exception is logged and the
                // list is still returned.
                try
                {
                    double totalWidth = Window.GetColumnWidthByIndex(4);
                    if (totalWidth > 0)
                    {
                        double column1 = 4;
                        column1 = (double)((decimal)Window.GetColumnWidthByIndex(0) / (decimal)totalWidth);
                        settings.Add(new SettingItemDouble(ChartPanelSettingsCaters.PosiitonColumn1, column1) { VisibilityMode = VisibilityMode.NotVisible });
                        double column2 = 2;
                        column2 = (double)((decimal)Window.GetColumnWidthByIndex(2) / (decimal)totalWidth);
                        settings.Add(new SettingItemDouble(ChartPanelSettingsCaters.PosiitonColumn2, column2) { VisibilityMode = VisibilityMode.NotVisible });
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e, null, LoggingLevel.User, null);
                }
                // The hotkey toggle saves EnableEventTrading, and the setter writes it back to the
                // same property.
                settings.Add(new SettingItemBoolean(ChartPanelSettingsCaters.EnableHotKeyTrading, EnableEventTrading, 10) { Text = loc._("Enanle Hotkeys") });

              
                // The order quantity item is enabled only while the hotkey toggle is checked, and
                // it cannot go below 1. Its value lives on the chart's event trading renderer.
                var qtyRelation2 = new SettingItemRelationEnability(ChartPanelSettingsCaters.EnableHotKeyTrading, true);
                settings.Add(new SettingItemDouble(ChartPanelSettingsCaters.HotKeyTradingSize, chart.EventTradingRenderer.OrderQuantity, 0) { Text = loc._("Order Quantity"), SortIndex = 20, Minimum = 1, Relation = qtyRelation2 });

                return settings;
            }
            set
            {
                base.Settings = value;
                // Each block below runs only when its name is present, so a partial list leaves
                // all other state untouched. Casts such as (bool)setting.Value throw
                // InvalidCastException if an item holds another type.
                var settingsHolder = new SettingsHolder(value);
                SettingItem setting = null;
                try
                {
                    if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ChartGroup, out setting))
                    {
                        chart.Settings = setting.Value as IList<SettingItem>;
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e, null, LoggingLevel.User, null);
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.FormattedValueProvider, out setting))
                {
                    var settingBase = setting.Value as IList<SettingItem>;
                    if (settingBase != null)
                        FormattedValueProvider.Settings = settingBase;
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ShowSideBar, out setting))
                {
                    ShowSideBar = (bool)setting.Value;
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.EnabledKeyBoardTrading, out setting))
                {
                    EnabledKeyBoardTrading = (bool)setting.Value;
                }
                // Besides setting ShowOe, this syncs the toolbar button's checked state and marks
                // the top toolbar background dirty so the button state is redrawn.
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ShowOeType, out setting))
                {
                    ShowOe = (bool)setting.Value;
                    showQuickTradingToolbarButton.Checked = ShowOe;
                    topToolBarRenderer.BGisDirty();
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.EnableHotKeyTrading, out setting))
                {
                    EnableEventTrading = (bool)setting.Value;
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.HotKeyTradingSize, out setting))
                {
                    chart.EventTradingRenderer.OrderQuantity = (double)setting.Value;
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ShowToolBar, out setting))
                {
                    ShowToolBar = (bool)setting.Value;
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ShowVABar, out setting))
                {
                    ShowVABar = (bool)setting.Value;
                }
                
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.OeInChart, out setting))
                {
                    chart.QuickOERenderer.Visible = (bool)setting.Value;
                }
                // The getter never emits this item. It is applied only when an incoming list
                // contains it.
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.HideEndBarAsk, out setting))
                {
                    chart.EndofBarRenderer.Visible = (bool)setting.Value;
                }
                // The color item sets both the color and the visibility. If a separate
                // SymbolDescriptionVisible item is also present, it is applied afterwards and its
                // visibility wins.
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.SymbolDescriptionColor, out setting))
                {
                    var colorSetting = setting as SettingItemColor;
                    if (colorSetting != null)
                    {
                        chart.SymbolDescOnChartRenderer.FontColor = colorSetting.GetValue<Color>();
                        chart.SymbolDescOnChartRenderer.Visible = colorSetting.Checked;
                    }
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.SymbolDescriptionVisible, out setting))
                {
                    chart.SymbolDescOnChartRenderer.Visible = (bool)setting.Value;
                }

                // Only the IDs are stored here, with no lookup of the panels. While the live panel
                // is absent, the getter writes these values back out unchanged.
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.TimeSalesID, out setting))
                {
                    TimeSalesRestoreId = (string)setting.Value;
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ExtSettingID, out setting))
                {
                    PowerTradesRestoreId = (string)setting.Value;
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.OeTypeID, out setting))
                {
                    RestoreOeId = (string)setting.Value;
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.TimeSalesType, out setting))
                {
                    TimeSalesVisible = (bool)setting.Value;
                }
                // This value is taken only when the change came from the UI. The same item
                // arriving for any other reason is ignored and the current value is kept.
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.UseCloseConfirmation, out setting))
                {
                    if (setting.ValueChangingReason == SettingItemValueChangingReason.UI)
                    {
                        UseCloseConfirmation = (bool)setting.Value;
                    }
                }
                // The power trades group goes to the live panel if one exists. It is also kept in
                // powerTradesSettings either way, so it is available once a panel appears.
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ExtSettingGroup, out setting))
                {

                    var obj = setting.Value as IList<SettingItem>;
                    if (obj != null)
                    {
                        if (PowerTradesPanel != null)
                        {
                            PowerTradesPanel.Settings = obj;
                        }

                        powerTradesSettings = obj;


                    }
                }
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.OeQuantity, out setting))
                {
                    OeQuantity = (double)setting.Value;
                }
                // If the auxiliary plugin does not exist yet, the list is parked in
                // pendingOeSettings. Otherwise it is applied directly. If either of the two named
                // items is in it, OnLayoutUpdated is queued through the window's dispatcher.
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.OeTypeSettings, out setting))
                {

                    var obj = setting.Value as IList<SettingItem>;
                    if (obj != null)
                    {
                        if (auxiliaryPlugin == null)
                        {
                            pendingOeSettings = obj;
                        }
                        else
                        {
                            auxiliaryPlugin.Settings = obj;
                            if (obj.GetItemByName(ChartPanelSettingsCaters.PositionsPanelTradeWhileGlancing) != null || obj.GetItemByName(ChartPanelSettingsCaters.QuickTradingSizeTextBox) != null)
                            {
                                ((INativeDispatcher)Window).Invoke(new Action(OnLayoutUpdated));
                            }
                        }
                    }
                }
                // Both splitter fractions are read straight from the raw list, and both must be
                // present before NormalizeSplitterPositions runs. Any error here is swallowed
                // without logging.
                try
                {
                    var column1Size = value.GetItemByName(ChartPanelSettingsCaters.PosiitonColumn1) as SettingItemDouble;
                    if (column1Size != null)
                    {
                        var column2Size = value.GetItemByName(ChartPanelSettingsCaters.PosiitonColumn2) as SettingItemDouble;
                        if (column2Size != null)
                        {
                            double column1 = (double)column1Size.Value;
                            double column2 = (double)column2Size.Value;
                            NormalizeSplitterPositions(column1, column2);
                        }
                    }
                }
                catch
                {

                }
                // This runs after every individual property above has been assigned, so it sees
                // the final combined state.
                UpdateControlParamsFromSettings();
            }
        }


        /// <summary>
        /// The list saved to a layout is the base list plus the power trades panel's own layout
        /// settings under ExtSettingGroup, which the setter routes back to that panel. It drops the
        /// TimeSalesID, ExtSettingID, OeTypeID and TimeSalesID2 items.
        /// </summary>
        public override IList<SettingItem> SettingsToLayout
        {
            get
            {
                var settingsHolder = new SettingsHolder(base.SettingsToLayout);
                var plugin = PowerTradesPanel as Plugin;
                if (plugin != null)
                {
                    settingsHolder.Add(ChartPanelSettingsCaters.ExtSettingGroup, new SettingItemGroup(ChartPanelSettingsCaters.ExtSettingGroup, plugin.SettingsToLayout));
                }
                settingsHolder.Remove(ChartPanelSettingsCaters.TimeSalesID);
                settingsHolder.Remove(ChartPanelSettingsCaters.ExtSettingID);
                settingsHolder.Remove(ChartPanelSettingsCaters.OeTypeID);
                settingsHolder.Remove(ChartPanelSettingsCaters.TimeSalesID2);
                return settingsHolder.Values.ToList();
            }
        }



        /// <summary>
        /// This prepares settings for a duplicate panel. It uses the power trades panel's
        /// SettingsToDuplicate and removes TimeSalesID, ExtSettingID and OeTypeID but not
        /// TimeSalesID2, so the copy carries no panel IDs from the source. It also removes
        /// MainExtPanelType from the chart group.
        /// </summary>
        protected override IList<SettingItem> FilterSettingsForDublicate(IList<SettingItem> settings)
        {
            settings = base.FilterSettingsForDublicate(settings);
            var settingsHolder = new SettingsHolder(settings);
            var plugin = PowerTradesPanel as Plugin;
            if (plugin != null)
            {
                settingsHolder.Add(ChartPanelSettingsCaters.ExtSettingGroup, new SettingItemGroup(ChartPanelSettingsCaters.ExtSettingGroup, plugin.SettingsToDuplicate));
            }
            settingsHolder.Remove(ChartPanelSettingsCaters.TimeSalesID);
            settingsHolder.Remove(ChartPanelSettingsCaters.ExtSettingID);
            settingsHolder.Remove(ChartPanelSettingsCaters.OeTypeID);

            if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ChartGroup, out var itemGroup))
            {
                var typeGroup = itemGroup as SettingItemGroup;
                if (typeGroup != null)
                {
                    // The cast requires the chart group's value to be a List<SettingItem>; the
                    // removal then edits that list in place. Nothing here catches a failed cast.
                    var sizeSetting = ((List<SettingItem>)typeGroup.Value).FirstOrDefault(x => x.Name == ChartPanelSettingsCaters.MainExtPanelType);
                    if (sizeSetting != null)
                    {
                        ((List<SettingItem>)typeGroup.Value).Remove(sizeSetting);
                    }
                }
            }
            return settingsHolder.Values.ToList();
        }

        /// <summary>
        /// Duplicate parameters come entirely from the auxiliary plugin. The result is null when
        /// there is none, or when it is not a Plugin.
        /// </summary>
        public override object GetDuplicateParameters()
        {
            var plugin = auxiliaryPlugin as Plugin;
            return plugin?.GetDuplicateParameters();
        }

        /// <summary>
        /// Before saving into a template, only MainExtPanelType is removed from the chart group,
        /// editing the list in place. Unlike the other filters, base is not called and every other
        /// item is kept.
        /// </summary>
        public override IList<SettingItem> FilterPluginSettingsBeforeSavingIntoTemplate(IList<SettingItem> settings)
        {
            var settingsHolder = new SettingsHolder(settings);
            if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ChartGroup, out var itemGroup))
            {
                var typeGroup = itemGroup as SettingItemGroup;
                if (typeGroup != null)
                {
                    var sizeSetting = ((List<SettingItem>)typeGroup.Value).FirstOrDefault(x => x.Name == ChartPanelSettingsCaters.MainExtPanelType);
                    if (sizeSetting != null)
                    {
                        ((List<SettingItem>)typeGroup.Value).Remove(sizeSetting);
                    }
                }
            }
            return settingsHolder.Values.ToList();
        }

        /// <summary>
        /// The chart group's TimeSalesVisible and TradableWidgetsActive items are removed, so
        /// applying a template leaves those two states as they are. Errors are logged and the rest
        /// continues.
        /// </summary>
        protected override IList<SettingItem> FilterSettingsBeforeApplyTemplate(IList<SettingItem> settings)
        {
            settings = base.FilterSettingsBeforeApplyTemplate(settings);
            var settingsHolder = new SettingsHolder(settings);
            try
            {
                if (settingsHolder.TryGetValue(ChartPanelSettingsCaters.ChartGroup, out var setting))
                {
                    var list = (List<SettingItem>)((SettingItemGroup)setting).Value;
                    var settingItem = list.GetItemByName(TradingPlatform.PresentationLayer.Renderers.Chart.ChartSettingsCaters.TimeSalesVisible);
                    if (settingItem != null)
                    {
                        list.Remove(settingItem);
                    }
                    var tradableWidgetSetting = list.GetItemByName(TradingPlatform.PresentationLayer.Renderers.Chart.ChartSettingsCaters.TradableWidgetsActive);
                    if (tradableWidgetSetting != null)
                    {
                        list.Remove(tradableWidgetSetting);
                    }
                }
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e, null, LoggingLevel.User, null);
            }
            // Every indicator is removed from the chart before the filtered list is returned.
            chart.RemoveAllIndicators(true);

            return settingsHolder.Values.ToList();
        }

        /// <summary>
        /// Undo/redo is disabled on the chart's command processor while the base apply and the size
        /// update run. The finally block turns it back on even when either of them throws.
        /// </summary>
        protected override void ApplyTemplate(IList<SettingItem> settings)
        {
            try
            {
                chart.CommandProcessor.IsUndoRedoAllowed = false;
                base.ApplyTemplate(settings);
                UpdateControlSizeParams();
            }
            finally
            {
                chart.CommandProcessor.IsUndoRedoAllowed = true;
            }
        }
    }
}
