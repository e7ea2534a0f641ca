/*
 * Shows custom-session assignments in a table below a toolbar, and keeps that table in step with a
 * bound assignment collection and with core custom-session events. When a binding sets the
 * Assignments property, the collection change handler moves to the new collection and the table is
 * rebuilt from scratch. Later adds and removals then flow through OnAssignmentsChanged to
 * AddAssignment and DeleteAssignment. Each row's editable cells 0, 6, 7 and 8 are bound to context
 * commands, so UnbindRow must release them whenever rows leave the table. Container menu items are
 * rebuilt and bound each time a menu opens, and unbound again when it closes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using CustomSessionsManagerScreen.Misc;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace CustomSessionsManagerScreen.Screen
{
    /// <summary>
    /// The toolbar and the table's context menu expose the same command paths, so both surfaces act
    /// on one binding context.
    /// </summary>
    class CustomSessionsManagerView : BindableView, ILocalizable
    {
        /// <summary>
        /// Holds the bound collection that currently has OnAssignmentsChanged attached; it stays
        /// null until the binding first sets it.
        /// </summary>
        private ObservableCollection<CustomSessionsAssignment> _assignments;
        /// <summary>
        /// Supplied by the caller; cells and columns 0 to 8 are indexed directly throughout, so the
        /// table must have at least nine columns.
        /// </summary>
        private readonly Table _assignCustomSessionsTable;
        private readonly ToolBarRenderer _toolBarRenderer;
        private readonly ToolBarRendererButtonItem _assignCustomSessionStripButtonItem;
        private readonly ToolBarRendererButtonItem _selectCustomSessionsStripButtonItem;
        /// <summary>
        /// Created at field initialization so it already exists when the constructor places it in
        /// the container submenu. The same instance also heads the toolbar popup menu.
        /// </summary>
        private readonly NativeMenuItem _assignDefaultCustomSessionMenuItem = new NativeMenuItem();
        private readonly NativeMenuItem _assignCustomSessionStripMenuItem;
        private readonly NativeMenuItem _modifyAssignCustomSessionStripMenuItem;
        private readonly NativeMenuItem _deleteAssignCustomSessionStripMenuItem;
        private readonly NativeMenuItem _toggleAssignCustomSessionStripMenuItem;
        /// <summary>
        /// Submenu whose first item is the default-assign entry; the entries after it are replaced
        /// each time the table's context menu opens.
        /// </summary>
        private readonly NativeMenuItem _selectCustomSessionsContainerMenuItem;

        /// <summary>
        /// Marked bindable, so the binding layer reaches this setter when the context's collection
        /// is applied.
        /// </summary>
        [Bindable("items")]
        private ObservableCollection<CustomSessionsAssignment> Assignments
        {
            get => _assignments;
            set
            {
                // The old collection is captured before SetValue overwrites the field; otherwise
                // its handler could not be detached afterwards.
                ObservableCollection<CustomSessionsAssignment> oldItems = _assignments;

                // The incoming collection itself is kept, so later changes to the caller's
                // collection reach the table. It is stored only when AssignmentsComparer reports a
                // difference, and only then do handlers move and the table get rebuilt.
                if (SetValue(ref _assignments,
                        value, CustomSessionsManagerScreen.AssignmentsComparer))
                {
                    // The change handler moves from the old collection to the new one, so edits to a
                    // replaced collection no longer touch the table.
                    if (oldItems is not null)
                    {
                        oldItems.CollectionChanged -= OnAssignmentsChanged;
                    }

                    if (Assignments is not null)
                    {
                        Assignments.CollectionChanged += OnAssignmentsChanged;
                    }

                    // Rebuilds every row from the new collection; individual change events only
                    // cover edits made after this point.
                    FillTable();
                }
            }
        }


        /// <summary>
        /// Configures the table and toolbar and subscribes to core custom-session events. Those
        /// subscriptions are removed only in Dispose, so the view has to be disposed to stop
        /// receiving them.
        /// </summary>
        public CustomSessionsManagerView(INativeWindow native, Table assignCustomSessionsTable)
        {
            _assignCustomSessionsTable = assignCustomSessionsTable;

            // The toolbar takes row 0 of the host layout and the table takes row 1, so the table
            // sits beneath the toolbar.
            _assignCustomSessionsTable.Layout.Row = 1;
            _assignCustomSessionsTable.Layout.Column = 0;

            _assignCustomSessionsTable.AddToEnd = true;
            _assignCustomSessionsTable.UpdateSortedColumns();
            // Columns 6 to 8 hold the per-row edit, delete and toggle buttons created in
            // AddAssignment, so filtering on them is switched off.
            _assignCustomSessionsTable.columns[6].AllowFiltering = false;
            _assignCustomSessionsTable.columns[7].AllowFiltering = false;
            _assignCustomSessionsTable.columns[8].AllowFiltering = false;

            // add context menu items
            _assignCustomSessionsTable.ContextMenuItems.Add(_assignCustomSessionStripMenuItem = new NativeMenuItem());

            _assignCustomSessionsTable.ContextMenuItems.Add(_modifyAssignCustomSessionStripMenuItem = new NativeMenuItem());

            _assignCustomSessionsTable.ContextMenuItems.Add(_deleteAssignCustomSessionStripMenuItem = new NativeMenuItem());

            _assignCustomSessionsTable.ContextMenuItems.Add(_toggleAssignCustomSessionStripMenuItem = new NativeMenuItem());

            _assignCustomSessionsTable.ContextMenuItems.Add(new NativeMenuSeparator());

            // The submenu starts with only the default item; container entries are appended when
            // the menu opens.
            _assignCustomSessionsTable.ContextMenuItems.Add(_selectCustomSessionsContainerMenuItem = new NativeMenuItem
            {
                Items = new List<NativeMenuItem>
                {
                    _assignDefaultCustomSessionMenuItem
                }
            });

            // The rendering control comes from the native window passed in, and Initialize runs
            // before any layout or items are set.
            _toolBarRenderer = new ToolBarRenderer(native.CreateRenderingControl(Strings.ToolBarControlName()));
            _toolBarRenderer.Initialize();
            _toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
            _toolBarRenderer.Layout.Row = 0;
            _toolBarRenderer.Padding = new NativeThickness(5d, 5d, 5d, 5d);

            // Enabled and Command for this button are not set here; BindContext binds them to the
            // context.
            _toolBarRenderer.AddItem(_assignCustomSessionStripButtonItem = new ToolBarRendererButtonItem
            {
                Width = 105,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = ToolBarRendererButtonItemContentType.ImageAndText,
                Visible = true
            });
            // This button has no command binding; its click opens a popup menu through
            // OnSelectCustomSessionsStripButtonItemClick.
            _toolBarRenderer.AddItem(_selectCustomSessionsStripButtonItem = new ToolBarRendererButtonItem
            {
                Width = 120,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = ToolBarRendererButtonItemContentType.ImageAndText,
                Visible = true
            });

            _selectCustomSessionsStripButtonItem.OnMouseClick += OnSelectCustomSessionsStripButtonItemClick;
            Core.Instance.CustomSessions.Updated += OnCustomSessionsUpdated;
            Core.Instance.CustomSessions.Assignments.Updated += OnCustomSessionAssignmentUpdated;
        }


        /// <summary>
        /// The items binding feeds Assignments, which fills the table. The assign button and the
        /// assign menu item share the same enabled and command paths. Modify, delete and toggle get
        /// only command bindings, because their Enabled state is set from the table selection when
        /// the menu opens.
        /// </summary>
        protected override void BindContext()
        {
            base.BindContext();

            Bind(Strings.ItemsBindingPath()).ApplyValue();

            Bind(_assignCustomSessionStripButtonItem, Strings.EnabledProperty(), Strings.CanAssignProperty()).ApplyValue();
            Bind(_assignCustomSessionStripButtonItem, Strings.CommandProperty(), Strings.AssignCommandProperty()).ApplyValue();

            Bind(_assignDefaultCustomSessionMenuItem, Strings.CommandProperty(), Strings.AssignDefaultCommandProperty()).ApplyValue();

            Bind(_assignCustomSessionStripMenuItem, Strings.EnabledProperty(), Strings.CanAssignProperty()).ApplyValue();
            Bind(_assignCustomSessionStripMenuItem, Strings.CommandProperty(), Strings.AssignCommandProperty()).ApplyValue();

            Bind(_modifyAssignCustomSessionStripMenuItem, Strings.CommandProperty(), Strings.ModifyCommandProperty()).ApplyValue();

            Bind(_deleteAssignCustomSessionStripMenuItem, Strings.CommandProperty(), Strings.DeleteCommandProperty()).ApplyValue();

            Bind(_toggleAssignCustomSessionStripMenuItem, Strings.CommandProperty(), Strings.ToggleCommandProperty()).ApplyValue();
        }

        /// <summary>
        /// Every text is looked up in one localization group. The toolbar popup button and the
        /// container submenu share one text key.
        /// </summary>
        public void Localize()
        {
            _assignCustomSessionStripButtonItem.Text = loc._(Strings.AssignText(), null, Strings.LocalizationGroup());
            _selectCustomSessionsStripButtonItem.Text = loc._(Strings.CustomSessionsText(), null, Strings.LocalizationGroup());

            _assignDefaultCustomSessionMenuItem.Text = loc._(Strings.AssignDefaultText(), null, Strings.LocalizationGroup());
            _selectCustomSessionsContainerMenuItem.Text = loc._(Strings.CustomSessionsText(), null, Strings.LocalizationGroup());
            _assignCustomSessionStripMenuItem.Text = loc._(Strings.AssignText(), null, Strings.LocalizationGroup());
            _modifyAssignCustomSessionStripMenuItem.Text = loc._(Strings.ModifyText(), null, Strings.LocalizationGroup());
            _deleteAssignCustomSessionStripMenuItem.Text = loc._(Strings.DeleteText(), null, Strings.LocalizationGroup());
            _toggleAssignCustomSessionStripMenuItem.Text = loc._(Strings.ToggleText(), null, Strings.LocalizationGroup());
        }

        /// <summary>
        /// The toolbar margin takes no bottom edge and the table margin takes no top edge, so the
        /// two stack without a gap. For a border of (4,4,4,4), the toolbar margin is (4,4,4,0) and
        /// the table margin is (4,0,4,4).
        /// </summary>
        public void Border(NativeThickness border)
        {
            _toolBarRenderer.Layout.Margin = new NativeThickness(border.Left, border.Top, border.Right, 0d);
            _toolBarRenderer.Layout.Height = 30;

            if (_assignCustomSessionsTable is not null)
            {
                _assignCustomSessionsTable.Layout.Margin = new NativeThickness(border.Left, 0, border.Right, border.Bottom);
            }
        }

        /// <summary>
        /// Core subscriptions are removed first so core events do not reach a view whose renderer
        /// and buttons are already disposed.
        /// </summary>
        public override void Dispose()
        {
            Core.Instance.CustomSessions.Updated -= OnCustomSessionsUpdated;
            Core.Instance.CustomSessions.Assignments.Updated -= OnCustomSessionAssignmentUpdated;
            _toolBarRenderer.Dispose();
            _assignCustomSessionStripButtonItem.Dispose();
            _selectCustomSessionsStripButtonItem.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Refreshes every row of the table without rebuilding rows or bindings.
        /// </summary>
        public void ReloadItem()
        {
            _assignCustomSessionsTable.UpdateAllItems(true, null);
        }


        /// <summary>
        /// A replace carries both lists, so the old row is deleted before the new one is added. For
        /// example, replacing item A with B removes A's row, then appends a row for B.
        /// </summary>
        private void OnAssignmentsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems is not null)
            {
                foreach (CustomSessionsAssignment assignment in args.OldItems)
                {
                    DeleteAssignment(assignment);
                }
            }

            if (args.NewItems is not null)
            {
                foreach (CustomSessionsAssignment assignment in args.NewItems)
                {
                    AddAssignment(assignment);
                }
            }
        }

        /// <summary>
        /// Builds a new popup on every click. The default-assign item comes first, followed by a
        /// separator and one item per container when any exist.
        /// </summary>
        private void OnSelectCustomSessionsStripButtonItemClick(ToolBarRendererBaseItem item)
        {
            NativeContextMenu nativeContextMenu = new(new[] { _assignDefaultCustomSessionMenuItem });
            NativeMenuItem[] selectCustomSessionsContainerItems = GetSelectCustomSessionsContainerItems();

            if (selectCustomSessionsContainerItems.Any())
            {
                nativeContextMenu.Items.Add(new NativeMenuSeparator());

                nativeContextMenu.Items.AddRange(selectCustomSessionsContainerItems);

                // GetSelectCustomSessionsContainerItems bound each new item, so the bindings are
                // released once the popup closes.
                nativeContextMenu.OnClosedCallback = () =>
                {
                    foreach (NativeMenuItem nativeMenuItem in selectCustomSessionsContainerItems)
                    {
                        Unbind(nativeMenuItem);
                    }
                };
            }

            // Anchors the popup at the button's bottom-left corner, converted to screen
            // coordinates.
            Point pos = _toolBarRenderer.PointToScreen(_selectCustomSessionsStripButtonItem.ClientRectangle.X,
                _selectCustomSessionsStripButtonItem.ClientRectangle.Bottom);

            nativeContextMenu.Position = pos;

            PluginParameters parameters = new(Strings.ContextMenuParameterKey(), nativeContextMenu);

            // The menu is shown by sending an open-plugin command with the menu as a parameter,
            // not by opening it directly.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = Strings.ContextMenuPluginName(),
                Parameters = parameters
            });
        }

        /// <summary>
        /// Refreshes rows whose assignment points at the container that was changed or deleted;
        /// other lifecycle states are ignored.
        /// </summary>
        private void OnCustomSessionsUpdated(object sender, CustomSessionEventArgs args)
        {
            if (args.Lifecycle is not EntityLifecycle.Deleted and not EntityLifecycle.Changed)
            {
                return;
            }

            foreach (TableRow row in _assignCustomSessionsTable.GetRows<CustomSessionsManagerTableItem>(item =>
                         item.DataObject is CustomSessionsAssignment assignment && assignment.CustomSessionsContainerId == args.Container.Id))
            {
                row.FillRowByItem(row.item);
            }

            // Marks the table background for repaint after the rows are refilled.
            _assignCustomSessionsTable.BGIsDirty();
        }

        /// <summary>
        /// Handles a change to a single assignment by recoloring and refilling its row. An
        /// assignment with no row in the table is ignored.
        /// </summary>
        private void OnCustomSessionAssignmentUpdated(object sender, CustomSessionEventArgs args)
        {
            if (args.Assignment is null)
            {
                return;
            }

            // Rows are matched on the assignment's UniqueId; SingleOrDefault expects at most one
            // row per id and throws if there are two.
            TableRow row = _assignCustomSessionsTable.GetRows<CustomSessionsManagerTableItem>(it =>
                it.ItemId == args.Assignment.UniqueId).SingleOrDefault();

            if (row is null)
            {
                return;
            }

            // Colors are recomputed before the refill because fields such as IsActive or the ids
            // may have changed.
            CreateAssignment(args.Assignment, row);
            row.FillRowByItem(row.item);
        }

        /// <summary>
        /// Recomputes the context menu state from the first selected assignment. Modify, delete and
        /// toggle are enabled only when a row is selected. Their command parameter carries the
        /// table and that assignment, which is null when nothing is selected.
        /// </summary>
        public void OnAssignCustomSessionStripMenuItemOnNativeMenuSatisfied(NativeContextMenu e)
        {
            CustomSessionsAssignment activeInstrumentAssignment = _assignCustomSessionsTable.GetSelectedItems<CustomSessionsAssignment>(null).FirstOrDefault();

            _modifyAssignCustomSessionStripMenuItem.Enabled = activeInstrumentAssignment is not null;
            _modifyAssignCustomSessionStripMenuItem.CommandParameter = new TableCommandParameters(_assignCustomSessionsTable, null, activeInstrumentAssignment);

            _deleteAssignCustomSessionStripMenuItem.Enabled = activeInstrumentAssignment is not null;
            _deleteAssignCustomSessionStripMenuItem.CommandParameter = new TableCommandParameters(_assignCustomSessionsTable, null, activeInstrumentAssignment);

            _toggleAssignCustomSessionStripMenuItem.Enabled = activeInstrumentAssignment is not null;
            _toggleAssignCustomSessionStripMenuItem.CommandParameter = new TableCommandParameters(_assignCustomSessionsTable, null, activeInstrumentAssignment);

            // Trims the submenu back to the default item, dropping the previous separator and
            // container entries so repeated openings do not accumulate items.
            _selectCustomSessionsContainerMenuItem.Items = _selectCustomSessionsContainerMenuItem.Items.Take(1).ToList();

            NativeMenuItem[] selectCustomSessionsContainerItems = GetSelectCustomSessionsContainerItems();

            if (selectCustomSessionsContainerItems.Any())
            {
                _selectCustomSessionsContainerMenuItem.Items.Add(new NativeMenuSeparator());

                _selectCustomSessionsContainerMenuItem.Items.AddRange(selectCustomSessionsContainerItems);

                // The closed callback is set on the menu passed in, releasing the bindings made
                // for this opening.
                e.OnClosedCallback = () =>
                {
                    foreach (NativeMenuItem nativeMenuItem in selectCustomSessionsContainerItems)
                    {
                        Unbind(nativeMenuItem);
                    }
                };
            }
        }

        /// <summary>
        /// Appends a row, then makes cell 0 an editable note text box and cells 6, 7 and 8 image
        /// buttons for modify, delete and toggle. Each control is bound to a context command, and
        /// UnbindRow releases exactly these four.
        /// </summary>
        private void AddAssignment(CustomSessionsAssignment assignment)
        {
            TableRow row = _assignCustomSessionsTable.AddItem(new CustomSessionsManagerTableItem(assignment));

            row.cells[0].ReadOnly = false;
            row.cells[0].QuickTableEditingInfo = new TableEditingInfo { ControlType = ControlType.TextBox };
            Bind(row.cells[0].QuickTableEditingInfo, Strings.CommandProperty(), Strings.NoteCommandProperty()).ApplyValue();

            row.cells[6].ReadOnly = false;
            row.cells[6].QuickTableEditingInfo = new TableEditingInfo
            {
                ControlType = ControlType.Button, OnlyImageForButton = true, ButtonGlyph = Strings.EditGlyph()
            };
            Bind(row.cells[6].QuickTableEditingInfo, Strings.CommandProperty(), Strings.ModifyCommandProperty()).ApplyValue();

            row.cells[7].ReadOnly = false;
            row.cells[7].QuickTableEditingInfo = new TableEditingInfo
            {
                ControlType = ControlType.Button, OnlyImageForButton = true, ButtonGlyph = Strings.DeleteGlyph()
            };
            Bind(row.cells[7].QuickTableEditingInfo, Strings.CommandProperty(), Strings.DeleteCommandProperty()).ApplyValue();

            row.cells[8].ReadOnly = false;
            row.cells[8].QuickTableEditingInfo = new TableEditingInfo
            {
                ControlType = ControlType.Button, OnlyImageForButton = true, ButtonGlyph = Strings.ToggleGlyph()
            };
            Bind(row.cells[8].QuickTableEditingInfo, Strings.CommandProperty(), Strings.ToggleCommandProperty()).ApplyValue();

            // Applies the initial cell colors after the editing controls are set up.
            CreateAssignment(assignment, row);
        }

        /// <summary>
        /// Finds the row by UniqueId and does nothing if none exists. Bindings are released before
        /// removal because the row is unreachable afterwards.
        /// </summary>
        private void DeleteAssignment(CustomSessionsAssignment assignment)
        {
            TableRow row = _assignCustomSessionsTable.GetRows<CustomSessionsManagerTableItem>(it =>
                it.ItemId == assignment.UniqueId).SingleOrDefault();

            if (row is null)
            {
                return;
            }

            UnbindRow(row);

            _assignCustomSessionsTable.RemoveItem(row.item.ItemId);
            // Refreshes the remaining rows after the removal.
            _assignCustomSessionsTable.UpdateAllItems(true, null);
        }

        /// <summary>
        /// Mirrors the four cells that AddAssignment binds; adding a bound cell there means adding
        /// it here too.
        /// </summary>
        private void UnbindRow(TableRow row)
        {
            Unbind(row.cells[0].QuickTableEditingInfo);
            Unbind(row.cells[6].QuickTableEditingInfo);
            Unbind(row.cells[7].QuickTableEditingInfo);
            Unbind(row.cells[8].QuickTableEditingInfo);
        }

        /// <summary>
        /// Colors cells from the assignment's state using the theme selected at call time. An empty
        /// connection, exchange or symbol id shows in secondary text color. Active assignments use
        /// the success color, inactive ones the disabled color. For example, with only SymbolId
        /// set, cells 1 and 2 are secondary and cell 3 is primary.
        /// </summary>
        private static void CreateAssignment(CustomSessionsAssignment assignment, TableRow row)
        {
            row.cells[1].ForeColor = string.IsNullOrEmpty(assignment.ConnectionId)
                ? Application.Instance.Themes.SelectedTheme.SecondaryTextColor
                : Application.Instance.Themes.SelectedTheme.PrimaryTextColor;

            row.cells[2].ForeColor = string.IsNullOrEmpty(assignment.ExchangeId)
                ? Application.Instance.Themes.SelectedTheme.SecondaryTextColor
                : Application.Instance.Themes.SelectedTheme.PrimaryTextColor;

            row.cells[3].ForeColor = string.IsNullOrEmpty(assignment.SymbolId)
                ? Application.Instance.Themes.SelectedTheme.SecondaryTextColor
                : Application.Instance.Themes.SelectedTheme.PrimaryTextColor;

            row.cells[5].ForeColor = assignment.IsActive
                ? Application.Instance.Themes.SelectedTheme.SuccessColor
                : Application.Instance.Themes.SelectedTheme.DisabledTextColor;
        }

        /// <summary>
        /// Old rows are unbound before ClearAll, since their editing controls can no longer be
        /// reached once the rows are cleared. Drawing is suspended while the rows are rebuilt and
        /// resumed at the end.
        /// </summary>
        private void FillTable()
        {
            foreach (TableRow row in _assignCustomSessionsTable.RowsArray)
            {
                UnbindRow(row);
            }

            _assignCustomSessionsTable.SuspendDrawing = true;
            _assignCustomSessionsTable.ClearAll();
            foreach (CustomSessionsAssignment assignment in Assignments)
            {
                AddAssignment(assignment);
            }

            _assignCustomSessionsTable.SuspendDrawing = false;
        }

        /// <summary>
        /// Creates one menu item per container known to the core, each bound to the
        /// select-container command with the container as its parameter. Callers must unbind these
        /// items once the menu closes.
        /// </summary>
        private NativeMenuItem[] GetSelectCustomSessionsContainerItems()
        {
            return Core.Instance.CustomSessions.Select(container =>
            {
                NativeMenuItem nativeMenuItem = new()
                {
                    Text = container.Name, CommandParameter = container
                };

                Bind(nativeMenuItem, Strings.CommandProperty(), Strings.SelectContainerCommandProperty()).ApplyValue();
                return nativeMenuItem;
            }).ToArray();
        }
    }
}
