// Stand-in for the trading platform's API: a table as a panel sets it up: its columns from an item, its menus handed to
// the panel, its font, and its timer tick (rows whose data changed are redrawn, their group rows and filter
// brought up to date).
using System;
using System.Drawing;
using System.Threading.Tasks;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        /// <summary>The table's context menu, when the user asks for it.</summary>
        public event Action<NativeContextMenu> ContextMenuReady
        {
            add => this.MainContextMenuShown += value;
            remove => this.MainContextMenuShown -= value;
        }

        /// <summary>A column's filter menu to show (the stand-in's columns make none).</summary>
        public event Action<TableFilterMenu> TableFilterMenuReady;

        public Font Font => Resources.Fonts.TableDefault;

        /// <summary>Makes the columns from the item's definitions and applies the saved column settings, if any.</summary>
        public void Initialize(TableItem item, System.Collections.Generic.IList<TradingPlatform.BusinessLayer.SettingItem> settings)
        {
            this.SetColumns(item);
            this.MainContextMenu ??= new NativeContextMenu();
            if (settings != null)
                this.Settings = settings;
        }

        public void Localize() => this.Localize(null);

        public virtual Task OnTickAsync()
        {
            if (this.groupIndex >= 0 || this.filters.Count > 0 || this.needResort)
                this.UpdateGroupRows();
            this.Redraw();
            return Task.CompletedTask;
        }
    }
}
