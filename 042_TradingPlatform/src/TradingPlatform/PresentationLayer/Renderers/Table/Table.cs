/*
 * Handles mouse interaction and teardown for the table renderer. A mouse-down hit-tests the point
 * and records the zone, row, column and press point. It then enters a mode: vertical or horizontal
 * scroll drag, column resize, or selection and editing through HandleMouseDown. A mouse-move
 * either advances the current mode or turns a header drag into column moving and a body drag into
 * row moving or drag-and-drop; it also picks the cursor and tooltip. A mouse-up commits the
 * gesture (sort toggle, header checkbox, column swap, row reorder), and its finally block resets
 * mode, capture and scroll flags. Setting bgCanvas.IsDirty marks the canvas for a redraw.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using BusinessLayer;
    using BusinessLayer.Native;
    using BusinessLayer.Utils;
    using BusinessLayer.Utils.QuickTable;
    using Plugins;
    using ScrollBar;

    /// <summary>
    /// Defines the <see cref="Table" />
    /// </summary>
    public partial class Table : Renderer, ICustomizable, IColumnDefinitionProvider
    {
        /// <summary>
        /// Dispose renderer and all their layers
        /// </summary>
        public override void Dispose()
        {
            // Every action of every alert is disposed first, before the disposed flag is raised
            // and the canvas, rows and columns are released below.
            for (int i = 0; i < alerts.alerts.Count; i++)
            {
                for (int j = 0; j < alerts.alerts[i].actions.Count; j++)
                {
                    alerts.alerts[i].actions[j].Dispose();
                }
            }

            // The flag is raised before the canvas is disposed and ClearAll runs, so it is already
            // set while the rest of the teardown happens.
            disposed = true;

            if (bgCanvas != null)
            {
                bgCanvas.Dispose();
            }

            ClearAll();

            // Each column is disposed individually and only then is the list emptied, so the list
            // never keeps references to disposed columns.
            for (int i = 0; i < tableColumns.Count; i++)
            {
                tableColumns[i].Dispose();
            }

            tableColumns.Clear();

            // The right-click subscriber is detached before the base renderer disposes itself.
            RightClickHandler = null;

            base.Dispose();
        }

        /// <summary>
        /// The CorrectColumnsWidth
        /// </summary>
        /// <param name="change">The change<see cref="double" /></param>
        protected virtual void CorrectColumnsWidth(double change)
        {
            // Only takes effect in Autosize mode. There, the width the active column gained is
            // taken evenly from the visible, non-hidden columns after it in display order. Any
            // exception, such as an out-of-range ActiveColumnIndex, is logged and not rethrown.
            try
            {
                if (this.Autosize)
                {
                    int active_amount = 0;
                    // Position of the active column in display order (sortedColumns). If IndexOf
                    // gives -1, both loops start at 0, so every visible column shares the change.
                    int from = this.sortedColumns.IndexOf(this.columns[this.ActiveColumnIndex]);
                    for (int i = from + 1; i < this.sortedColumns.Count; i++)
                    {
                        if (this.sortedColumns[i].visible && !this.sortedColumns[i].Hidden)
                        {
                            active_amount++;
                        }
                    }

                    // With no visible column after the active one, nothing is redistributed and
                    // the active column simply keeps its new width.
                    if (active_amount > 0)
                    {
                        // Example: a change of 30 spread over 3 visible columns takes 10 from
                        // each; a column of width 12 would drop to 2 and is raised back to 7.
                        double changePart = change / active_amount;
                        for (int i = from + 1; i < this.sortedColumns.Count; i++)
                        {
                            if (this.sortedColumns[i].visible && !this.sortedColumns[i].Hidden)
                            {
                                this.sortedColumns[i].Width -= changePart;
                                // The floor of 7 matches the minimum used when resizing in
                                // OnMouseMove. Once a column is clamped, the widths taken from the
                                // others no longer add up to the change.
                                if (this.sortedColumns[i].Width < 7)
                                {
                                    this.sortedColumns[i].Width = 7;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the cursor
        /// </summary>
        public virtual NativeCursors Cursor
        {
            // Reads and writes the cursor of the native control directly; nothing is cached here.
            get => NativeControl.CursorNative;
            set => NativeControl.CursorNative = value;
        }

        /// <summary>
        /// Gets the DefaultCursor
        /// </summary>
        protected virtual NativeCursors DefaultCursor => this.systemCursors;

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets tooltip text.
        /// </summary>
        /// <param name="newToolTip"> Tooltip text. </param>
        public void SetToolTip(string newToolTip)
        {
            // The last text is cached so that the native control is only touched when the text
            // really changes. This matters because OnMouseMove calls this method on every move.
            if (newToolTip != this.toolTip)
            {
                this.NativeControl.ToolTip = newToolTip;
                this.toolTip = newToolTip;
            }
        }

        /// <summary>
        /// The handle process cursor
        /// </summary>
        /// <param name="sender">The sender<see cref="object" /></param>
        /// <param name="location">The location<see cref="Point" /></param>
        /// <param name="currentCursor">The currentCursor<see cref="NativeCursors" /></param>
        /// <param name="zone">The zone<see cref="TableHitTestInfo" /></param>
        /// <returns>The <see cref="NativeCursors" /></returns>
        public delegate NativeCursors ProcessCursorHandler(object sender, Point location, NativeCursors currentCursor, TableHitTestInfo zone);

        /// <summary>
        /// Event raised when the Table to process the cursor.
        /// </summary>
        public event ProcessCursorHandler ProcessCursor
        {
            // Adds a subscriber without a lock. The current delegate list is read, and a combined
            // list is built from it. CompareExchange installs that list only if the field still
            // holds the list that was read; otherwise the loop retries with the list another
            // thread put there.
            add
            {
                ProcessCursorHandler handler = this.processCursorHandler;
                ProcessCursorHandler original;
                do
                {
                    original = handler;
                    ProcessCursorHandler update = (ProcessCursorHandler)Delegate.Combine(original, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.processCursorHandler, update, original);
                }
                while (!ReferenceEquals(handler, original));
            }

            // Same compare-and-swap retry loop as add, but it removes the subscriber with
            // Delegate.Remove.
            remove
            {
                ProcessCursorHandler handler = this.processCursorHandler;
                ProcessCursorHandler original;
                do
                {
                    original = handler;
                    ProcessCursorHandler update = (ProcessCursorHandler)Delegate.Remove(original, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.processCursorHandler, update, original);
                }
                while (!ReferenceEquals(handler, original));
            }
        }

        #endregion

        /// <summary>
        /// The UpdateAllItems
        /// </summary>
        /// <param name="fullUpdate">The fullUpdate<see cref="bool" /></param>
        /// <param name="customRowAction">The customRowAction<see cref="Action{TableRow}" /></param>
        public void UpdateAllItems(bool fullUpdate = false, Action<TableRow> customRowAction = null)
        {
            // Refreshes every non-group row from its item. A full update also refills the row's
            // cells. Group rows are skipped entirely, including the custom action. Any exception
            // ends the pass silently, leaving later rows and the redraw flag untouched.
            try
            {
                for (int i = 0; i < this.rows.Count; i++)
                {
                    TableRow row = this.rows[i];
                    if (row is TableGroupRow)
                    {
                        continue;
                    }

                    // updateItem runs for every data row. FillRowByItem runs after it only when
                    // fullUpdate is set, and the caller's action runs last on the already
                    // refreshed row.
                    row.updateItem(row.item);
                    if (fullUpdate)
                    {
                        row.FillRowByItem(row.item);
                    }

                    if (customRowAction != null)
                    {
                        customRowAction(row);
                    }
                }

                this.bgCanvas.IsDirty = true;
            }
            catch
            {
            }
        }

        #region Events

        /// <summary>
        /// Defines the new handler
        /// </summary>
        /// <param name="sender">The sender<see cref="object" /></param>
        /// <param name="colId">The colId<see cref="int" /></param>
        public delegate void ClickCheckBoxInHeaderHandler(object sender, int colId);

        /// <summary>
        /// Event raised when the checkbox in header is clicked
        /// </summary>
        public event ClickCheckBoxInHeaderHandler ClickCheckBoxInHeader
        {
            // Lock-free add using the same CompareExchange retry loop as the ProcessCursor event.
            add
            {
                ClickCheckBoxInHeaderHandler handler = this.onCheckBoxInHeaderClick;
                ClickCheckBoxInHeaderHandler original;
                do
                {
                    original = handler;
                    ClickCheckBoxInHeaderHandler update = (ClickCheckBoxInHeaderHandler)Delegate.Combine(original, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.onCheckBoxInHeaderClick, update, original);
                }
                while (!ReferenceEquals(handler, original));
            }

            // Lock-free remove; it retries until no other thread has changed the list between the
            // read and the swap.
            remove
            {
                ClickCheckBoxInHeaderHandler handler = this.onCheckBoxInHeaderClick;
                ClickCheckBoxInHeaderHandler original;
                do
                {
                    original = handler;
                    ClickCheckBoxInHeaderHandler update = (ClickCheckBoxInHeaderHandler)Delegate.Remove(original, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.onCheckBoxInHeaderClick, update, original);
                }
                while (!ReferenceEquals(handler, original));
            }
        }

        #endregion

        /// <summary>
        /// The OnClickCheckBoxInHeaderRaise
        /// </summary>
        /// <param name="colId">The colId<see cref="int" /></param>
        private void OnClickCheckBoxInHeaderRaise(int colId)
        {
            // The null-conditional call reads the field once, so a subscriber removed at the same
            // time cannot cause a null invocation.
            this.onCheckBoxInHeaderClick?.Invoke(this, colId);
        }

        /// <summary>
        /// The OnMouseMove
        /// </summary>
        /// <param name="e">The e<see cref="NativeMouseEventArgs" /></param>
        protected void OnMouseMove(NativeMouseEventArgs e)
        {
            // This block turns a left-button press on a header into column moving. It requires
            // that reordering is allowed, that a press point was recorded, and that this press has
            // not already been turned into a drag.
            if (e.Button == NativeMouseButtons.Left)
            {
                if (this.AllowColumnsReordering)
                {
                    if (!this.movingColumnDownPoint.IsEmpty)
                    {
                        if (!this.alreadyHadMovementThisMouseDown)
                        {
                            // Drag threshold of more than 5 pixels on either axis. Example: press
                            // at (100,10) and move to (104,16) gives dY = 6, so moving starts; a
                            // move to (104,14) does not.
                            if (Math.Abs(this.movingColumnDownPoint.X - e.Location.X) > 5 || Math.Abs(this.movingColumnDownPoint.Y - e.Location.Y) > 5)
                            {
                                // Only a press that started in the header zone, while no other
                                // gesture is running, can become column moving.
                                // alreadyHadMovementThisMouseDown then blocks a second start and
                                // also stops OnMouseUp from treating the release as a sort click.
                                if (!this.ReadOnly && this.HitTest(this.movingColumnDownPoint).Zone == TableZone.Header && this.mode == TableMovingType.None)
                                {
                                    this.alreadyHadMovementThisMouseDown = true;
                                    this.mode = TableMovingType.ColumnMoving;
                                    // The active column is taken from the current pointer
                                    // position, not the press point.
                                    this.ActiveColumnIndex = this.HitTest(e.Location).ColumnIndex;
                                    if (this.ActiveColumnIndex != -1)
                                    {
                                        // Offset of the grab point inside the header. Example:
                                        // header left 80 and press X 100 give -20.
                                        this.movingColumnShift = this.tableColumns[this.ActiveColumnIndex].HeaderDisplayRect.Left - this.movingColumnDownPoint.X;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            string tooltip = null;
            // The previous position is kept before being overwritten. It is used for the
            // horizontal and resize deltas and for comparing the old and new hit zones further
            // down.
            var oldMoveLocation = this.mouseMoveLocation;
            this.mouseMoveLocation = e.Location;
            this.lastMoveTestInfo = this.HitTest(e.Location);
            // The vertical scrollbar is animated to 255 while the pointer is over its area.
            // Otherwise it fades to 128, but only if it is currently above that and its thumb is
            // not being dragged (isActiveScrollY).
            if (this.scrollAreaVert.Contains(e.Location))
            {
                this.scrollBar.AnimateScrollShow(255);
            }
            else if (this.scrollBar.CurrentScrollTransparency > 128 && !this.isActiveScrollY)
            {
                this.scrollBar.AnimateScrollHide(128);
            }

            if (this.mode == TableMovingType.VerticalScroll)
            {
                // Maps the pointer Y into a scroll position and adds movingColumnShift.
                // OnMouseDown set that shift to currentScroll minus the same mapping of the press
                // Y, so the content follows the drag delta. Example: vertMaximum 200 over 400
                // pixels, press at y 100 with scroll 30 gives a shift of -20; moving to y 140
                // gives 70 - 20 = 50.
                var verticalScrollIndexToPixel = (int)(this.vertMaximum * e.Y / (this.yDice - MOVINGTABLEITEMWIDTH) + this.movingColumnShift);
                // IsValidScrollY may adjust the value through ref; the scroll is only committed
                // when it returns true. Sticking rows are updated before currentScroll changes.
                if (this.IsValidScrollY(ref verticalScrollIndexToPixel))
                {
                    if (this.UseSticking)
                    {
                        this.SetStickingRows(verticalScrollIndexToPixel);
                    }

                    this.currentScroll = verticalScrollIndexToPixel;
                    this.bgCanvas.IsDirty = true;
                }
            }
            else if (this.mode == TableMovingType.HorizontalScroll)
            {
                // Horizontal thumb drag scrolls by the pixel distance moved since the previous
                // move event.
                this.ContentHorizontalScroll(this.mouseMoveLocation.X - oldMoveLocation.X);
            }
            else if (!this.ReadOnly && this.mode == TableMovingType.ColumnResize && this.ActiveColumnIndex != -1)
            {
                // The new width is the current width plus the horizontal pointer delta scaled by
                // workAreaWidth, never below 7. It is applied, and the following columns
                // corrected, only when it differs from the current width.
                double change = (int)Math.Round((double)(e.X - oldMoveLocation.X)) / this.workAreaWidth;
                double newSize = change + this.tableColumns[this.ActiveColumnIndex].Width;

                if (newSize < 7)
                {
                    newSize = 7;
                }

                if (this.columns[this.ActiveColumnIndex].Width != newSize)
                {
                    this.ApplyNewColumnWidth(this.ActiveColumnIndex, newSize, change);
                }
            }
            else if (!this.ReadOnly && this.mode == TableMovingType.ColumnMoving && this.ActiveColumnIndex != -1)
            {
                // While a column is being dragged, only a redraw is requested here; the actual
                // reordering happens in OnMouseUp.
                this.bgCanvas.IsDirty = true;
            }
            else if (!this.ReadOnly && this.mode == TableMovingType.RowMoving && (e.X < 0 || e.Y < 0 || e.X >= this.clientWidth || e.Y >= this.clientHeight))
            {
                // Once a row drag leaves the client rectangle, row moving ends and the pressed
                // row's item is handed to drag-and-drop instead. Group rows are never dragged out.
                this.mode = TableMovingType.None;
                var row = this.GetLastMouseDownTableRow();
                if (row is not null && row is not TableGroupRow)
                {
                    this.CallOnDoDragDrop(new object[] { row.item });
                }
            }
            else if (!this.ReadOnly && e.Button == NativeMouseButtons.Left)
            {
                // Left button held with no active mode. As soon as the pointer leaves the pressed
                // cell (different zone, column or row), the gesture becomes row moving if manual
                // reordering is allowed without AutoSort; otherwise it starts drag-and-drop at
                // once. Exceptions here are swallowed.
                try
                {
                    var row = this.GetLastMouseDownTableRow();
                    if (row is not null && row is not TableGroupRow)
                    {
                        if (this.lastMoveTestInfo.Zone != this.LastMouseDownInfo.Zone || this.lastMoveTestInfo.ColumnIndex != this.LastMouseDownInfo.ColumnIndex ||
                            this.lastMoveTestInfo.RowIndex != this.LastMouseDownInfo.RowIndex)
                        {
                            if (this.AllowRowsReordering && !this.AutoSort)
                            {
                                this.mode = TableMovingType.RowMoving;
                            }
                            else
                            {
                                this.CallOnDoDragDrop(new object[] { row.item });
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // From here on the cursor and tooltip are chosen. cellTooltip stays null unless one of
            // the cell branches below provides a tooltip.
            TableCell cellTooltip = null;
            var zone = this.HitTest(e.Location);
            NativeCursors mouseCursor = this.DefaultCursor;

            // Over the vertical scroll thumb the plain default cursor is used, not DefaultCursor.
            if (zone.Zone == TableZone.VerticalScrollActiveZone)
            {
                mouseCursor = NativeCursors.Default;
            }
            else
            {
                bool resizeZoneHandled = false;
                // A resize line counts when the pointer is on a header grid line, when a resize is
                // in progress, or when grid resizing is enabled and it is on a body grid line; &&
                // binds tighter than ||. Under Autosize the group column is excluded.
                if (zone.Zone == TableZone.HeaderGrid || this.mode == TableMovingType.ColumnResize || this.resizeColumnType == TableResizeColumnType.Grid && zone.Zone == TableZone.Grid)
                {
                    if (zone.ColumnIndex != this.groupIndex || !this.Autosize)
                    {
                        if (this.AllowColumnsResizing && zone.ColumnIndex != -1)
                        {
                            // resizeZoneHandled is set even when IsResizingColumnAllowed refuses.
                            // A non-resizable boundary then shows the default cursor and no
                            // tooltip, rather than falling through to the header or cell tooltip.
                            resizeZoneHandled = true;
                            if (this.IsResizingColumnAllowed(zone.ColumnIndex))
                            {
                                mouseCursor = NativeCursors.VSplit;
                            }
                        }
                    }
                }

                if (!resizeZoneHandled)
                {
                    if (zone.Zone == TableZone.Header && zone.ColumnIndex != -1)
                    {
                        // A header shows its column's header tooltip text; the cursor is left
                        // unchanged.
                        tooltip = this.tableColumns[zone.ColumnIndex].ToolTipHeaderText;
                    }
                    else if (zone.GroupedRow && this.AllowCollapseGroupRows)
                    {
                        // Group rows show a hand cursor only when they can be collapsed.
                        mouseCursor = NativeCursors.Hand;
                    }
                    else if (zone.Zone == TableZone.Table && zone.RowIndex != -1 && zone.ColumnIndex != -1)
                    {
                        var cell = this.rows[zone.RowIndex].cells[zone.ColumnIndex];
                        TableColumn column = this.columns.Count > zone.ColumnIndex && zone.ColumnIndex != -1 ? this.tableColumns[zone.ColumnIndex] : null;
                        var columnTooltip = column?.ToolTipCellText;

                        if (this.ShowTooltipForCell && !cell.ValueFittedInRectangle)
                        {
                            tooltip = cell.FormattedValue;
                            if (this.lastHoverTableCell != cell)
                            {
                                // Clearing the cached text when the hovered cell changes forces
                                // the native tooltip to be set again, even if the next cell has
                                // the same text as the previous one.
                                this.SetToolTip(string.Empty);
                            }

                            cellTooltip = cell;
                        }
                        else if (!string.IsNullOrEmpty(cell.ToolTip) || !string.IsNullOrEmpty(columnTooltip))
                        {
                            tooltip = !string.IsNullOrEmpty(cell.ToolTip) ? cell.ToolTip : columnTooltip;
                            if (this.lastHoverTableCell != cell)
                            {
                                this.SetToolTip(string.Empty);
                            }

                            cellTooltip = cell;
                        }
                        else if (column.QuickTableColumnRenderer != null)
                        {
                            tooltip = column.QuickTableColumnRenderer.GetToolTip(this.rows[zone.RowIndex]);
                            if (this.lastHoverTableCell != cell)
                            {
                                this.SetToolTip(string.Empty);
                            }

                            cellTooltip = cell;
                        }
                    }
                }
            }

            // Stays null when the hovered cell gave no tooltip, so the next cell that does have
            // one counts as a new cell.
            this.lastHoverTableCell = cellTooltip;

            // An external handler may replace the chosen cursor. With several subscribers,
            // invoking the multicast delegate returns the last handler's result.
            if (this.processCursorHandler != null)
            {
                mouseCursor = this.processCursorHandler(this, e.Location, mouseCursor, zone);
            }

            // The native cursor is only assigned when it differs, and never while
            // AllowCustomCursor is set.
            if (this.Cursor != mouseCursor && !this.AllowCustomCursor)
            {
                this.Cursor = mouseCursor;
            }

            // Entering or leaving the active vertical scroll area always forces a redraw.
            // Otherwise a redraw is requested only when the zone, column or row under the pointer
            // differs between the old and new positions.
            if (this.scrollAreaVertActive.Contains(oldMoveLocation) != this.scrollAreaVertActive.Contains(this.mouseMoveLocation))
            {
                this.bgCanvas.IsDirty = true;
            }
            else
            {
                TableColumn columnHover = this.columns.Count > zone.ColumnIndex && zone.ColumnIndex != -1 ? this.tableColumns[zone.ColumnIndex] : null;

                var oldZone = this.HitTest(oldMoveLocation);
                if (this.lastMoveTestInfo != null &&
                    (oldZone.Zone != this.lastMoveTestInfo.Zone || oldZone.ColumnIndex != this.lastMoveTestInfo.ColumnIndex || oldZone.RowIndex != this.lastMoveTestInfo.RowIndex))
                {
                    this.bgCanvas.IsDirty = true;
                }
                else if (this.lastMoveTestInfo != null && this.TableSelectionType == TableSelectionType.Hover && oldZone.RowIndex != this.lastMoveTestInfo.RowIndex)
                {
                    this.bgCanvas.IsDirty = true;
                }

                // headerSortingRedrawFlag records whether the pointer is inside the hovered
                // column's sort area. A redraw is requested only on entering or leaving that area,
                // not on every move inside it.
                if (columnHover != null)
                {
                    if (!this.headerSortingRedrawFlag && columnHover.SortingRect.Contains(this.mouseMoveLocation))
                    {
                        this.headerSortingRedrawFlag = true;
                        this.bgCanvas.IsDirty = true;
                    }
                    else if (this.headerSortingRedrawFlag && !columnHover.SortingRect.Contains(this.mouseMoveLocation))
                    {
                        this.headerSortingRedrawFlag = false;
                        this.bgCanvas.IsDirty = true;
                    }
                }
            }

            // Applied last, so a null tooltip clears the tooltip once the pointer reaches a place
            // with no tooltip.
            this.SetToolTip(tooltip);
        }

        /// <summary>
        /// The GetLastMouseDownTableRow
        /// </summary>
        /// <returns>The <see cref="TableRow"/></returns>
        private TableRow GetLastMouseDownTableRow()
        {
            // Returns a row only when the last press landed on a body cell whose row index is
            // still inside the current row list; otherwise null. After OnMouseUp clears
            // LastMouseDownInfo, it gives null until the next press.
            if (this.LastMouseDownInfo != null &&
                 this.LastMouseDownInfo.Zone == TableZone.Table &&
                 this.LastMouseDownInfo.RowIndex != -1 &&
                 this.LastMouseDownInfo.ColumnIndex != -1 &&
                 this.LastMouseDownInfo.RowIndex < this.rows.Count)
            {
                return this.rows[this.LastMouseDownInfo.RowIndex];
            }

            return null;
        }

        /// <summary>
        /// The ApplyCheckboxToAllItems
        /// </summary>
        /// <param name="state">The state<see cref="object"/></param>
        private void ApplyCheckboxToAllItems(object state)
        {
            // Takes an object, so it only acts on a boxed int column index; anything else is
            // ignored.
            if (state is not int)
            {
                return;
            }

            var index = (int)state;

            // The header checkbox state is copied to every row item's CheckedState; rows without
            // an item are skipped.
            var checkState = this.columns[index].CheckBoxInHeaderState;
            for (int rowIndex = 0; rowIndex < this.rows.Count; ++rowIndex)
            {
                if (this.rows[rowIndex].item == null)
                {
                    continue;
                }

                this.rows[rowIndex].item.CheckedState = checkState;
            }

            // The header-click event is raised after the items have been changed. The full
            // UpdateAllItems pass then refills the cells so they show the new states.
            this.bgCanvas.IsDirty = true;
            this.OnClickCheckBoxInHeaderRaise(index);
            this.UpdateAllItems(true);
        }

        /// <summary>
        /// The SwitchDisplayIndex
        /// </summary>
        /// <param name="column1">The column1<see cref="TableColumn" /></param>
        /// <param name="column2">The column2<see cref="TableColumn" /></param>
        /// <param name="prev">The prev<see cref="bool" /></param>
        protected virtual void SwitchDisplayIndex(TableColumn column1, TableColumn column2, bool prev)
        {
            // Nothing happens when either column is missing or both are the same column.
            if ((column1 == null) ||
                (column2 == null) ||
                (column1 == column2))
            {
                return;
            }

            // Rebuilds the display order from a copy of sortedColumns. column1 is removed and then
            // reinserted before column2 when prev is true, or after it otherwise. Finally every
            // DisplayIndex is renumbered from 0.
            var newColumnsDislpayValues = new List<TableColumn>();
            newColumnsDislpayValues.AddRange(this.sortedColumns.ToArray());

            newColumnsDislpayValues.Remove(column1);
            // Example: order A B C D, moving A after C. Removing A leaves B C D, IndexOf(C) is 1,
            // so A is inserted at 2 and the display indexes become B0 C1 A2 D3.
            newColumnsDislpayValues.Insert(newColumnsDislpayValues.IndexOf(column2) + (prev ? 0 : 1), column1);

            for (int i = 0; i < newColumnsDislpayValues.Count; ++i)
            {
                newColumnsDislpayValues[i].DisplayIndex = i;
            }

            // sortedColumns is refreshed only after all DisplayIndex values are rewritten. The
            // change handler receives the moved column's index.
            this.UpdateSortedColumns();
            this.bgCanvas.IsDirty = true;
            this.newSelectedColumnsChangedHandler?.Invoke(this, column1.index);
        }

        /// <summary>
        /// The ApplyNewColumnWidth
        /// </summary>
        /// <param name="ActiveColumnIndex">The ActiveColumnIndex<see cref="int" /></param>
        /// <param name="newW">The newW<see cref="double" /></param>
        /// <param name="change">The change<see cref="double" /></param>
        protected virtual void ApplyNewColumnWidth(int ActiveColumnIndex, double newW, double change)
        {
            // CorrectColumnsWidth finds the column through the ActiveColumnIndex property, not
            // this same-named parameter, so the two must refer to the same column, as they do when
            // called from OnMouseMove.
            this.tableColumns[ActiveColumnIndex].Width = newW;
            this.CorrectColumnsWidth(change);
            this.NewSelectedWidthChangedHandler?.Invoke(this, ActiveColumnIndex);
            this.bgCanvas.IsDirty = true;
        }

        /// <summary>
        /// The OnMouseUp
        /// </summary>
        /// <param name="e">The e<see cref="NativeMouseEventArgs" /></param>
        protected void OnMouseUp(NativeMouseEventArgs e)
        {
            // Commits the gesture started in OnMouseDown. Every path, including a swallowed
            // exception, ends in the finally block that resets the drag state.
            try
            {
                if (!this.ReadOnly && e.Button == NativeMouseButtons.Right)
                {
                    // right button
                    var zone = this.HitTest(e.Location);
                    // Screen coordinates are needed because the context menus are positioned
                    // globally.
                    var globalPoint = this.NativeControl.PointToScreen(e.X, e.Y);
                    // A right click on the header or the filter row opens the header context menu,
                    // if allowed.
                    if (zone.Zone == TableZone.Header || zone.Zone == TableZone.HeaderFilter)
                    {
                        if (this.AllowHeaderContextMenu)
                        {
                            this.HeaderContextMenu.Position = new Point(globalPoint.X, globalPoint.Y);
                            this.CallHeaderContextMenuReady(this.HeaderContextMenu);
                        }
                    }
                    else if (zone.Zone == TableZone.Table && this.MainContextMenu != null)
                    {
                        // If the clicked row is already selected, HandleMouseDown is told to keep
                        // the selection, so the menu acts on all selected rows. Otherwise the
                        // click selects that row the usual way before the menu is shown.
                        var supportsCellSelection = zone.Zone == TableZone.Table && zone.RowIndex != -1 && !zone.GroupedRow &&
                                                    this.itemIdsSelection.Contains(this.rows[zone.RowIndex].item.ItemId);
                        this.HandleMouseDown(zone, e, supportsCellSelection);
                        this.OnMouseDownFire();
                        this.ShowMainRendererMenu(new Point(globalPoint.X, globalPoint.Y));
                    }
                }

                // A left release counts as a header click only if the press was on the header, the
                // press never became a drag, no mode is active and a column is active.
                if (e.Button == NativeMouseButtons.Left && !this.alreadyHadMovementThisMouseDown && !this.ReadOnly &&
                    this.HitTest(this.movingColumnDownPoint).Zone == TableZone.Header && this.mode == TableMovingType.None && this.ActiveColumnIndex != -1)
                {
                    if (this.columns.Count > 0 && this.ActiveColumnIndex != -1 && this.tableColumns[this.ActiveColumnIndex].ShowCheckBoxInHeader &&
                        this.tableColumns[this.ActiveColumnIndex].CheckBoxInHeaderRect.Contains(e.Location))
                    {
                        // Toggles Checked and Unchecked; any other state becomes Checked. The new
                        // state is then pushed to all rows.
                        this.tableColumns[this.ActiveColumnIndex].CheckBoxInHeaderState =
                            this.tableColumns[this.ActiveColumnIndex].CheckBoxInHeaderState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;

                        this.ApplyCheckboxToAllItems(this.ActiveColumnIndex);
                    }
                    else if (this.AllowSorting && !this.LockSorting && (this.ActiveColumnIndex == -1 || this.columns[this.ActiveColumnIndex].UseSorting))
                    {
                        // Clicking the group column flips the group order. Clicking the current
                        // sort column flips its direction. Any other column becomes the sort
                        // column with the direction left as it is.
                        if (this.ActiveColumnIndex == this.fGroupIndex)
                        {
                            this.GroupAsc = !this.GroupAsc;
                        }
                        else
                        {
                            if (this.SortIndex == this.ActiveColumnIndex)
                            {
                                this.Asc = !this.Asc;
                            }
                            else
                            {
                                this.SortIndex = this.ActiveColumnIndex;
                            }
                        }

                        // The resort is queued on actionProcessor instead of being run inline.
                        actionProcessor.Push(this.Resort);
                    }
                }
                else if (this.mode == TableMovingType.ColumnMoving && this.ActiveColumnIndex != -1 && this.lastMoveTestInfo != null && this.lastMoveTestInfo.ColumnIndex != -1)
                {
                    // Ends a column drag. The target is the column under the last move, and it
                    // must differ from the dragged column and pass IsSwitchingColumnsValid.
                    if (this.lastMoveTestInfo.ColumnIndex != this.ActiveColumnIndex)
                    {
                        if (this.IsSwitchingColumnsValid(this.lastMoveTestInfo.ColumnIndex, this.ActiveColumnIndex))
                        {
                            bool end = false;
                            // end = true inserts before the target. If the target is directly
                            // right of the dragged column, it goes after. If it is directly left,
                            // it goes before. Otherwise the half of the target header the release
                            // is in decides: header left 200, width 80, release at 230 gives 30 <
                            // 40, so before; 250 gives after.
                            if (this.columns[this.lastMoveTestInfo.ColumnIndex].DisplayIndex - this.tableColumns[this.ActiveColumnIndex].DisplayIndex != 1)
                            {
                                if (this.columns[this.lastMoveTestInfo.ColumnIndex].DisplayIndex - this.tableColumns[this.ActiveColumnIndex].DisplayIndex == -1)
                                {
                                    end = true;
                                }
                                else
                                {
                                    if (e.X - this.tableColumns[this.lastMoveTestInfo.ColumnIndex].HeaderDisplayRect.Left <
                                        this.tableColumns[this.lastMoveTestInfo.ColumnIndex].HeaderDisplayRect.Width / 2)
                                    {
                                        end = true;
                                    }
                                }
                            }

                            this.SwitchDisplayIndex(this.columns[this.ActiveColumnIndex], this.tableColumns[this.lastMoveTestInfo.ColumnIndex], end);
                        }
                    }
                }
                else if (this.mode == TableMovingType.RowMoving && this.ActiveRowIndex != -1 && this.lastMoveTestInfo != null && this.lastMoveTestInfo.RowIndex != -1)
                {
                    // Ends a row drag. After the row is removed, inserting at the target index
                    // puts it at the target's old position. Example: A B C D, moving B onto D
                    // gives A C D B; moving D onto B gives A D B C.
                    if (this.ValidRowReordering(this.ActiveRowIndex, this.lastMoveTestInfo.RowIndex))
                    {
                        TableRow move = this.rows[this.ActiveRowIndex];
                        this.rows.Remove(move);

                        this.rows.Insert(this.lastMoveTestInfo.RowIndex, move);
                        // The sort column is cleared (-1) after a manual move.
                        this.SortIndex = -1;
                    }
                }

                return;
            }
            catch
            {
            }
            finally
            {
                // Runs after every release, including swallowed exceptions. It releases the mouse
                // capture taken in OnMouseDown, forgets the press info, returns to no mode, clears
                // both scroll-drag flags and requests a redraw.
                this.isColumnsFixing = false;
                this.NativeControl.ReleaseMouseCapture();
                this.LastMouseDownInfo = null;
                this.mode = TableMovingType.None;
                this.bgCanvas.IsDirty = true;
                this.isActiveScrollX = false;
                this.isActiveScrollY = false;
            }
        }

        /// <summary>
        /// The ValidRowReordering
        /// </summary>
        /// <param name="fromIndex">The fromIndex<see cref="int" /></param>
        /// <param name="toIndex">The toIndex<see cref="int" /></param>
        /// <returns>The <see cref="bool" /></returns>
        private bool ValidRowReordering(int fromIndex, int toIndex)
        {
            // Both indices must lie within the row list. When grouping is active, neither row may
            // be a group header and both rows must have the same group value. Any exception counts
            // as invalid.
            try
            {
                if (fromIndex < 0 || toIndex < 0)
                {
                    return false;
                }

                if (fromIndex >= this.rows.Count || toIndex >= this.rows.Count)
                {
                    return false;
                }

                if (this.GroupIndex != -1)
                {
                    if (this.rows[fromIndex] is TableGroupRow || this.rows[toIndex] is TableGroupRow)
                    {
                        return false;
                    }
                    else
                    {
                        // The group value is read as an integer when the group column compares as
                        // Int.
                        var intGroup = this.ColumnDefinitions[this.fGroupIndex].ColumnType == TableComparingType.Int;
                        if (this.GetGroupValueByRow(this.rows[fromIndex], intGroup) != this.GetGroupValueByRow(this.rows[toIndex], intGroup))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the TableSelectionType
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TableSelectionType TableSelectionType
        {
            // Hidden from designer serialization, so the designer does not write it out.
            get => this.tableSelectionType;
            set => this.tableSelectionType = value;
        }

        /// <summary>
        /// The OnMouseDownFire
        /// </summary>
        private void OnMouseDownFire()
        {
            // The right-click handler is invoked with null event data. It is called after both a
            // left-click selection and the right-click menu selection.
            this.rightClickHandler?.Invoke(this, null);
        }

        /// <summary>
        /// The OnMouseDown
        /// </summary>
        /// <param name="e">The e<see cref="NativeMouseEventArgs" /></param>
        protected void OnMouseDown(NativeMouseEventArgs e)
        {
            // Only single clicks are handled; a second click of a double click returns here with
            // no state change.
            if (e.Clicks != 1)
            {
                return;
            }

            // A middle press while a column is being dragged is ignored, so the drag state
            // survives.
            if (this.mode == TableMovingType.ColumnMoving)
            {
                if (e.Button == NativeMouseButtons.Middle)
                {
                    return;
                }
            }

            // Reset on each press so that OnMouseMove can promote this press into column moving
            // once.
            this.alreadyHadMovementThisMouseDown = false;

            try
            {
                this.movingColumnDownPoint = e.Location;
                // The last move position starts at the press point, so the first move delta is
                // measured from the press.
                this.mouseMoveLocation = this.movingColumnDownPoint;
                var newHitTest = this.HitTest(e.Location);
                this.LastMouseDownInfo = newHitTest;

                this.ActiveColumnIndex = newHitTest.ColumnIndex;
                this.ActiveRowIndex = newHitTest.RowIndex;
                this.IsButtonEditItem = false;

                // An editable table ignores right presses here; they are handled in OnMouseUp. A
                // read-only table processes right presses like other buttons.
                if (this.ReadOnly || e.Button != NativeMouseButtons.Right)
                {
                    switch (newHitTest.Zone)
                    {
                        case TableZone.VerticalScrollActiveZone:
                            // Grabbing the vertical thumb sets the shift that OnMouseMove adds to
                            // its mapped position and captures the mouse. isActiveScrollY keeps
                            // the scrollbar from fading during the drag.
                            this.isActiveScrollY = true;
                            this.mode = TableMovingType.VerticalScroll;
                            this.movingColumnShift = this.currentScroll - (this.vertMaximum * e.Y / (this.yDice - MOVINGTABLEITEMWIDTH));
                            this.NativeControl.CaptureMouse();
                            break;
                        case TableZone.TopScrollButton:
                        case TableZone.BottomScrollButton:
                        {
                            // The arrow buttons scroll by one step, through the same validation
                            // and sticking-row update as a drag.
                            int newScroll = newHitTest.Zone == TableZone.TopScrollButton ? this.currentScroll - 1 : this.currentScroll + 1;
                            if (this.IsValidScrollY(ref newScroll))
                            {
                                if (this.UseSticking)
                                {
                                    this.SetStickingRows(newScroll);
                                }

                                this.currentScroll = newScroll;
                                this.bgCanvas.IsDirty = true;
                            }
                        }
                            break;
                        case TableZone.VerticalScroll:
                        {
                            // A track click jumps to the proportional position over yDice, clamped
                            // to between 0 and vertMaximum - vertPageSize. Example: vertMaximum
                            // 200, page 20, yDice 400, y 390 gives 195, which becomes 180. The
                            // drag mode then starts, so a held button keeps scrolling.
                            var yValue = (this.vertMaximum * e.Y) / this.yDice;
                            if (yValue < 0)
                            {
                                yValue = 0;
                            }
                            else if (yValue + this.vertPageSize >= this.vertMaximum)
                            {
                                yValue = this.vertMaximum - this.vertPageSize;
                            }

                            if (this.IsValidScrollY(ref yValue))
                            {
                                if (this.UseSticking)
                                {
                                    this.SetStickingRows(yValue);
                                }

                                this.currentScroll = yValue;
                                this.bgCanvas.IsDirty = true;
                            }

                            this.mode = TableMovingType.VerticalScroll;
                            this.movingColumnShift = this.currentScroll - (this.vertMaximum * e.Y / (this.yDice - MOVINGTABLEITEMWIDTH));
                        }
                            break;
                        case TableZone.HorizontalScrollActiveZone:
                            // Grabbing the horizontal thumb; OnMouseMove then scrolls by each move
                            // delta.
                            this.isActiveScrollX = true;
                            this.mode = TableMovingType.HorizontalScroll;
                            this.NativeControl.CaptureMouse();
                            break;
                        case TableZone.HorizontalScroll:
                            // A horizontal track click scrolls by the distance from the thumb's
                            // right edge, minus the page size times stepSize0.
                            this.ContentHorizontalScroll(e.Location.X - this.scrollBarRect.Right - (int)(this.horizPageSize * this.stepSize0));
                            break;
                        default:
                        {
                            // A press on a resize line starts ColumnResize with the original width
                            // held in movingColumnShift. Under Autosize the group column is
                            // excluded.
                            if (!this.ReadOnly && this.AllowColumnsResizing)
                            {
                                if (newHitTest.Zone == TableZone.HeaderGrid || this.resizeColumnType == TableResizeColumnType.Grid && newHitTest.Zone == TableZone.Grid)
                                {
                                    if (this.IsResizingColumnAllowed(newHitTest.ColumnIndex) && (this.groupIndex != newHitTest.ColumnIndex || !this.Autosize))
                                    {
                                        this.mode = TableMovingType.ColumnResize;
                                        this.ActiveColumnIndex = newHitTest.ColumnIndex;

                                        if (this.ActiveColumnIndex != -1)
                                        {
                                            this.movingColumnShift = this.tableColumns[this.ActiveColumnIndex].Width;
                                        }

                                        this.NativeControl.CaptureMouse();
                                    }

                                    // This break leaves the switch even when resizing is refused,
                                    // so a press on a resize line never selects, sorts or filters.
                                    break;
                                }
                            }

                            if (!this.ReadOnly && newHitTest.Zone == TableZone.HeaderFilter && !this.LockFilter && this.AllowFilter)
                            {
                                var globalPoint = this.NativeControl.PointToScreen(e.X, e.Y);
                                // The filter menu is opened at the screen point of the press.
                                this.tableColumns[newHitTest.ColumnIndex].ShowFilterMenu(new Point(globalPoint.X, globalPoint.Y));
                            }
                            else if (this.AllowSorting && newHitTest.ColumnIndex != -1 && e.Button == NativeMouseButtons.Left && this.tableColumns[newHitTest.ColumnIndex].SortingRect.Contains(e.X, e.Y))
                            {
                                // A press on the sort glyph only sets isColumnsFixing and redraws.
                                // The sort itself changes on release in OnMouseUp, and
                                // isColumnsFixing is cleared there.
                                this.isColumnsFixing = true;
                                this.bgCanvas.IsDirty = true;
                            }
                            else
                            {
                                // Any other press is a selection or edit. A read-only table stops
                                // before capturing the mouse.
                                this.mode = TableMovingType.None;

                                if (this.ReadOnly)
                                {
                                    return;
                                }

                                this.NativeControl.CaptureMouse();
                                this.HandleMouseDown(newHitTest, e);
                                this.bgCanvas.IsDirty = true;
                                this.OnMouseDownFire();
                            }
                        }

                            break;
                    }
                }
            }

            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// The HandleMouseDown
        /// </summary>
        /// <param name="newHitTest">The newHitTest<see cref="TableHitTestInfo" /></param>
        /// <param name="e">The e<see cref="NativeMouseEventArgs" /></param>
        /// <param name="selectMultiRow">The selectMultiRow<see cref="bool" /></param>
        private void HandleMouseDown(TableHitTestInfo newHitTest, NativeMouseEventArgs e, bool selectMultiRow = false)
        {
            // A press outside any row (RowIndex -1) falls to the last branch and clears the
            // selection.
            if (newHitTest.RowIndex != -1)
            {
                // A group row gets group handling only when groups can be collapsed; otherwise it
                // is treated like an ordinary row below.
                if (this.rows[newHitTest.RowIndex] is TableGroupRow row && this.AllowCollapseGroupRows)
                {
                    TableEditingInfo editingInfo = null;
                    // A left press on a group-row column with editing info starts a group-row
                    // edit. An optional validator can reject the edit, and the press then acts as
                    // a normal group-row click.
                    bool startEditGroupRow = e.Button == NativeMouseButtons.Left && this.GroupRowCellsEditingInfo.TryGetValue(newHitTest.ColumnIndex, out editingInfo);
                    if (startEditGroupRow && this._validSelectGroupRowFunction != null)
                    {
                        if (!this._validSelectGroupRowFunction(row, newHitTest.ColumnIndex))
                        {
                            startEditGroupRow = false;
                        }
                    }

                    if (startEditGroupRow)
                    {
                        this.BeginEditGroupRow(editingInfo, newHitTest.ColumnIndex, row);
                        return;
                    }
                    else
                    {
                        // Group-row clicks reset the selection unless the mode is AlwaysSelect.
                        if (this.TableSelectionType != TableSelectionType.AlwaysSelect)
                        {
                            this.itemIdsSelection.Clear();
                        }

                        TableGroupRow thisrow = (TableGroupRow)this.rows[newHitTest.RowIndex];

                        if (e.Button == NativeMouseButtons.Right)
                        {
                            // A right click selects every child row of the group, except in
                            // single-line mode.
                            if (this.TableSelectionType != TableSelectionType.OnlyOneSelectedLine)
                            {
                                foreach (var item in thisrow.ChildRows)
                                {
                                    this.SelectRow(item.item.ItemId);
                                }
                            }
                        }
                        else
                        {
                            // Ctrl-click collapses all groups when this one is expanded and
                            // expands all otherwise; a plain click toggles only this group.
                            if (this.NativeControl.ModifierKeys == NativeModifierKeys.Control)
                            {
                                if (thisrow.Expanded)
                                {
                                    this.CollapseAll();
                                }
                                else
                                {
                                    this.ExpandAll();
                                }
                            }
                            else
                            {
                                thisrow.Toggle();
                            }
                        }

                        // CheckCurrentScrollBar is set as the before-redraw callback, since
                        // expanding or collapsing changes the number of rows shown.
                        this.OnWindowsControlBeforeRedraw = this.CheckCurrentScrollBar;
                    }
                }
                else
                {
                    if (this.rows[newHitTest.RowIndex].Selectable)
                    {
                        // In this mode a plain click, or any click in single-line mode, clears the
                        // selection unless the clicked row is the only selected one. That row is
                        // kept so the Contains branch below removes it, which means clicking the
                        // sole selected row unselects it.
                        if (this.uncheckCheckedLineByClickOnIt)
                        {
                            var singleCheckedSelection = newHitTest.RowIndex >= 0 && this.rows[newHitTest.RowIndex].item != null && this.itemIdsSelection.Contains(this.rows[newHitTest.RowIndex].item.ItemId);

                            var onlyOneSelectionMode = this.TableSelectionType == TableSelectionType.OnlyOneSelectedLine;
                            // ModifierKeys is compared for exact equality, so Ctrl+Shift counts as
                            // neither modifier. && binds tighter than ||.
                            if (this.NativeControl.ModifierKeys != NativeModifierKeys.Control &&
                                this.NativeControl.ModifierKeys != NativeModifierKeys.Shift ||
                                onlyOneSelectionMode)
                            {
                                if (this.itemIdsSelection.Count > 1 || !singleCheckedSelection)
                                {
                                    this.itemIdsSelection.Clear();
                                }
                            }
                        }
                        else if (this.NativeControl.ModifierKeys != NativeModifierKeys.Control &&
                                 this.NativeControl.ModifierKeys != NativeModifierKeys.Shift ||
                                 this.TableSelectionType == TableSelectionType.OnlyOneSelectedLine)
                        {
                            // selectMultiRow, passed by the right-click path for an already
                            // selected row, keeps the existing selection.
                            if (!selectMultiRow)
                            {
                                this.itemIdsSelection.Clear();
                            }
                        }

                        if (this.NativeControl.ModifierKeys == NativeModifierKeys.Shift && this.itemIdsSelection.Count > 0)
                        {
                            // Shift-click selects a range. The anchor is the first selected item,
                            // found through groupedRows and then in rows, and a missing anchor
                            // skips the range step.
                            int idLast = this.rows.IndexOf(this.groupedRows[this.itemIdsSelection[0]]);

                            if (idLast != -1)
                            {
                                this.itemIdsSelection.Clear();
                                int index = newHitTest.RowIndex;
                                // The walk starts at the anchor and stops after the clicked row,
                                // so both ends are included. Example: anchor 2, click 5 adds
                                // 2,3,4,5; anchor 5, click 2 adds 5,4,3,2. Only visible,
                                // selectable, non-filtered rows with an item are added, and the
                                // anchor stays first.
                                var step = index >= idLast ? 1 : -1;
                                while (index + step != idLast)
                                {
                                    if (this.rows[idLast].item != null && this.rows[idLast].Visible && this.rows[idLast].Selectable && this.rows[idLast].VisibleByGrouping && this.rows[idLast].VisibleBySearching)
                                    {
                                        this.itemIdsSelection.Add(this.rows[idLast].item.ItemId);
                                    }

                                    idLast += step;
                                }
                            }
                        }
                        else if (this.itemIdsSelection.Contains(this.rows[newHitTest.RowIndex].item.ItemId))
                        {
                            // Without Shift, a click toggles the item in or out of the selection.
                            // A right click from the menu path never removes it.
                            if (!selectMultiRow)
                            {
                                this.itemIdsSelection.Remove(this.rows[newHitTest.RowIndex].item.ItemId);
                            }
                        }
                        else
                        {
                            this.itemIdsSelection.Add(this.rows[newHitTest.RowIndex].item.ItemId);
                        }

                        // The cell-click event is raised before any edit begins, for every click
                        // on a selectable row, including clicks with no column.
                        this.newTableCellClicked?.Invoke(this, newHitTest.ColumnIndex, newHitTest.RowIndex);
                        if (newHitTest.ColumnIndex != -1 && e.Button == NativeMouseButtons.Left)
                        {
                            var cell = this.rows[newHitTest.RowIndex].cells[newHitTest.ColumnIndex];
                            // A left click on an editable cell of a visible column starts editing.
                            // The active editing zone is picked from the click point first.
                            if (!this.ReadOnly && !cell.ReadOnly && cell.QuickTableEditingInfo != null && this.columns[newHitTest.ColumnIndex].visible)
                            {
                                var pt = new Point(e.X, e.Y);
                                var zone = cell.QuickTableEditingInfo.GetZone(pt);
                                cell.QuickTableEditingInfo.ActiveZone = zone;
                                this.BeginEdit(cell.QuickTableEditingInfo, cell, this.rows[newHitTest.RowIndex]);
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                // A click below or outside the rows clears the selection unless the mode is
                // AlwaysSelect.
                if (this.TableSelectionType != TableSelectionType.AlwaysSelect)
                {
                    this.itemIdsSelection.Clear();
                }
            }
        }
    }
}
