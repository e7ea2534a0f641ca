// Stand-in for the trading platform's API: the other half of folder 042's partial Table (its fields, constructor, rows
// and drawing): a plain grid that draws a header and one line per row from its items' cells.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.ScrollBar;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table : Renderer
    {
        public const int RowHeight = 20;

        protected readonly List<TableColumn> tableColumns = new List<TableColumn>();
        protected List<TableColumn> sortedColumns = new List<TableColumn>();
        protected readonly List<TableRow> rows = new List<TableRow>();
        protected readonly BufferedGraphic bgCanvas;
        private bool suspendDrawing;

        public Table(IRenderingNativeControl native, ClipboardManager clipboardManager = null)
            : base(native)
        {
            this.ClipboardManager = clipboardManager;
            this.bgCanvas = new BufferedGraphic(this.Draw, base.Refresh, native.DisposeImage, native.IsDisplayed, BufferedGraphicRequiredThreadType.RenderingThread);
            this.SubscribeMouse(native);
            this.OnResize();
        }

        public ClipboardManager ClipboardManager { get; }

        /// <summary>Columns in the order they were made.</summary>
        public List<TableColumn> columns => this.tableColumns;

        public List<TableRow> RowsArray => this.rows;

        public TableColumnDefinition[] ColumnDefinitions => this.tableColumns.Select(c => c.Definition).ToArray();

        /// <summary>Each column's width, visibility and place, saved under the column's name.</summary>
        public IList<SettingItem> Settings
        {
            get => this.tableColumns.Select(c => (SettingItem)new SettingItemString(c.HeaderText, FormattableString.Invariant($"{c.Width};{c.visible};{c.DisplayIndex}"))).ToList();
            set
            {
                foreach (var item in value ?? new List<SettingItem>())
                {
                    var column = this.tableColumns.FirstOrDefault(c => c.HeaderText == item.Name);
                    string[] parts = item.Value?.ToString().Split(';');
                    if (column == null || parts?.Length != 3)
                        continue;
                    column.Width = double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
                    column.visible = bool.Parse(parts[1]);
                    column.DisplayIndex = int.Parse(parts[2]);
                }
                this.sortedColumns = this.tableColumns.OrderBy(c => c.DisplayIndex).ToList();
                this.Redraw();
            }
        }

        public string NoDataMessage { get; set; }

        public List<TableItem> SelectedItems { get { lock (this.rows) return this.rows.Where(r => r.Selected && r.item != null).Select(r => r.item).ToList(); } }

        public bool SuspendDrawing
        {
            get => this.suspendDrawing;
            set
            {
                this.suspendDrawing = value;
                if (!value)
                    this.Redraw();
            }
        }

        public event EventHandler SelectionChanged;

        /// <summary>Adds a row for the item; the first item gives the table its columns.</summary>
        public TableRow AddItem(TableItem item)
        {
            if (this.tableColumns.Count == 0)
            {
                foreach (var definition in item.ColumnsDefinition)
                    this.tableColumns.Add(new TableColumn(this.tableColumns.Count, definition));
                this.sortedColumns = this.tableColumns.ToList();
            }
            if (item.Hidden)
                return null;
            item.Table = this;
            var row = new TableRow(item);
            lock (this.rows)
            {
                this.rows.Add(row);
                if (this.RowsLimit > 0 && this.rows.Count > this.RowsLimit)
                    this.rows.RemoveAt(0);
            }
            this.Redraw();
            return row;
        }

        public void RemoveItem(TableItem item)
        {
            lock (this.rows)
                this.rows.RemoveAll(r => r.item == item);
            this.Redraw();
        }

        public void ClearAll()
        {
            lock (this.rows)
                this.rows.Clear();
            this.Redraw();
        }

        public void SelectRow(TableRow row, bool addToSelection = false)
        {
            foreach (var r in this.rows)
                r.Selected = r == row || addToSelection && r.Selected;
            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
            this.Redraw();
        }

        /// <summary>Repaints the table.</summary>
        public void Redraw()
        {
            if (!this.suspendDrawing)
                this.bgCanvas.IsDirty = true;
        }

        public override void OnResize()
        {
            this.bgCanvas.Resize(this.Bounds.Width, this.Bounds.Height);
            this.Redraw();
        }

        public override nint Render() => this.bgCanvas.CurrentImage;

        private void Draw(Graphics graphics)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            var font = Resources.Fonts.TableDefault;
            graphics.Clear(theme.SecondaryBackColor);
            using var text = new SolidBrush(theme.PrimaryTextColor);
            using var header = new SolidBrush(theme.MiddleBackColor);
            using var selected = new SolidBrush(theme.AccentColor);
            var visibleColumns = this.sortedColumns.Where(c => c.visible && !c.Hidden).ToList();
            var beforeRedraw = this.OnWindowsControlBeforeRedraw;
            this.OnWindowsControlBeforeRedraw = null;
            beforeRedraw?.Invoke();
            this.LayoutColumns();

            graphics.FillRectangle(header, 0, 0, this.Bounds.Width, RowHeight);
            foreach (var column in visibleColumns)
                graphics.DrawString(column.HeaderText, font, text, new RectangleF(column.HeaderDisplayRect.X + 2, 3, (float)column.Width - 4, RowHeight - 3));

            if (this.rows.Count == 0 && !string.IsNullOrEmpty(this.NoDataMessage))
                graphics.DrawString(this.NoDataMessage, font, text, 4, RowHeight + 4);

            int y = RowHeight;
            foreach (var row in this.VisibleRows.Skip(this.currentScroll))
            {
                if (row.Selected)
                    graphics.FillRectangle(selected, 0, y, this.Bounds.Width, RowHeight);
                row.DisplayRectangle = new Rectangle(0, y, this.Bounds.Width, RowHeight);
                foreach (var column in visibleColumns.Where(c => c.Index < row.Cells.Count))
                    row.Cells[column.Index].DisplayRectangle = new Rectangle(column.HeaderDisplayRect.X, y, (int)column.Width, RowHeight);
                this.PaintRow?.Invoke(graphics, row, false);
                bool first = true;
                foreach (var column in visibleColumns)
                {
                    string cell = column.Index < row.Cells.Count ? row.Cells[column.Index].ToString() : row is TableGroupRow && first ? row.ToString() : string.Empty;
                    if (!this.DrawnByColumnRenderer(graphics, row, column, y, font, text))
                        graphics.DrawString(cell, font, text, new RectangleF(column.HeaderDisplayRect.X + 2, y + 3, (float)column.Width - 4, RowHeight - 3));
                    first = false;
                }
                y += RowHeight;
            }
            if (this.HasVerticalScroll)
                DrawScrollBar.DrawVerticalScroll(graphics, this.scrollBarRect, DrawScrollBar.ScrollState.Normal, this.scrollBar.CurrentScrollTransparency);
        }
    }
}
