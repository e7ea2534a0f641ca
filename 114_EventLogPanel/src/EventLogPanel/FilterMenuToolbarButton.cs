/*
 * Toolbar button that shows how many filter items are checked and opens a filter menu plugin just
 * below itself. A click sends an open-plugin command carrying the menu, its screen position and
 * the owner plugin. When the plugin has opened, the callback subscribes to its event, and that
 * event unchecks the button and unsubscribes again. Item check changes and clear requests from the
 * menu both go through OnFilterChanged, which refreshes the caption and then raises FilterChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using EncodedStrings;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace EventLogPanel
{
    internal class FilterMenuToolbarButton : ToolBarRendererButtonItem
    {
        /// <summary>
        /// The menu starts with an empty item list; items are added through this field. The same
        /// object is handed to the menu plugin, so check changes made there are seen here.
        /// </summary>
        public TableStringFilterMenu FilterMenu;
        private IPlugin ownerPlugin;

        public event Action FilterChanged;

        public IPlugin OwnerPlugin
        {
            get => this.ownerPlugin;
            set => this.ownerPlugin = value;
        }

        public FilterMenuToolbarButton(IPlugin OwnerPlugin)
        {
            this.OwnerPlugin = OwnerPlugin;
            this.OnMouseClick += this.OnButtonClick;
            this.ContentType = ToolBarRendererButtonItemContentType.Text;
            List<TableStringFilterMenuItem> list = new List<TableStringFilterMenuItem>();
            // The menu's callbacks lead back into this button, so any change made in the plugin
            // updates the caption and notifies FilterChanged listeners.
            TableStringFilterMenu ret = new TableStringFilterMenu {
                Items = list,
                ItemCheckedChanged = this.OnItemCheckedChanged,
                ClearRequested = this.OnClearRequested,
                AllowFiltrerManager = false
            };
            this.FilterMenu = ret;
            this.TextCorrectionY = -2;
        }

        public void UpdateFilterStatus()
        {
            int itemsCount = this.FilterMenu.Items.Count;
            // The caption reads "all" when no items or every item is checked, and otherwise shows
            // checked/total. For example, 1 of 3 checked formats "1" and "3", while 0 of 0 counts
            // as all.
            int checkedCount = this.FilterMenu.Items.Where(item => item.IsChecked).Count();
            string text = checkedCount != itemsCount && checkedCount != 0 ? string.Format(loc._(StringResources.CheckedCountFormatKey(), null, StringResources.ToolbarButtonLocalizationContext()), checkedCount.ToString(), itemsCount.ToString()) : loc._(StringResources.AllItemsKey(), null, StringResources.ToolbarButtonLocalizationContext());
            this.Text = text;
            // Requires the button to be on a toolbar already, because parentToolbar is used
            // without a null check. This marks the toolbar background for redrawing with the new
            // text.
            this.parentToolbar.BGisDirty();
        }

        private void OnButtonClick(ToolBarRendererBaseItem toolBarRendererBaseItem)
        {
            if (this.FilterMenu == null)
                return;
            // Converts the button's top-left corner from toolbar coordinates to screen
            // coordinates. The menu is then placed directly below it, offset by the 20-pixel
            // height set in CalcClientRectangle.
            Point screen = this.parentToolbar.PointToScreen(this.ClientRectangle.Location.X, this.ClientRectangle.Location.Y);
            this.FilterMenu.Position = new Point(screen.X, screen.Y + this.ClientRectangle.Height);
            ApplicationCommandOpenPlugin command = new ApplicationCommandOpenPlugin();
            command.Name = StringResources.FilterMenuPluginName();
            command.Parameters = new PluginParameters(StringResources.FilterMenuParameterKey(), this.FilterMenu)
                .Add(StringResources.PositionParameterKey(), this.FilterMenu.Position)
                .Add(StringResources.OwnerPluginParameterKey(), this.OwnerPlugin);
            command.CommandCallback = this.OnFilterMenuOpened;
            TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(command);
            // The button stays pressed until the menu plugin raises its event.
            this.Checked = true;
        }

        private void OnFilterMenuEvent(IPlugin obj, object[] pars)
        {
            // Unchecks the button first, even when no plugin is given. Removing the handler works
            // because a new delegate for the same method and target compares equal to the one
            // subscribed.
            this.Checked = false;
            if (obj == null)
                return;
            obj.UnSubscribeEvent(StringResources.FilterMenuEventName(), new PluginEventHandler(this.OnFilterMenuEvent));
        }

        private void OnFilterMenuOpened(IPlugin callback)
        {
            // If the open command gives no plugin back, nothing subscribes and the button stays
            // checked.
            if (callback == null)
                return;
            callback.SubscribeEvent(StringResources.FilterMenuEventName(), new PluginEventHandler(this.OnFilterMenuEvent));
        }

        protected void OnFilterChanged()
        {
            this.UpdateFilterStatus();
            Action action = this.FilterChanged;
            if (action == null)
                return;
            action();
        }

        protected virtual void OnItemCheckedChanged(TableStringFilterMenuItem item) => this.OnFilterChanged();

        public override void CalcClientRectangle(int x, int y, Graphics gr)
        {
            base.CalcClientRectangle(x, y, gr);
            // Overrides whatever size the base measured with a fixed 140 x 20.
            this.ClientRectangle.Width = 140;
            this.ClientRectangle.Height = 20;
        }

        protected virtual void OnClearRequested()
        {
            // Unchecks every item first and only then raises a single change notification, so
            // listeners see the final state once.
            this.FilterMenu.Items.ForEach(item => item.IsChecked = false);
            this.OnFilterChanged();
        }
    }
}
