// Stand-in for the trading platform's API: the host grid's state that folder 042's mouse half of Table (Table.cs) works
// on: the layout that the stand-in draws (header line, rows of RowHeight, a vertical scroll bar at the right when the
// rows don't fit), the hit test of a point against it, scrolling, column order and widths, sorting, group rows,
// the sticking group row, the selection by item id and the table's options.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils.QuickTable;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.ScrollBar;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        /// <summary>The scroll bar's thumb height and width, in pixels.</summary>
        private const int MOVINGTABLEITEMWIDTH = 20;
        private const int ScrollBarWidth = 10;
        private const int ResizeGripWidth = 3;

        public readonly TableAlerts alerts = new TableAlerts();
        private readonly TableActionProcessor actionProcessor = new TableActionProcessor();
        private readonly List<string> itemIdsSelection = new List<string>();
        private bool inMouseSelection;
        private ScrollAnimationRenderer scrollBarAnimation;
        private bool disposed;
        private TableMovingType mode = TableMovingType.None;
        public TableHitTestInfo lastMoveTestInfo;
        private Point movingColumnDownPoint;
        private Point mouseMoveLocation;
        private double movingColumnShift;
        private bool alreadyHadMovementThisMouseDown;
        private bool headerSortingRedrawFlag;
        private bool isActiveScrollX;
        private bool isActiveScrollY;
        private bool isColumnsFixing;
        private bool uncheckCheckedLineByClickOnIt;
        private int currentScroll;
        private int horizontalScroll;
        private int groupIndex = -1;
        private string toolTip;
        private TableCell lastHoverTableCell;
        private TableSelectionType tableSelectionType = TableSelectionType.Click;
        public TableResizeColumnType resizeColumnType = TableResizeColumnType.Header;
        private NativeCursors systemCursors = NativeCursors.Default;
        private ProcessCursorHandler processCursorHandler;
        private ClickCheckBoxInHeaderHandler onCheckBoxInHeaderClick;
        private EventHandler rightClickHandler;
        private TableCellClickedHandler newTableCellClicked;
        private TableColumnChangedHandler newSelectedColumnsChangedHandler;
        private Func<TableGroupRow, int, bool> _validSelectGroupRowFunction;

        public bool ReadOnly { get; set; }
        public bool AllowSorting { get; set; } = true;
        public bool LockSorting { get; set; }
        public bool AutoSort { get; set; }
        public bool AllowFilter { get; set; }
        public bool LockFilter { get; set; }
        public bool AllowColumnsResizing { get; set; } = true;
        public bool AllowColumnsReordering { get; set; } = true;
        public bool AllowRowsReordering { get; set; }
        public bool AllowCollapseGroupRows { get; set; } = true;
        public bool AllowHeaderContextMenu { get; set; } = true;
        public bool AllowCustomCursor { get; set; }
        public bool ShowTooltipForCell { get; set; } = true;
        public bool Autosize { get; set; }
        public bool UseSticking { get; set; }
        public bool IsButtonEditItem { get; set; }

        /// <summary>The column that rows are sorted by (-1: none), ascending or not.</summary>
        public int SortIndex { get; set; } = -1;
        public bool Asc { get; set; } = true;

        /// <summary>The column that the group rows group by (-1: none), its order.</summary>
        public int GroupIndex { get => this.groupIndex; set => this.groupIndex = value; }
        public bool GroupAsc { get; set; } = true;

        public int ActiveColumnIndex { get; set; } = -1;
        public int ActiveRowIndex { get; set; } = -1;

        /// <summary>Where the last mouse press was (null once the button is released).</summary>
        public TableHitTestInfo LastMouseDownInfo { get; set; }

        /// <summary>The group row shown over the first line while the rows below it are scrolled (with UseSticking).</summary>
        public TableGroupRow StickingRow { get; private set; }

        /// <summary>The cell (and its row) that the user is editing in place.</summary>
        public TableCell EditingCell { get; private set; }
        public TableRow EditingRow { get; private set; }

        /// <summary>How the cells of group rows are edited, by column.</summary>
        public Dictionary<int, TableEditingInfo> GroupRowCellsEditingInfo { get; } = new Dictionary<int, TableEditingInfo>();

        public NativeContextMenu HeaderContextMenu { get; } = new NativeContextMenu();
        public NativeContextMenu MainContextMenu { get; set; }

        public event Action<NativeContextMenu> HeaderContextMenuReady;
        public event Action<NativeContextMenu> MainContextMenuShown;
        public event Action<object[]> OnDoDragDrop;
        public TableColumnChangedHandler NewSelectedWidthChangedHandler { get; set; }
        public event TableColumnChangedHandler SelectedColumnsChanged { add => this.newSelectedColumnsChangedHandler += value; remove => this.newSelectedColumnsChangedHandler -= value; }
        public event TableCellClickedHandler TableCellClicked { add => this.newTableCellClicked += value; remove => this.newTableCellClicked -= value; }
        public EventHandler RightClickHandler { get => this.rightClickHandler; set => this.rightClickHandler = value; }

        /// <summary>Run before the next drawing (then cleared).</summary>
        public Action OnWindowsControlBeforeRedraw { get; set; }

        private int fGroupIndex => this.groupIndex;
        private int clientWidth => this.Bounds.Width;
        private int clientHeight => this.Bounds.Height;
        private double workAreaWidth => 1; // widths are kept in pixels
        private List<TableRow> VisibleRows { get { lock (this.rows) return this.rows.Where(r => r.Visible && r.VisibleByGrouping && r.VisibleBySearching).ToList(); } }
        private int vertPageSize => Math.Max(1, (this.clientHeight - RowHeight) / RowHeight);
        private int vertMaximum => this.VisibleRows.Count;
        private int horizPageSize => this.clientWidth;
        private double stepSize0 => 1;
        private int yDice => Math.Max(MOVINGTABLEITEMWIDTH + 1, this.clientHeight - RowHeight);
        private bool HasVerticalScroll => this.vertMaximum > this.vertPageSize;
        private Rectangle scrollAreaVert => this.HasVerticalScroll ? new Rectangle(this.clientWidth - ScrollBarWidth, RowHeight, ScrollBarWidth, this.clientHeight - RowHeight) : Rectangle.Empty;
        private Rectangle scrollAreaVertActive => this.scrollBarRect;
        private Rectangle scrollBarRect => this.HasVerticalScroll
            ? new Rectangle(this.clientWidth - ScrollBarWidth, RowHeight + (this.yDice - MOVINGTABLEITEMWIDTH) * this.currentScroll / Math.Max(1, this.vertMaximum - this.vertPageSize), ScrollBarWidth, MOVINGTABLEITEMWIDTH)
            : Rectangle.Empty;
        private ScrollAnimationRenderer scrollBar => this.scrollBarAnimation ??= new ScrollAnimationRenderer(() => this.bgCanvas.IsDirty = true);
        private Dictionary<string, TableRow> groupedRows => this.rows.Where(r => r.item != null).GroupBy(r => r.item.ItemId).ToDictionary(g => g.Key, g => g.First());

        /// <summary>The items that the user selected, by their ids.</summary>
        public IReadOnlyList<string> SelectedItemIds => this.itemIdsSelection;

        /// <summary>What lies under the point: header (with its grid line and the resize grip), scroll bar, row and cell.</summary>
        public TableHitTestInfo HitTest(Point point)
        {
            this.LayoutColumns();
            var info = new TableHitTestInfo { Zone = TableZone.Cell };
            if (!new Rectangle(Point.Empty, this.Bounds.Size).Contains(point))
                return info;
            if (this.scrollBarRect.Contains(point))
                return new TableHitTestInfo { Zone = TableZone.VerticalScrollActiveZone };
            if (this.scrollAreaVert.Contains(point))
                return new TableHitTestInfo { Zone = TableZone.VerticalScroll };

            bool header = point.Y < RowHeight;
            foreach (var column in this.sortedColumns.Where(c => c.visible && !c.Hidden))
            {
                var rect = column.HeaderDisplayRect;
                if (point.X >= rect.Right - ResizeGripWidth && point.X <= rect.Right + ResizeGripWidth)
                {
                    info.ColumnIndex = column.Index;
                    info.Zone = header ? TableZone.HeaderGrid : TableZone.Grid;
                    break;
                }
                if (point.X >= rect.Left && point.X < rect.Right)
                {
                    info.ColumnIndex = column.Index;
                    info.Zone = header ? TableZone.Header : TableZone.Table;
                }
            }
            if (header)
                return info;

            var visible = this.VisibleRows;
            int line = (point.Y - RowHeight) / RowHeight + this.currentScroll;
            if (line < visible.Count)
            {
                info.RowIndex = this.rows.IndexOf(visible[line]);
                info.GroupedRow = visible[line] is TableGroupRow;
                if (info.Zone == TableZone.Cell)
                    info.Zone = TableZone.Table;
            }
            else if (info.Zone == TableZone.Table)
                info.Zone = TableZone.Cell;
            return info;
        }

        /// <summary>Lays the columns out from the left (after the horizontal scroll), in their display order.</summary>
        private void LayoutColumns()
        {
            int x = -this.horizontalScroll;
            foreach (var column in this.sortedColumns)
            {
                if (!column.visible || column.Hidden)
                {
                    column.HeaderDisplayRect = Rectangle.Empty;
                    continue;
                }
                column.HeaderDisplayRect = new Rectangle(x, 0, (int)Math.Round(column.Width), RowHeight);
                x += column.HeaderDisplayRect.Width;
            }
        }

        /// <summary>Keeps the scroll within the rows; true when it changes.</summary>
        private bool IsValidScrollY(ref int scroll)
        {
            scroll = Math.Max(0, Math.Min(scroll, this.vertMaximum - this.vertPageSize));
            return scroll != this.currentScroll;
        }

        private void ContentHorizontalScroll(int delta)
        {
            int total = this.sortedColumns.Where(c => c.visible && !c.Hidden).Sum(c => (int)Math.Round(c.Width));
            this.horizontalScroll = Math.Max(0, Math.Min(this.horizontalScroll + delta, total - this.clientWidth));
            this.LayoutColumns();
            this.bgCanvas.IsDirty = true;
        }

        /// <summary>The scroll is kept valid after rows were shown or hidden.</summary>
        private void CheckCurrentScrollBar()
        {
            int scroll = this.currentScroll;
            this.IsValidScrollY(ref scroll);
            this.currentScroll = scroll;
            if (this.UseSticking)
                this.SetStickingRows(scroll);
        }

        /// <summary>The group row of the first row shown, when that row is below its group row.</summary>
        private void SetStickingRows(int scroll)
        {
            var visible = this.VisibleRows;
            this.StickingRow = scroll > 0 && scroll < visible.Count
                ? visible.Take(scroll + 1).OfType<TableGroupRow>().LastOrDefault(g => g.ChildRows.Contains(visible[scroll]))
                : null;
        }

        protected virtual bool IsResizingColumnAllowed(int columnIndex) => columnIndex >= 0 && columnIndex < this.tableColumns.Count;

        /// <summary>Columns that the user may not move: the grouping column stays where it is.</summary>
        protected virtual bool IsSwitchingColumnsValid(int columnIndex1, int columnIndex2) =>
            columnIndex1 != this.groupIndex && columnIndex2 != this.groupIndex;

        public void UpdateSortedColumns()
        {
            this.sortedColumns = this.tableColumns.OrderBy(c => c.DisplayIndex).ToList();
            this.LayoutColumns();
        }

        /// <summary>A row's value in the grouping column (an integer's text for integer columns).</summary>
        private string GetGroupValueByRow(TableRow row, bool intGroup)
        {
            if (this.groupIndex < 0 || this.groupIndex >= row.Cells.Count)
                return null;
            var cell = row.Cells[this.groupIndex];
            return intGroup && cell.Value is IConvertible number ? Convert.ToInt64(number).ToString() : cell.ToString();
        }

        /// <summary>Sorts the rows by the sort column (within their groups), in the chosen order.</summary>
        public void Resort()
        {
            if (this.SortIndex < 0 || this.SortIndex >= this.tableColumns.Count)
                return;
            lock (this.rows)
            {
                int column = this.SortIndex;
                var comparer = Comparer<TableRow>.Create((a, b) =>
                {
                    object x = column < a.Cells.Count ? a.Cells[column].Value : null, y = column < b.Cells.Count ? b.Cells[column].Value : null;
                    int result = x is IComparable cx && y != null && x.GetType() == y.GetType() ? cx.CompareTo(y) : string.CompareOrdinal(x?.ToString(), y?.ToString());
                    return this.Asc ? result : -result;
                });
                var groups = this.rows.OfType<TableGroupRow>().ToList();
                if (groups.Count == 0)
                {
                    var sorted = this.rows.OrderBy(r => r, comparer).ToList();
                    this.rows.Clear();
                    this.rows.AddRange(sorted);
                }
                else
                {
                    foreach (var group in groups)
                        group.ChildRows.Sort(comparer);
                    var loose = this.rows.Where(r => r is not TableGroupRow && !groups.Any(g => g.ChildRows.Contains(r))).OrderBy(r => r, comparer).ToList();
                    var ordered = this.GroupAsc ? groups : Enumerable.Reverse(groups).ToList();
                    this.rows.Clear();
                    foreach (var group in ordered)
                    {
                        this.rows.Add(group);
                        this.rows.AddRange(group.ChildRows);
                    }
                    this.rows.AddRange(loose);
                }
            }
            this.bgCanvas.IsDirty = true;
        }

        public void ExpandAll()
        {
            foreach (var group in this.rows.OfType<TableGroupRow>())
                group.Expanded = true;
            this.bgCanvas.IsDirty = true;
        }

        public void CollapseAll()
        {
            foreach (var group in this.rows.OfType<TableGroupRow>())
                group.Expanded = false;
            this.bgCanvas.IsDirty = true;
        }

        public void SelectRow(string itemId)
        {
            if (itemId != null && !this.itemIdsSelection.Contains(itemId))
                this.itemIdsSelection.Add(itemId);
            // Outside a mouse action (which applies its selection to the rows at its end) the row is selected at once.
            if (!this.inMouseSelection && itemId != null && this.RowsArray.ToArray().FirstOrDefault(r => r.item?.ItemId == itemId) is TableRow row)
                this.SelectRow(row, true);
        }

        private void BeginEdit(TableEditingInfo editingInfo, TableCell cell, TableRow row)
        {
            this.EditingCell = cell;
            this.EditingRow = row;
            this.bgCanvas.IsDirty = true;
            // a button cell that the mouse presses runs its button
            if (editingInfo?.ControlType == ControlType.Button && cell != null && row is not TableGroupRow)
                this.ClickCellButton(row, row.Cells.IndexOf(cell));
        }

        private void BeginEditGroupRow(TableEditingInfo editingInfo, int columnIndex, TableGroupRow row)
        {
            this.BeginEdit(editingInfo, columnIndex < row.Cells.Count ? row.Cells[columnIndex] : null, row);
            this.PressGroupRowButton(editingInfo, columnIndex, row);
        }

        private void CallHeaderContextMenuReady(NativeContextMenu menu) => this.HeaderContextMenuReady?.Invoke(menu);

        private void ShowMainRendererMenu(Point position)
        {
            // the rows that the right click selected are the selection that the menu is made for
            this.ApplySelection();
            this.MainContextMenu.Position = position;
            this.MainContextMenuShown?.Invoke(this.MainContextMenu);
        }

        private void CallOnDoDragDrop(object[] items) => this.OnDoDragDrop?.Invoke(items);

        /// <summary>What the window's control reports: the mouse handlers of Table.cs, with the selection kept on the rows.</summary>
        private void SubscribeMouse(IRenderingNativeControl native)
        {
            native.MouseDownNative += e => { this.WithSelection(() => this.OnMouseDown(e)); this.RaiseMouseDown(e); };
            native.MouseMoveNative += this.OnMouseMove;
            native.MouseUpNative += e => this.WithSelection(() => this.OnMouseUp(e));
        }

        private void ApplySelection()
        {
            foreach (var row in this.rows)
                row.Selected = row.item != null && this.itemIdsSelection.Contains(row.item.ItemId);
        }

        private void WithSelection(Action mouseAction)
        {
            var before = this.rows.Where(r => r.Selected && r.item != null).Select(r => r.item.ItemId).ToList();
            this.itemIdsSelection.Clear();
            this.itemIdsSelection.AddRange(before);
            this.inMouseSelection = true;
            try
            {
                mouseAction();
            }
            finally
            {
                this.inMouseSelection = false;
            }
            this.ApplySelection();
            if (!before.SequenceEqual(this.itemIdsSelection))
                this.SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
