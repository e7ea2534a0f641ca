/*
 * Provides shared behaviour for the panel's table plugins: a top toolbar that holds hot buttons, a
 * double-click setting and a setting for showing quantities in lots. Initialize builds the toolbar
 * renderer first and then the HotButtonsManager that draws into it, so Settings, Populate,
 * Localize and Dispose all depend on Initialize having run. The Settings getter adds this class's
 * items to the inherited list, and the setter reads them back and passes the double-click flag to
 * the context menu manager. PopulateTable refills the table with drawing suspended, running a fill
 * step supplied by the derived panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace OrdersPanel.Common
{
    public abstract class BaseClass : TablePlugin
    {
        private const string AllowDoubleClickActionSettingName = "AllowDoubleClickAction";
        private const string HotButtonsSettingName = "HotButtons";
        private const string DoubleClickActionText = "Allow double click action";
        private const string LocalizationContext = "BaseClass";
        private const string ToolBarControlName = "ToolBar";
        private const string DisplayQuantityInLotsSettingName = "DisplayQuantityInLots";

        /// <summary>
        /// Created in Initialize and null before that, which is why OnAsyncTimer checks it with a
        /// null-conditional call.
        /// </summary>
        protected HotButtonsManager hotButtons;
        private readonly HotButtonsDescription hotButtonsDescription;

        protected IContextMenuManager contextMenuManager;

        /// <summary>
        /// Derived panels override this to supply their own buttons; Initialize reads it once when
        /// it builds the manager.
        /// </summary>
        protected virtual HotButtonsDescription HotButtonsDescription => hotButtonsDescription;

        protected ToolBarRenderer toolBarRenderer;
        /// <summary>
        /// Gives the base plugin the renderer created in Initialize; it is null until then.
        /// </summary>
        protected override ToolBarRenderer TopToolBar => toolBarRenderer;


        private bool isAllowDoubleClickAction;

        /// <summary>
        /// A cached flag only; the Settings setter passes it on to the context menu manager.
        /// </summary>
        protected bool IsAllowDoubleClickAction
        {
            get => isAllowDoubleClickAction;
            set => isAllowDoubleClickAction = value;
        }

        protected virtual string DoubleClickActionSettingItemText => DoubleClickActionText;
        /// <summary>
        /// Three unit widths wide and one unit high.
        /// </summary>
        public override Size DefaultSize => new(UnitSize.Width * 3, UnitSize.Height);

        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;

                // Appended to the list that base.Settings returns; SortIndex places it among the
                // inherited items.
                settings.Add(new SettingItemBoolean(AllowDoubleClickActionSettingName, IsAllowDoubleClickAction)
                {
                    Text = loc._(DoubleClickActionSettingItemText, null, LocalizationContext),
                    SortIndex = 55,
                });


                // Nests the manager's own items as one group that is shown only when expanded;
                // this line throws if hotButtons has not been created yet.
                settings.Add(new SettingItemGroup(HotButtonsSettingName, hotButtons.Settings) {VisibilityMode = VisibilityMode.OnlyExpand});

                return settings;
            }
            set
            {
                // The base setter runs first, so inherited settings apply before the items this
                // class adds.
                base.Settings = value;

                var items = new SettingsHolder(value);
                // If a key is missing from the incoming list, the current hot buttons and flag
                // stay as they are.
                if (items.ContainsKey(HotButtonsSettingName))
                    hotButtons.Settings = (List<SettingItem>)items[HotButtonsSettingName].Value;

                if (items.TryGetValue(AllowDoubleClickActionSettingName, out var isAllowItem))
                {
                    // The cast throws if the stored value is not a bool.
                    IsAllowDoubleClickAction = (bool)isAllowItem.Value;
                    try
                    {
                        // The stored flag keeps its new value even when this assignment throws,
                        // because the exception is swallowed.
                        contextMenuManager.IsAllowDoubleClickAction = IsAllowDoubleClickAction;
                    }
                    catch (Exception e)
                    {
                    }
                }

                // Runs whether or not either key was present.
                table.ColorColumns();
            }
        }

        public override Symbol CurrentSymbol
        {
            // With a selection, the first selected row's symbol is used; with no selection, or
            // before the table exists, the base value is used.
            get => table?.SelectedItems.FirstOrDefault()?.CurrentSymbol ?? base.CurrentSymbol;
            set => base.CurrentSymbol = value;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Must come before the HotButtonsManager, which renders into this toolbar.
            toolBarRenderer = new ToolBarRenderer(Window.CreateRenderingControl(ToolBarControlName));
            toolBarRenderer.Initialize();
            toolBarRenderer.Padding = new(3, 5, 0, 5);
            toolBarRenderer.ContextMenuReady += ShowHeaderContextMenu;
            toolBarRenderer.AllowScrolling = true;


            AlertsAllowed = true;

            // Reads the virtual HotButtonsDescription, so any derived override already takes
            // effect here.
            hotButtons = new HotButtonsManager(toolBarRenderer, table, HotButtonsDescription);
            hotButtons.Initialize(PluginInfo.Name);


            CustomPluginTitle = new TablePluginTitle(table);

            AllowDataExport = true;

            // Runs last, once the toolbar and hotButtons exist.
            ApplyFactorySettings();
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            hotButtons.Populate();
        }

        public override void Dispose()
        {
            // Throws if Initialize never ran, because hotButtons is then null.
            hotButtons.Dispose();
            base.Dispose();
        }

        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            // Recomputes which buttons are enabled on every timer tick; it is skipped while
            // hotButtons is null.
            hotButtons?.UpdateHotButtonsEnability();
        }


        public override void UpdateSettings()
        {
            base.UpdateSettings();

            // Read from the application-wide settings; the cast throws if the stored value is not
            // a bool.
            var isDisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue(DisplayQuantityInLotsSettingName);
            // These flags are set on the item types rather than on rows, so every table showing
            // these kinds of row uses the same value.
            Positions.PositionTableItem.DisplayQuantityInLots = isDisplayQuantityInLots;
            Orders.OrderTableItem.DisplayQuantityInLots = isDisplayQuantityInLots;
            SpecialOrders.SpecialPositionTableItem.DisplayQuantityInLots = isDisplayQuantityInLots;

            // Redraws the existing rows so quantities switch format without repopulating the
            // table.
            table?.UpdateAllItems();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            if (table != null)
                table.Layout.Margin = NonClientMargin.AddTop(ShowToolBar ? 30 : 0);

            if (toolBarRenderer != null)
            {
                // Anchored to the top inside the same non-client margin, which leaves room for the
                // table underneath.
                toolBarRenderer.Layout.Margin = NonClientMargin;
                toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                toolBarRenderer.Layout.Height = 30;
            }
        }

        public override void Localize()
        {
            table.Localize(PluginInfo.FolderName);
            hotButtons.Localize();
            UpdateTitle();
        }

        protected void Table_OnDoDragDrop(object[] obj)
        {
            DoDragDrop(obj);
        }

        protected void PopulateTable(Action action)
        {
            try
            {
                // Saved before ClearAll so the group state survives the refill.
                table.SaveGroupsState();
                table.SuspendDrawing = true;
                table.ClearAll();


                // If action throws, Regroup and Resort are skipped and the table stays cleared or
                // partly filled.
                action();

                table.Regroup();
                // Drawing is resumed here on success; if action throws, the exception is swallowed
                // and drawing is resumed in the catch block.
                table.SuspendDrawing = false;
                // Runs after drawing has resumed.
                table.Resort();
            }
            catch (Exception e)
            {
                table.SuspendDrawing = false;
            }
        }

        public override ConnectionDependency GetConnectionStateDependency() => ConnectionDependency.TotalDependency;
    }
}
