using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Internal;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A button of the selected drawing's floating toolbar over one of its settings (written from its subclasses, the
    /// _/*ToolButton classes): the setting it shows (settingItem), refreshed from the drawing's settings (Update), a new value
    /// written to the drawing under the setting's name (SetSettingValue); a click on a list button (IListToolButton) shows its items below it, or
    /// the menu that it builds itself (IContextMenuOwner: the template button).
    /// </summary>
    internal abstract class SettingToolButton : ToolButton
    {
        protected SettingItem settingItem;

        public SettingItem SettingItem
        {
            get => this.settingItem;
            set => this.settingItem = value;
        }

        public override int SortIndex => this.settingItem.SortIndex;

        public virtual void Update(IList<SettingItem> settings)
        {
            if (settings.GetItemByName(this.SettingItem.Name) is { } item)
                this.SettingItem = item;
        }

        protected void SetSettingValue(string name, object value)
        {
            var settings = this.ToolView.dataCacheTool.Settings;
            if (settings.GetItemByName(name) is not { } item)
                return;
            item.Value = value;
            this.ToolView.dataCacheTool.Settings = settings;
            this.Update(this.ToolView.dataCacheTool.Settings);
        }

        public override void ProcessAction()
        {
            if (this is not IListToolButton list || this.Renderer?.Chart?.Owner == null)
                return;
            if (this is IContextMenuOwner owner)
            {
                // A button that owns its menu builds it (its items, their actions, its closing); it shows below it.
                var menu = owner.CreateContextMenu();
                menu.Position = new System.Drawing.Point(this.Bounds.X, this.Bounds.Bottom);
                this.Renderer.Chart.Owner.ShowContextMenu(menu);
                return;
            }
            var items = list.GetItems().Select(i => new NativeMenuItem { Text = i.Text, Tag = i.Value, IsCheckable = true, Checked = list.Contains(i), Action = m => list.Select(m.Tag) });
            list.IsContextMenuExpanded = true;
            this.Renderer.Chart.Owner.ShowContextMenu(new NativeContextMenu(items.ToArray())
            {
                Position = new System.Drawing.Point(this.Bounds.X, this.Bounds.Bottom),
                OnClosedCallback = () => list.IsContextMenuExpanded = false,
            });
        }
    }
}
