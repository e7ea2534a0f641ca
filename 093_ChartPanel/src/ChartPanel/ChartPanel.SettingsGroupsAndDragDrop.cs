/*
 * Groups the chart panel's settings into ordered, localized visual sections, copies global
 * application settings into the chart, its renderers and shared static helpers, and handles
 * dropping symbols and accounts onto the panel. ProcessSettingsVisualGroups only assigns group
 * labels to settings that already exist in the list. UpdateSettings reads the current global
 * values and then reapplies and redraws the chart. The drag-and-drop members add symbol and
 * account types to the accepted drop types and refresh the title after a drop.
 * UpdateMouseTradingButton keeps the mouse-trading toolbar button and the keyboard-trading item in
 * step with the chart state and the current symbol.
 */
namespace ChartPanel;

using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys.Custom;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
using TradingPlatform.BusinessLayer.Utils;

public partial class ChartPanel : Plugin, IGetOrderParameters, IIndicatorSupportedPlugin, IAggregationSupportedPlugin, IDrawingToolSupportedPlugin, ISymbolsMappingDependency, ILinkable, ILinkingArgumentProvider, ILinkingArgumentHandler, ISupportGlobalRefreshAndReloadHistory
{
    /// <summary>
    /// Labels each setting with a visual group. Each ApplyVisualGroup call names a setting by a
    /// chain of keys; most chains start at the root key and some start at a top-level key. Settings
    /// not named here keep whatever grouping the base pass gave them.
    /// </summary>
    public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
    {
        base.ProcessSettingsVisualGroups(settings);
        // The second argument orders the groups, spaced in tens. For example, the secondary
        // toolbar group at 41 falls between toolbars at 40 and panels at 50, and additional at 65
        // falls between quick trade at 60 and security at 70.
        var settingsGroup = new SettingItemVisualGroup(loc._(Strings.SettingsGroup(), null, Strings.LocalizationGroup()), 10);
        var visualisationGroup = new SettingItemVisualGroup(loc._(Strings.VisualisationGroup(), null, Strings.LocalizationGroup()), 20);
        var toolsGroup = new SettingItemVisualGroup(loc._(Strings.ToolsGroup(), null, Strings.LocalizationGroup()), 30);
        var toolbarsGroup = new SettingItemVisualGroup(loc._(Strings.ToolbarsGroup(), null, Strings.LocalizationGroup()), 40);
        var secondaryToolbarGroup = new SettingItemVisualGroup(loc._(Strings.SecondaryToolbarGroup(), null, Strings.LocalizationGroup()), 41);
        var panelsGroup = new SettingItemVisualGroup(loc._(Strings.PanelsGroup(), null, Strings.LocalizationGroup()), 50);
        // Passing panelsGroup as the third argument nests these five groups under the panels
        // group. Their 10 to 50 orders rank them among those siblings, not against the top-level
        // groups.
        var panelsGroupMain = new SettingItemVisualGroup(loc._(Strings.MainPanelGroup(), null, Strings.LocalizationGroup()), 10, panelsGroup);
        var panelsGroupMainLeft = new SettingItemVisualGroup(loc._(Strings.MainLeftPanelGroup(), null, Strings.LocalizationGroup()), 20, panelsGroup);
        var panelsGroupMainRight = new SettingItemVisualGroup(loc._(Strings.MainRightPanelGroup(), null, Strings.LocalizationGroup()), 30, panelsGroup);
        var panelsGroupMainBottom = new SettingItemVisualGroup(loc._(Strings.MainBottomPanelGroup(), null, Strings.LocalizationGroup()), 40, panelsGroup);
        var panelsGroupMainBottomChartBook = new SettingItemVisualGroup(loc._(Strings.ChartBookGroup(), null, Strings.LocalizationGroup()), 50, panelsGroup);
        var quickOrderGroup = new SettingItemVisualGroup(loc._(Strings.QuickTradeGroup(), null, Strings.LocalizationGroup()), 60);
        var additionalGroup = new SettingItemVisualGroup(loc._(Strings.AdditionalGroup(), null, Strings.LocalizationGroup()), 65);
        var securityGroup = new SettingItemVisualGroup(loc._(Strings.SecurityGroup(), null, Strings.LocalizationGroup()), 70);
        var dataLatencyGroup = new SettingItemVisualGroup(loc._(Strings.DataLatencyGroup(), null, Strings.LocalizationGroup()), 80);
        var debugGroup = new SettingItemVisualGroup(loc._(Strings.DebugGroup(), null, Strings.LocalizationGroup()), 90);
        settings.ApplyVisualGroup(visualisationGroup, Strings.SettingsRoot(), Strings.VisualisationGroup());
        settings.ApplyVisualGroup(visualisationGroup, Strings.SettingsRoot(), Strings.VisualisationKey1());
        settings.ApplyVisualGroup(visualisationGroup, Strings.SettingsRoot(), Strings.VisualisationKey2());
        settings.ApplyVisualGroup(visualisationGroup, Strings.SettingsRoot(), Strings.VisualisationKey3());
        settings.ApplyVisualGroup(visualisationGroup, Strings.VisualisationKey4());
        settings.ApplyVisualGroup(additionalGroup, Strings.SettingsRoot(), Strings.AdditionalKey());
        settings.ApplyVisualGroup(securityGroup, Strings.SettingsRoot(), Strings.SecurityGroup());
        settings.ApplyVisualGroup(dataLatencyGroup, Strings.SettingsRoot(), Strings.DataLatencyKey());
        settings.ApplyVisualGroup(toolsGroup, Strings.SettingsRoot(), Strings.ToolsGroup());
        settings.ApplyVisualGroup(toolsGroup, Strings.SettingsRoot(), Strings.ToolsKey1());
        settings.ApplyVisualGroup(toolsGroup, Strings.SettingsRoot(), Strings.ToolsKey2());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsRoot(), Strings.SettingsKey1());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsRoot(), Strings.SettingsKey2());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsRoot(), Strings.SettingsKey3());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsRoot(), Strings.SettingsKey4());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsRoot(), Strings.SettingsKey5());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsRoot(), Strings.SettingsKey6());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsRoot(), Strings.SettingsKey7());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsRoot(), Strings.SettingsKey8());
        // This key chain passes through the tools key but is placed in the settings group, not the
        // tools group, so grouping follows each full chain rather than its parent key.
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsRoot(), Strings.ToolsGroup(), Strings.SettingsKey9());
        // These chains have no root key, so they name top-level entries of the settings list
        // directly.
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsKey10());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsKey11());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsKey12());
        settings.ApplyVisualGroup(settingsGroup, Strings.SettingsKey13());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.ToolbarsKey1());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.ToolbarsKey2());
        // The children of SettingsKey6 go to the toolbars group, while SettingsKey6 itself was
        // placed in the settings group above, so a parent and its children can sit in different
        // sections.
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.SettingsKey6(), Strings.ToolbarsKey3());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.SettingsKey6(), Strings.ToolbarsKey4());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.SettingsKey6(), Strings.ToolbarsKey5());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.SettingsKey6(), Strings.ToolbarsKey6());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.SettingsKey6(), Strings.ToolbarsKey7());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.SettingsKey6(), Strings.ToolbarsKey8());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.SettingsKey6(), Strings.ToolbarsKey9());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.SettingsKey6(), Strings.ToolbarsKey10());
        settings.ApplyVisualGroup(toolbarsGroup, Strings.SettingsRoot(), Strings.SettingsKey6(), Strings.ToolbarsKey11());
        // The secondary toolbar gets its own group, ordered 41 so it shows directly after the
        // toolbars group.
        settings.ApplyVisualGroup(secondaryToolbarGroup, Strings.SettingsRoot(), Strings.SecondaryToolbarKey());
        settings.ApplyVisualGroup(panelsGroup, Strings.SettingsRoot(), Strings.PanelsKey());
        settings.ApplyVisualGroup(panelsGroupMain, Strings.SettingsRoot(), Strings.PanelsKey(), Strings.MainPanelKey());
        settings.ApplyVisualGroup(panelsGroupMainLeft, Strings.SettingsRoot(), Strings.PanelsKey(), Strings.MainLeftPanelKey());
        // Both bottom-panel chains pass through BottomPanelsKey, which is not itself assigned a
        // group here.
        settings.ApplyVisualGroup(panelsGroupMainBottom, Strings.SettingsRoot(), Strings.PanelsKey(), Strings.BottomPanelsKey(), Strings.MainBottomPanelKey());
        settings.ApplyVisualGroup(panelsGroupMainBottomChartBook, Strings.SettingsRoot(), Strings.PanelsKey(), Strings.BottomPanelsKey(), Strings.ChartBookKey());
        settings.ApplyVisualGroup(panelsGroupMainRight, Strings.SettingsRoot(), Strings.PanelsKey(), Strings.MainRightPanelKey());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey1());
        // SettingsKey12 was already given the settings group above. Which group it finally shows
        // in depends on how ApplyVisualGroup treats a second assignment, so reordering these two
        // calls may move it.
        settings.ApplyVisualGroup(quickOrderGroup, Strings.SettingsKey12());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey2());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3());
        // The container key is grouped first, then its child, then the fifteen section/item pairs
        // beneath that child.
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection1(), Strings.QuickTradeItem1());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection2(), Strings.QuickTradeItem2());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection3(), Strings.QuickTradeItem3());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection4(), Strings.QuickTradeItem4());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection5(), Strings.QuickTradeItem5());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection6(), Strings.QuickTradeItem6());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection7(), Strings.QuickTradeItem7());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection8(), Strings.QuickTradeItem8());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection9(), Strings.QuickTradeItem9());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection10(), Strings.QuickTradeItem10());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection11(), Strings.QuickTradeItem11());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection12(), Strings.QuickTradeItem12());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection13(), Strings.QuickTradeItem13());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection14(), Strings.QuickTradeItem14());
        settings.ApplyVisualGroup(quickOrderGroup, Strings.QuickTradeKey3(), Strings.QuickTradeKey4(), Strings.QuickTradeSection15(), Strings.QuickTradeItem15());
        // Both debug keys are top-level entries and go to the last-ordered group at 90.
        settings.ApplyVisualGroup(debugGroup, Strings.DebugKey1());
        settings.ApplyVisualGroup(debugGroup, Strings.DebugKey2());
    }

    /// <summary>
    /// Runs the base update first, then reads the global values this panel depends on. The unboxing
    /// casts throw if a stored value is null or of another type.
    /// </summary>
    public override void UpdateSettings()
    {
        base.UpdateSettings();
        // The abbreviation flag is read once and reused for the volume bars, the info window and
        // the shared volume utilities, so all three agree.
        var _AbbreviateVolumes = (bool)Application.Instance.Settings.GetSettingValue(Strings.AbbreviateVolumesKey());
        var _displayInLots = (bool)Application.Instance.Settings.GetSettingValue(Strings.DisplayInLotsKey());
        this.chart.volumeBarsRenderer.AbbreviateVolumes = _AbbreviateVolumes;
        this.chart.InfoWindowRenderer.AbbreviateVolume = _AbbreviateVolumes;
        // The latency limit is handed to the latency observer in milliseconds, as stored.
        this.dataLatencyObserver.DataLatencyLimitMs = (int)Application.Instance.Settings.GetSettingValue(Strings.DataLatencyLimitKey());
        // These three assignments set static members shared by every panel, so each panel's update
        // rewrites the value for all of them.
        VolumeAnalysisUtils.AbbreviateVolume = _AbbreviateVolumes;
        VolumeAnalysisUtils.DisplayInLots = _displayInLots;
        Chart.DisplayQuantityInLots = _displayInLots;
        // Time zone change registration happens only when the chart's current zone equals the
        // core's selected zone.
        if (this.chart.Model.CurrentTimeZone.Equals(Core.Instance.TimeUtils.SelectedTimeZone))
            this.RegisterTimeZoneChange();
        // The chart settings are applied before the buffer redraw so the redrawn frame uses the
        // new values.
        this.ApplyChartSettings();
        this.chart.RedrawBuffer();
    }

    /// <summary>
    /// Static, so one custom hotkey container is shared by all chart panels, and the setter
    /// replaces it for each of them.
    /// </summary>
    public static CustomHotkeysContainer CustomHotkeysContainer
    {
        get { return customHotkeysContainer; }
        set { customHotkeysContainer = value; }
    }

    /// <summary>
    /// There is no setter, but the getter returns the shared list itself, so callers can still add
    /// or remove hotkeys.
    /// </summary>
    public static List<Hotkey> Hotkeys
    {
        get { return hotkeys; }
    }

    /// <summary>
    /// The base handles the dropped data first. The title is refreshed afterwards so it shows any
    /// symbol or account the drop changed.
    /// </summary>
    public override void OnDragDrop(NativeDragEventArgs ev)
    {
        base.OnDragDrop(ev);
        base.UpdateTitle();
    }

    /// <summary>
    /// Forwards the objects handed over by the symbol controller to the base drag start, so the
    /// drag begins from this panel.
    /// </summary>
    protected virtual void SymbolController_OnDoDragDrop(object[] obj)
    {
        base.DoDragDrop(obj);
    }
    /// <summary>
    /// Extends the base list with symbol and account types, so drops carrying either are accepted
    /// along with the base types.
    /// </summary>
    protected override List<System.Type> DragDropSupportedTypes
    {
        get
        {
            var types = base.DragDropSupportedTypes;
            types.Add(typeof(ICurrentSymbol));
            types.Add(typeof(ICurrentAccount));
            return types;
        }
    }

    /// <summary>
    /// Leaves both controls untouched if the chart or the button controller is not yet set.
    /// </summary>
    protected virtual void UpdateMouseTradingButton()
    {
        if (chart == null || mouseTradingButtonViewController == null) return;
        // This is null when there is no current symbol. The enabled check below treats null as not
        // allowed.
        var allowedOrderTypes = this.CurrentSymbol?.GetAlowedOrderTypes(OrderTypeUsage.Order);
        var accountsExist = this.HasAccounts();
        // The checked state mirrors the chart even when the button ends up disabled. For example,
        // a symbol whose allowed types all fail IsMouseTradingOrderType gives a checked but
        // disabled button.
        this.mouseTradingButtonViewController.Checked = this.chart.MouseTradingEnabled;
        // Enabled only with at least one account, a current symbol, and at least one allowed order
        // type that passes IsMouseTradingOrderType.
        this.mouseTradingButtonViewController.Enabled = accountsExist && CurrentSymbol != null && allowedOrderTypes != null && allowedOrderTypes.Exists(IsMouseTradingOrderType);
        // The keyboard-trading item follows the button's enabled state, so both turn on and off
        // together.
        this.enabledKeyBoardTradingButtonItem.Enabled = this.mouseTradingButtonViewController.Enabled;
    }
}
