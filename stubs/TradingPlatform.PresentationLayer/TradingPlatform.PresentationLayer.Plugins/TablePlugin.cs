// Stand-in for the trading platform's API: the base of the panels whose main view is a table. It makes the table (its
// columns from the panel's item type) under the panel's toolbar (Plugin.ToolBar.cs), keeps the table's column settings with the panel's,
// puts the table's items in its context menu (shown on a right click on its rows), shows its header's menu and names the row count in the title.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TablePlugin : Plugin, ITablePlugin
    {
        private const string TableSettingsName = "TableSettings";

        protected Table table;

        public Table Table => this.table;

        protected abstract TableItem AssociatedTableItem { get; }

        public bool AlertsAllowed { get; set; }

        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                if (this.table != null)
                    settings.Add(new SettingItemGroup(TableSettingsName, this.table.Settings) { VisibilityMode = VisibilityMode.Hidden });
                return settings;
            }
            set
            {
                base.Settings = value;
                if (this.table != null && value.GetItemByName(TableSettingsName) is SettingItemGroup group)
                    this.table.Settings = group.Items;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            this.table = new Table(this.Window.CreateRenderingControl("table"), this.Window.ClipboardManager);
            this.table.SetColumns(this.AssociatedTableItem);
            this.table.HeaderContextMenuReady += this.ShowHeaderContextMenu;
            // A right click on the table's rows shows the panel's context menu, made with the table's own items.
            this.table.MainContextMenu = new NativeContextMenu();
            this.table.ContextMenuReady += _ => this.ShowContextMenu(new NativeContextMenu(this.table.ContextMenuItems.ToArray()));
        }

        /// <summary>The platform's factory settings are the panel's own defaults (no defaults folder here): applies them.</summary>
        protected void ApplyFactorySettings() => this.Settings = this.Settings;

        /// <summary>The table's own items come first in the panel's context menu (where the menu doesn't hold them yet).</summary>
        protected internal override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            if (this.table != null)
                contextMenu.Items.AddRange(this.table.ContextMenuItems.Where(item => !contextMenu.Items.Contains(item)).ToList());
            base.ShowContextMenu(contextMenu);
        }

        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            this.UpdateTitle();
        }

        public override void Dispose()
        {
            this.table?.Dispose();
            base.Dispose();
        }
    }
}
