/*
 * A panel that lists the platform's symbol maps in a table and keeps it in step with
 * Core.Instance.SymbolsMapping. Rows are added in Populate from AllMaps and later only through the
 * MapAdded and MapDeleted events. Delete actions never touch the table themselves: they ask for
 * confirmation and then call the mapping service on a background task. Adding a map goes through a
 * symbol lookup window whose selection callback opens another plugin. Initialize must run before
 * Localize, Populate or layout, because it creates the buttons and toolbar those methods use.
 */
namespace SymbolsMappingPanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Resources;
    using TradingPlatform.PresentationLayer.Plugins.Services;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using Localization;
    using Action = System.Action;

    /// <summary>
    /// A table plugin with a top toolbar, a context menu and three button or editor columns per
    /// row. Through the linking service it also acts as a link source.
    /// </summary>
    public sealed class SymbolsMappingPanel : TablePlugin, ILinkable
    {
        internal const string SettingsScreenName = "SymbolMappingSettingsScreen";
        internal const string AutoScreenName = "SymbolMappingAutoScreen";

        private ToolBarRenderer topToolBar;
        private ToolBarRendererButtonItem addButton;
        private ToolBarRendererButtonItem deleteAllButton;
        /// <summary>
        /// Built once in Initialize and passed to every symbol lookup that is opened. It limits the
        /// lookup to a single symbol type list.
        /// </summary>
        private SymbolLookupViewControllerFiltration symbolLookupFiltration;

        /// <summary>
        /// Static metadata the platform reads to register and open the panel. It opens as a panel
        /// window, and its one custom property is set to true.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.쒑(),
                Title = loc.key(StringTable.쓌()),
                Group = (PluginGroup)5,
                ShortName = StringTable.쓑(),
                SortIndex = 20,
                HelpURL = StringTable.쒐(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    BrowserUsageType = (BrowserUsageType)2
                },
                CustomProperties = new Dictionary<string, object>
                {
                    { StringTable.쓷(), true }
                }
            };
        }

        /// <summary>
        /// Returns null until Initialize has built the toolbar, and again after Dispose.
        /// </summary>
        protected override ToolBarRenderer TopToolBar => this.topToolBar;

        protected override TableItem AssociatedTableItem => new SymbolMapTableItem(null);

        /// <summary>
        /// Button texts are left empty here and filled in by Localize. Click handlers, core events,
        /// table events and context menu entries are all wired in this one method.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.addButton = new ToolBarRendererButtonItem
            {
                ContentType = (ToolBarRendererButtonItemContentType)1,
                Font = Fonts.UbuntuBold10,
                Padding = 5,
                Height = 20,
                TextCorrectionY = -2
            };
            this.addButton.OnMouseClick += this.OnAddButtonClick;

            this.deleteAllButton = new ToolBarRendererButtonItem
            {
                ContentType = (ToolBarRendererButtonItemContentType)1,
                Font = Fonts.UbuntuBold10,
                Padding = 5,
                Height = 20,
                TextCorrectionY = -2
            };
            this.deleteAllButton.OnMouseClick += this.OnDeleteAllButtonClick;

            // The toolbar draws into its own rendering control, created from the window. Its
            // layout is then set in OnLayoutUpdated.
            this.topToolBar = new ToolBarRenderer(this.Window.CreateRenderingControl(StringTable.쓵()));
            this.topToolBar.Initialize();
            this.topToolBar.Padding = new NativeThickness(3, 5, 0, 0);
            this.topToolBar.AddItem(this.addButton);
            this.topToolBar.AddItem(this.deleteAllButton);

            // These two handlers are the only code that adds or removes rows after Populate.
            // Deleting from this panel shows up in the table only when the service raises
            // MapDeleted.
            Core.Instance.SymbolsMapping.MapAdded += this.OnMapAdded;
            Core.Instance.SymbolsMapping.MapDeleted += this.OnMapDeleted;

            this.table.AfterButtonItem += this.OnTableButtonClicked;
            this.table.AfterEditItem += this.OnTableItemEdited;
            this.table.DeletePressed += this.OnDeletePressed;
            // New rows from OnMapAdded are appended after the existing ones.
            this.table.AddToEnd = true;

            this.symbolLookupFiltration = new SymbolLookupViewControllerFiltration
            {
                FiltrationType = (SymbolLookupViewControllerFiltrationType)0,
                SymbolTypelist = new List<SymbolType> { (SymbolType)9 }
            };

            this.table.ContextMenuItems.Add(new NativeMenuItem
            {
                Text = loc._(StringTable.쒢(), null, StringTable.쓡()),
                Action = this.OnAddMenuClick,
                ClickType = (NativeMenuClickType)0
            });
            this.table.ContextMenuItems.Add(new NativeMenuItem
            {
                Text = loc._(StringTable.쓒(), null, StringTable.쓡()),
                Action = this.OnDeleteSelectedMenuClick,
                ClickType = (NativeMenuClickType)0
            });
            this.table.ContextMenuItems.Add(new NativeMenuItem
            {
                Text = loc._(StringTable.쓹(), null, StringTable.쓡()),
                Action = this.OnDeleteAllMenuClick,
                ClickType = (NativeMenuClickType)0
            });

            // LinkingState and LinkingStateChanged below read this service through GetService.
            // They depend on this registration having happened.
            this.RegisterService<LinkingPluginService>(null).UseTableAsSource();
            // The configurator is cached in a static field, so every panel passes the same
            // delegate instance. It installs a name provider that returns one fixed plugin name
            // whatever object it is given.
            this.RegisterService<OpenPluginService>(SharedCallbacks.cache ?? (SharedCallbacks.cache = SharedCallbacks.Instance.ConfigureOpenPluginService));
        }

        /// <summary>
        /// Adds one row per existing map, then sets the delete-all button. With no maps,
        /// RealRowsCount stays 0 and the button is disabled.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            foreach (SymbolMap map in Core.Instance.SymbolsMapping.AllMaps)
                this.AddMapRow(map);

            this.UpdateDeleteAllButtonState();
        }

        /// <summary>
        /// Button captions are upper-cased, but tooltips keep the localized casing. The delete-all
        /// tooltip uses a different string key from its caption. The base class is localized after
        /// the buttons.
        /// </summary>
        public override void Localize()
        {
            this.addButton.Text = loc._(StringTable.쓪(), null, StringTable.쓡()).ToUpper();
            this.addButton.Tooltip = loc._(StringTable.쓪(), null, StringTable.쓡());
            this.deleteAllButton.Text = loc._(StringTable.쓹(), null, StringTable.쓡()).ToUpper();
            this.deleteAllButton.Tooltip = loc._(StringTable.쓘(), null, StringTable.쓡());

            base.Localize();
        }

        /// <summary>
        /// Unsubscribing stops the Core singleton from calling AddMapRow or RemoveItem on a
        /// disposed panel. The toolbar is nulled so OnLayoutUpdated's null check skips it.
        /// </summary>
        public override void Dispose()
        {
            Core.Instance.SymbolsMapping.MapAdded -= this.OnMapAdded;
            Core.Instance.SymbolsMapping.MapDeleted -= this.OnMapDeleted;

            if (this.topToolBar != null)
            {
                this.topToolBar.Dispose();
                this.topToolBar = null;
            }

            base.Dispose();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            // The 30-pixel top offset matches the toolbar height set below. If one changes, the
            // other must change too, or the table will overlap the toolbar or leave a gap.
            if (this.table != null)
                this.table.Layout.Margin = this.NonClientMargin.AddTop(this.ShowToolBar ? 30 : 0);

            if (this.topToolBar != null)
            {
                this.topToolBar.Layout.Margin = this.NonClientMargin;
                this.topToolBar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                this.topToolBar.Layout.Height = 30;
            }
        }

        private void OnAddButtonClick(ToolBarRendererBaseItem item)
        {
            this.ShowSymbolLookup();
        }

        private void OnAddMenuClick(NativeMenuItem item)
        {
            this.ShowSymbolLookup();
        }

        private void OnDeleteSelectedMenuClick(NativeMenuItem item)
        {
            this.DeleteSelectedMaps();
        }

        /// <summary>
        /// DeleteAllMaps is static: it needs no panel state because it deletes every map in the
        /// service.
        /// </summary>
        private void OnDeleteAllButtonClick(ToolBarRendererBaseItem item)
        {
            DeleteAllMaps();
        }

        private void OnDeleteAllMenuClick(NativeMenuItem item)
        {
            DeleteAllMaps();
        }

        private void OnMapAdded(object sender, SymbolsMappingEventArgs e)
        {
            // Also called for maps added from elsewhere. The delete-all button is re-evaluated
            // after each added row.
            this.AddMapRow(e.SymbolMap);
            this.UpdateDeleteAllButtonState();
        }

        private void OnMapDeleted(object sender, SymbolsMappingEventArgs e)
        {
            // Removes the row by the map's UniqueId, then disables delete-all if that was the last
            // row.
            this.table.RemoveItem(e.SymbolMap.UniqueId);
            this.UpdateDeleteAllButtonState();
        }

        /// <summary>
        /// Handles the button cells that AddMapRow sets up. Column 5 opens a plugin with the row's
        /// map, column 6 asks to delete that map, and any other column is ignored. Items that are
        /// not SymbolMapTableItem are skipped before the switch.
        /// </summary>
        private void OnTableButtonClicked(TableItem item, int columnIndex)
        {
            var deleter = new SingleMapDeleter();
            deleter.Item = item as SymbolMapTableItem;
            if (deleter.Item == null)
                return;

            switch (columnIndex)
            {
                case 5:
                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                    {
                        Name = StringTable.쓮(),
                        Parameters = new PluginParameters(StringTable.쒓(), deleter.Item.Map)
                    });
                    return;
                case 6:
                    // The callback is bound to this deleter instance, so a Yes deletes the row
                    // captured at click time. This holds even if the selection changes while the
                    // box is open.
                    var parameters = new MessageBoxParameters
                    {
                        Message = loc._(StringTable.쓜(), null, StringTable.쓡()),
                        Buttons = MessageBoxButton.YesNo,
                        Callback = deleter.OnConfirm
                    };
                    Application.Instance.Notifications.ShowMessageBox(parameters, null);
                    return;
            }
        }

        /// <summary>
        /// Only column 4, the toggle cell, has an effect. The edited value is ignored and the
        /// stored flag is inverted instead: a map with IsActive true is sent to UpdateSymbolMap
        /// with IsActive false.
        /// </summary>
        private void OnTableItemEdited(object sender, TableItem item, int columnIndex, object value, int rowIndex)
        {
            var mapItem = item as SymbolMapTableItem;
            if (mapItem == null || mapItem.Map == null)
                return;

            SymbolMap map = mapItem.Map;
            if (columnIndex == 4)
                Core.Instance.SymbolsMapping.UpdateSymbolMap(map.Id, new SymbolMappingParameters(map) { IsActive = !map.IsActive });
        }

        private void OnDeletePressed()
        {
            this.DeleteSelectedMaps();
        }

        private void ShowSymbolLookup()
        {
            // OpenSymbolLookup runs on the window through InvokeAsync. Its bool result is always
            // true.
            this.Window.InvokeAsync<bool>(this.OpenSymbolLookup);
        }

        /// <summary>
        /// Captures the current selection in the deleter before the dialog opens. An empty or null
        /// selection shows no dialog. With three rows selected, the message places 3 between its
        /// two localized parts.
        /// </summary>
        private void DeleteSelectedMaps()
        {
            var deleter = new SelectedMapsDeleter();
            deleter.Items = this.table.SelectedItems;
            if (deleter.Items == null || deleter.Items.Count == 0)
                return;

            var parameters = new MessageBoxParameters
            {
                Message = loc._($"{StringTable.쒻()}{deleter.Items.Count}{StringTable.쒗()}", null, StringTable.쓡()),
                Buttons = MessageBoxButton.YesNo,
                Callback = deleter.OnConfirm
            };
            Application.Instance.Notifications.ShowMessageBox(parameters, null);
        }

        private static void DeleteAllMaps()
        {
            // The callback is cached in a static field, so every call passes the same delegate.
            Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
            {
                Message = loc._(StringTable.쒳(), null, StringTable.쓡()),
                Buttons = MessageBoxButton.YesNo,
                Callback = SharedCallbacks.cachedCallback ?? (SharedCallbacks.cachedCallback = SharedCallbacks.Instance.OnDeleteAllConfirmed)
            }, null);
        }

        /// <summary>
        /// Called by the symbol lookup window. An empty or null list does nothing. A single symbol
        /// opens the same plugin as the column 5 button, passing that one symbol. Two or more
        /// symbols open a different plugin with the whole list.
        /// </summary>
        private void OnSymbolsSelected(IList<Symbol> symbols)
        {
            if (symbols == null || symbols.Count == 0)
                return;

            if (symbols.Count == 1)
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = StringTable.쓮(),
                    Parameters = new PluginParameters(StringTable.쓠(), symbols.First())
                });
                return;
            }

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = StringTable.쒵(),
                Parameters = new PluginParameters(StringTable.쓠(), symbols)
            });
        }

        /// <summary>
        /// Cells 4, 5 and 6 are made editable so they take input. Cell 4 gets an editor whose edits
        /// are handled in OnTableItemEdited. Cells 5 and 6 become image-only buttons handled in
        /// OnTableButtonClicked. These indices must stay in step with those two handlers.
        /// </summary>
        private void AddMapRow(SymbolMap map)
        {
            TableRow row = this.table.AddItem(new SymbolMapTableItem(map));

            row.cells[4].ReadOnly = false;
            row.cells[4].QuickTableEditingInfo = new TableEditingInfo
            {
                ControlType = (ControlType)2
            };

            row.cells[5].ReadOnly = false;
            row.cells[5].QuickTableEditingInfo = new TableEditingInfo
            {
                OnlyImageForButton = true,
                ButtonGlyph = StringTable.쒴(),
                ControlType = (ControlType)3
            };

            row.cells[6].ReadOnly = false;
            row.cells[6].QuickTableEditingInfo = new TableEditingInfo
            {
                OnlyImageForButton = true,
                ButtonGlyph = StringTable.쒸(),
                ControlType = (ControlType)3
            };
        }

        private void UpdateDeleteAllButtonState()
        {
            // With no table, the null-conditional gives null, and null > 0 is false, so the button
            // is disabled.
            this.deleteAllButton.Enabled = this.table?.RealRowsCount > 0;
        }

        /// <summary>
        /// The panel works on local mapping data, so it does not follow connection state.
        /// </summary>
        public override ConnectionDependency GetConnectionStateDependency() => ConnectionDependency.NoDependency;

        public LinkingState LinkingState => this.GetService<LinkingPluginService>().LinkingState;

        public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
        {
            add => this.GetService<LinkingPluginService>().LinkingStateChanged += value;
            remove => this.GetService<LinkingPluginService>().LinkingStateChanged -= value;
        }

        /// <summary>
        /// Opens the lookup above the middle of this window. With Top 100 and Height 600, the
        /// vertical center is 100 + 300 - 205 = 195. The chosen symbols come back through
        /// OnSymbolsSelected, and the shared filtration limits what can be picked.
        /// </summary>
        private bool OpenSymbolLookup()
        {
            Rectangle bounds = this.Window.Bounds;
            var center = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2 - 205);

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = StringTable.쒋(),
                Parameters = new PluginParameters()
                    .Add(StringTable.쒆(), new Action<IList<Symbol>>(this.OnSymbolsSelected))
                    .Add(StringTable.쒱(), (NativeWindowDefaultPositionType)4)
                    .Add(StringTable.쓩(), center)
                    .Add(StringTable.쒅(), bounds.Y + 55)
                    .Add(StringTable.쓭(), string.Empty)
                    .Add(StringTable.쒖(), (SelectionMode)1)
                    .Add(StringTable.쓶(), this.symbolLookupFiltration)
            });
            return true;
        }

        #region Nested Types (3)

        /// <summary>
        /// Holds one shared instance and lazily cached delegates, so handlers that need no panel
        /// state reuse the same delegate objects across calls and panels.
        /// </summary>
        [Serializable]
        private sealed class SharedCallbacks
        {
            public static readonly SharedCallbacks Instance = new SharedCallbacks();

            /// <summary>
            /// Filled on first use by ConfigureOpenPluginService.
            /// </summary>
            public static Func<object, string> cached;

            /// <summary>
            /// Filled on first use in Initialize.
            /// </summary>
            public static Action<OpenPluginService> cache;

            /// <summary>
            /// Filled on first use by DeleteAllMaps.
            /// </summary>
            public static MessageBoxCallback cachedCallback;

            internal void ConfigureOpenPluginService(OpenPluginService service)
            {
                service.PluginNameProvider = cached ?? (cached = GetPluginName);
            }

            internal string GetPluginName(object o)
            {
                return StringTable.쓮();
            }

            /// <summary>
            /// Any answer other than Yes leaves the maps untouched. On Yes, deletion runs on a pool
            /// task, and the rows go away as MapDeleted fires.
            /// </summary>
            internal void OnDeleteAllConfirmed(MessageBoxResult res)
            {
                if (res != MessageBoxResult.Yes)
                {
                    return;
                }

                Task.Factory.StartNew(Core.Instance.SymbolsMapping.DeleteAllMaps);
            }
        }

        /// <summary>
        /// Keeps one row for the confirmation callback, so Delete knows which map to remove after
        /// the box closes.
        /// </summary>
        private sealed class SingleMapDeleter
        {
            public SymbolMapTableItem Item;

            public Action cachedDelete;

            /// <summary>
            /// The delegate for Delete is created once per deleter and cached. The deletion itself
            /// runs off the caller's thread.
            /// </summary>
            internal void OnConfirm(MessageBoxResult res)
            {
                if (res == MessageBoxResult.Yes)
                    Task.Factory.StartNew(this.cachedDelete ?? (this.cachedDelete = this.Delete));
            }

            internal void Delete()
            {
                Core.Instance.SymbolsMapping.DeleteSymbolMap(this.Item.Map.Id);
            }
        }

        /// <summary>
        /// Keeps the selection snapshot taken in DeleteSelectedMaps, so later selection changes do
        /// not alter what is deleted.
        /// </summary>
        private sealed class SelectedMapsDeleter
        {
            public List<TableItem> Items;

            public Action cachedDelete;

            internal void OnConfirm(MessageBoxResult res)
            {
                if (res == MessageBoxResult.Yes)
                    Task.Factory.StartNew(this.cachedDelete ?? (this.cachedDelete = this.Delete));
            }

            /// <summary>
            /// Each map is deleted by the row's ItemId inside its own try block. A failure is
            /// logged and the loop moves on, so one bad map does not stop the rest from being
            /// deleted.
            /// </summary>
            internal void Delete()
            {
                foreach (TableItem item in this.Items)
                {
                    try
                    {
                        Core.Instance.SymbolsMapping.DeleteSymbolMap(item.ItemId);
                    }
                    catch (Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex, StringTable.쓂(), (LoggingLevel)2, null);
                    }
                }
            }
        }
        #endregion Nested Types
    }
}
