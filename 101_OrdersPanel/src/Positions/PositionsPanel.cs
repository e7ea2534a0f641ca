/*
 * Shows open and closed trading positions in a docked table panel. Initialize subscribes to the
 * core's position events and sets up the context menu, the trailing-stop renderer and
 * symbol/account linking. Populate fills the table with both position sets, and the event handlers
 * then add or remove single rows. Dispose unsubscribes the same handlers. Row colours of several
 * named table alerts are reset from the current theme once the panel reaches the Loaded state, and
 * again on every theme change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using OrdersPanel.Common;
using OrdersPanel.Positions.Extensions;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Table;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Renderers.Table;
using System.Drawing;

namespace OrdersPanel.Positions
{
    /// <summary>
    /// ILinkable is met by forwarding LinkingState and LinkingStateChanged to the
    /// LinkingPluginService registered in Initialize, so neither may be used before that
    /// registration.
    /// </summary>
    public class PositionsPanel : BaseClass, ILinkable
    {
        /// <summary>
        /// Static registration data for the plugin host: a docking panel window, flagged through
        /// the IsPanel custom property.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = PositionsPluginModel.ProjectName,
                Title = loc.key("Positions"),
                FolderName = PositionsPluginModel.ProjectFolderName,
                TemplateName = PositionsPluginModel.TemplateName,
                Group = PluginGroup.Other,
                ShortName = PositionsPluginModel.ProjectShortName,
                SortIndex = 10,
                HelpURL = TradingToolPanelPluginModel.GetHelpFilesPath(PositionsPluginModel.TemplateName),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    BrowserUsageType = BrowserUsageType.Docking
                },
                CustomProperties = new Dictionary<string, object>
                {
                    { PluginCustomPropertyKeys.IsPanel, true }
                }
            };
        }
        
        /// <summary>
        /// Static, so every panel instance shares one object of each hotkey type.
        /// </summary>
        private static readonly List<Hotkey> hotkeys = new List<Hotkey>
        {
            new CloseSelectedPositionsHotkey(),
            new CloseAllPositionsHotkey(),
            new ModifyPositionsHotkey(),
            new BreakEvenPositionsHotkey(),
            new FlattenAllHotkey(),
            new CloseNegativePositionsHotkey(),
            new ClosePositivePositionsHotkey(),
            new CloseLongPositionsHotkey(),
            new CloseShortPositionsHotkey(),
            new CloseSymbolPositionsHotkey(),
            new FlattenHotkey()
        };
        
        public static List<Hotkey> Hotkeys => hotkeys;
        
        /// <summary>
        /// Read from the table's current selection on each access, so a caller gets a fresh list
        /// every time.
        /// </summary>
        public List<Position> SelectedPositions => table.GetSelectedPositions();
        
        /// <summary>
        /// Builds a new PositionTableItem on each access.
        /// </summary>
        protected override TableItem AssociatedTableItem => new PositionTableItem();
        
        /// <summary>
        /// Built on each access and bound to this panel's own table.
        /// </summary>
        protected override HotButtonsDescription HotButtonsDescription => new PositionsHotButtonsDescription(this.table);
        
        protected override string DoubleClickActionSettingItemText => "Select this position";
        
        public override void Initialize()
        {
            base.Initialize();
            // Open and closed events share one handler pair; the method group binds to the
            // closed-position events because ClosedPosition converts to Position.
            Core.Instance.PositionAdded += this.Core_PositionAdded;
            Core.Instance.PositionRemoved += this.Core_PositionRemoved;
            Core.Instance.ClosedPositionAdded += this.Core_PositionAdded;
            Core.Instance.ClosedPositionRemoved += this.Core_PositionRemoved;
            // Kept in a field so ShowContextMenu can notify it before each menu is shown.
            this.contextMenuManager = new ContextMenuManager(this.table);
            this.contextMenuManager.Initialize();
            this.contextMenuManager.IsAllowDoubleClickAction = IsAllowDoubleClickAction;
            // Replaces only the TrailingStop column's renderer; the other columns keep theirs.
            this.table.columns[PositionColumns.TrailingStop].QuickTableColumnRenderer = new PositionsTrailingStopColumnRenderer();
            // Linking is limited to the two scopes below, and the table serves as the source of
            // linked selections.
            this.RegisterService<LinkingPluginService>(delegate (LinkingPluginService x)
            {
                x.AllowedScopes = new LinkingScope[2]
                {
                    LinkingScope.Symbol,
                    LinkingScope.Account
                };
            }).UseTableAsSource();
        }
        
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            this.PopulateTable((Action)(() =>
            {
                // Union drops items that are equal by Position's default equality, so such an item
                // gets a single row.
                foreach (TradingPlatform.BusinessLayer.Position item in (IEnumerable<TradingPlatform.BusinessLayer.Position>)Core.Instance.Positions.Union<TradingPlatform.BusinessLayer.Position>((IEnumerable<TradingPlatform.BusinessLayer.Position>)Core.Instance.ClosedPositions))
                    this.table.AddItem((TableItem)this.CreateTableItem(item));
            }));
        }
        
        public override void Dispose()
        {
            // Removal works with a new delegate because delegates compare equal when target and
            // method match the subscribed ones.
            Core.Instance.PositionAdded -= new Action<TradingPlatform.BusinessLayer.Position>(this.Core_PositionAdded);
            Core.Instance.PositionRemoved -= new Action<TradingPlatform.BusinessLayer.Position>(this.Core_PositionRemoved);
            Core.Instance.ClosedPositionAdded -= new Action<ClosedPosition>(this.Core_PositionAdded);
            Core.Instance.ClosedPositionRemoved -= new Action<ClosedPosition>(this.Core_PositionRemoved);
            base.Dispose();
        }

        
        /// <summary>
        /// Rows are removed by the position's UniqueId, for both open and closed positions.
        /// </summary>
        private void Core_PositionRemoved(TradingPlatform.BusinessLayer.Position position) => this.table.RemoveItem(position.UniqueId);
        
        private void Core_PositionAdded(TradingPlatform.BusinessLayer.Position position) => this.table.AddItem((TableItem)this.CreateTableItem(position));
        
        public LinkingState LinkingState => this.GetService<LinkingPluginService>().LinkingState;
        
        public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
        {
            add => this.GetService<LinkingPluginService>().LinkingStateChanged += value;
            remove => this.GetService<LinkingPluginService>().LinkingStateChanged -= value;
        }
        
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // The manager is updated first, so the base class shows the menu with its current
            // state.
            this.contextMenuManager.OnShowContextMenu();
            base.ShowContextMenu(contextMenu);
        }
        
        private void ApplyColors()
        {
            try
            {
                // Each block finds an alert by exact name, then continues only if it is a
                // TableAlert whose first action is a FillRowCustomAction. A missing alert, an
                // empty action list or another action type is skipped without error. Long alerts
                // take the theme's buy colour and short alerts its sell colour.
                if ((this.table.alerts.alerts.FirstOrDefault<AlertBase>(x => x.Name == "[TOW] Long Trailing Stop Active") is TableAlert tableAlert4 && tableAlert4.actions.Count > 0 ? tableAlert4.actions[0] as FillRowCustomAction : (FillRowCustomAction)null) is FillRowCustomAction rowCustomAction1)
                    rowCustomAction1.ForeColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.BuyColor;
                if ((this.table.alerts.alerts.FirstOrDefault<AlertBase>(x => x.Name == "[TOW] Short Trailing Stop Active") is TableAlert tableAlert3 && tableAlert3.actions.Count > 0 ? tableAlert3.actions[0] as FillRowCustomAction : (FillRowCustomAction)null) is FillRowCustomAction rowCustomAction2)
                    rowCustomAction2.ForeColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.SellColor;
                if ((this.table.alerts.alerts.FirstOrDefault<AlertBase>(x => x.Name == "[TOW] Long Reverse Active") is TableAlert tableAlert2 && tableAlert2.actions.Count > 0 ? tableAlert2.actions[0] as FillRowCustomAction : (FillRowCustomAction)null) is FillRowCustomAction rowCustomAction3)
                    rowCustomAction3.ForeColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.BuyColor;
                if ((this.table.alerts.alerts.FirstOrDefault<AlertBase>(x => x.Name == "[TOW] Short Reverse Active") is TableAlert tableAlert1 && tableAlert1.actions.Count > 0 ? tableAlert1.actions[0] as FillRowCustomAction : (FillRowCustomAction)null) is FillRowCustomAction rowCustomAction4)
                    rowCustomAction4.ForeColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.SellColor;
                // An alpha of 130 out of 255 gives about 51% opacity of the primary text colour.
                if ((this.table.alerts.alerts.FirstOrDefault<AlertBase>(x => x.Name == "[TOW] Breaking-Even") is TableAlert tableAlert && tableAlert.actions.Count > 0 ? tableAlert.actions[0] as FillRowCustomAction : (FillRowCustomAction)null) is FillRowCustomAction rowCustomAction5)
                    rowCustomAction5.ForeColor = Color.FromArgb(130, TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.PrimaryTextColor);
                // Runs once, after all five alert colours have been set.
                this.table.ApplyAlertTrigger(true);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failure here cannot break a state or
                // theme change.
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
            }
        }
        
        protected override void OnPluginStateChanged()
        {
            base.OnPluginStateChanged();
            // Colours are applied only when the new state is Loaded; every other state change
            // returns here.
            if (this.PluginState != PluginState.Loaded)
                return;
            this.ApplyColors();
        }
        
        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            // Called after the base handler so the colours come from the newly selected theme.
            this.ApplyColors();
        }
        
        /// <summary>
        /// Row factory used by both Populate and the add handler; a subclass can override it to
        /// supply a derived row type.
        /// </summary>
        protected virtual PositionTableItem CreateTableItem(TradingPlatform.BusinessLayer.Position position) => new PositionTableItem(position);
    }
}
