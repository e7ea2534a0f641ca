/*
 * Embeds a time-and-sales panel without its toolbar and adds one extra context-menu entry. GetInfo
 * describes the panel to the platform. Initialize hides the toolbar, removes фильтровать from the
 * table menu and builds the entry. ShowContextMenu inserts that entry each time a menu opens, so
 * Initialize must run first. Populate can take a formatted-value provider from the plugin
 * parameters.
 */
#region Usings
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
#endregion

namespace TimeAndSalesPanel
{
    public class ScalperTimeSalesEmbedded : TimeAndSales
    {
        private NativeMenuItem переключитьВПростойРежимToolStripMenuItem;

        protected override TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer TopToolBar
        {
            get { return null; }
        }

        public static PluginInfo GetInfo() => new PluginInfo
        {
            Name = nameof (ScalperTimeSalesEmbedded),
            Title = Strings.PanelTitle(),
            WindowParameters = NativeWindowParameters.Panel with
            {
                BrowserUsageType = BrowserUsageType.UpdateWhenSelected
            },
            AllowSettings = true,
            SupportedEvents = new[] { nameof(Symbol) }
        };

        public override void Initialize()
        {
            base.Initialize();
            
            ShowToolBar = false;
            toolBarRenderer.Visible = false;
            
            table.ContextMenuItems.Remove(фильтровать);
            переключитьВПростойРежимToolStripMenuItem = new NativeMenuItem
            {
                Text = TradingPlatform.BusinessLayer.loc._("Switch to text view", null, Strings.LocalizationGroup()),
                Action = переключитьВПростойРежим
            };
            
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // The type pattern skips null args, a missing parameter or a value of another type,
            // and any of these leaves FormattedValueProvider unchanged.
            if (args?.GetParam("FormattedValueProvider") is IFormattedValueProvider param)
                FormattedValueProvider = param;
        }

        /// <summary>
        /// Left empty so that dragging rows out of the table does nothing in this panel.
        /// </summary>
        protected override void Table_OnDoDragDrop(object[] obj)
        {
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // All three inserts use the same index, so they end up in reverse order: separator,
            // entry, separator, placed just before the last existing item. For example, with 4
            // items the index is 3; the new items take positions 3 to 5 and the old last item
            // moves to position 6.
            int index = contextMenu.Items.Count - 1;
            contextMenu.Items.Insert(index, new NativeMenuSeparator());
            contextMenu.Items.Insert(index, переключитьВПростойРежимToolStripMenuItem);
            contextMenu.Items.Insert(index, new NativeMenuSeparator());
            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// The menu entry's action opens the alert settings named by Strings.AlertSettingsName().
        /// </summary>
        private void переключитьВПростойРежим(NativeMenuItem obj) => ShowAlertSettings(Strings.AlertSettingsName());
    }
}
