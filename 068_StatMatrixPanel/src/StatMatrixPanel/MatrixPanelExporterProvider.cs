/*
 * Turns the correlation matrix model into export data in three shapes: column and row cell lists
 * sent through ExportColumnAdded, a flat list of styled cells, and a symbol table for the platform
 * exporter. The model's ColumnAdded event and RaiseAllColumns both feed ExportColumnAdded.
 * ThemeManager supplies the styles, and its ThemeChanged is passed on as ValuesPositionChanged.
 * The selected values-position label decides which cell states GetCells keeps and which
 * GetExporterData blanks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CorrelationMatrixPanel;
using MatrixModel = StatMatrixPanel.ObjectStrategy.CorrelationFunction;
using Style = CorrelationMatrixPanel.CellStyleData;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Exporting;

namespace StatMatrixPanel
{
    internal sealed partial class MatrixPanelExporterProvider
    {
        /// <summary>
        /// Entry 0 is the upper-triangle label, 1 the lower and 2 all values. The filters compare
        /// only against entries 0 and 1 by string equality, so any other label, entry 2 included,
        /// applies no state filter.
        /// </summary>
        public static readonly string[] MatrixValuesPositions =
        {
            Strings.UpperTriangleValues(),
            Strings.LowerTriangleValues(),
            Strings.AllValues()
        };

        private readonly MatrixModel matrix;
        private readonly ThemeManager themeManager;
        private string matrixValuesPosition;

        internal event Action<ExportColumn, ExportRow, string> ExportColumnAdded;
        internal event EventHandler ValuesPositionChanged;

        /// <summary>
        /// Every assignment raises ValuesPositionChanged, even when the value is unchanged.
        /// </summary>
        public string MatrixValuesPosition
        {
            get { return matrixValuesPosition; }
            set
            {
                matrixValuesPosition = value;
                ValuesPositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public MatrixPanelExporterProvider(MatrixModel matrix, ThemeManager themeManager)
        {
            this.matrix = matrix;
            this.themeManager = themeManager;

            this.matrix.ColumnAdded += Add;

            this.themeManager.ThemeChanged += SeriesInvokeAreaChange;

            matrixValuesPosition = MatrixValuesPositions[1];
        }

        /// <summary>
        /// Listeners of ValuesPositionChanged also hear of theme changes, with the theme manager as
        /// sender and its ThemeChangedEventArgs.
        /// </summary>
        private void SeriesInvokeAreaChange(object o, EventArgs args)
        {
            ValuesPositionChanged.Invoke(o, args);
        }

        /// <summary>
        /// Builds the new symbol's column from all of its cells. Its row is built by finding, in
        /// every column, the cell whose slave symbol has this name, and the row cell's RowIndex is
        /// that cell's position in its own column.
        /// </summary>
        private void Add(string name)
        {
            var column = matrix.Columns.Find(x => x.Name == name);
            var columnIndex = matrix.Columns.IndexOf(column);
            var excelColumn = new ExportColumn(name, themeManager.GetHeaderStyle());
            var excelRow = new ExportRow(name, themeManager.GetHeaderStyle());

            // These cells carry position and state only, while Text, TooltipText and Style stay
            // unset.
            for (int i = 0; i < column.Cells.Count; i++)
                excelColumn.Cells.Add(new ExportCell()
                {
                    RowIndex = i,
                    ColumnIndex = columnIndex,
                    Type = column.Cells[i].State,
                });

            for (int i = 0; i < matrix.Columns.Count; i++)
            {
                Predicate<Cell> findCondition = c => c.SlaveHistoricalData.Symbol.Name == name;
                var cell = matrix.Columns[i].Cells.Find(findCondition);
                var cellIndex = matrix.Columns[i].Cells.IndexOf(cell);

                excelRow.Cells.Add(new ExportCell()
                {
                    RowIndex = cellIndex,
                    ColumnIndex = i,
                    Type = cell.State,
                });
            }

            ExportColumnAdded?.Invoke(excelColumn, excelRow, MatrixValuesPosition);
        }

        /// <summary>
        /// Sends one event per column, in order. Column i sends its first i + 1 cells and a row
        /// built from the first i + 1 columns. For example, for i = 2 the column holds rows 0 to 2
        /// and the row holds cells from columns 0 to 2.
        /// </summary>
        internal void RaiseAllColumns()
        {
            for (int i = 0; i < matrix.Columns.Count; i++)
            {
                var column = matrix.Columns[i];
                var excelColumn = new ExportColumn(column.Symbol.Name, themeManager.GetHeaderStyle());
                var excelRow = new ExportRow(column.Symbol.Name, themeManager.GetHeaderStyle());

                for (int j = 0; j < i + 1; j++)
                    excelColumn.Cells.Add(new ExportCell()
                    {
                        RowIndex = j,
                        ColumnIndex = i,
                        Type = column.Cells[j].State,
                    });

                var columns = matrix.Columns.Take(i + 1).ToList();

                for (int j = 0; j < columns.Count; j++)
                {
                    Predicate<Cell> findCondition = c => c.SlaveHistoricalData.Symbol.Name == column.Symbol.Name;
                    var cell = columns[j].Cells.Find(findCondition);
                    var cellIndex = columns[j].Cells.IndexOf(cell);

                    excelRow.Cells.Add(new ExportCell()
                    {
                        RowIndex = cellIndex,
                        ColumnIndex = j,
                        Type = cell.State,
                    });
                }

                ExportColumnAdded?.Invoke(excelColumn, excelRow, MatrixValuesPosition);
            }
        }

        /// <summary>
        /// Returns a new list that skips diagonal cells. The upper-triangle label keeps only
        /// Dublicate cells, the lower-triangle label keeps only Lowercase cells, and any other
        /// label keeps the rest. Style follows the value's heatmap level, and the tooltip is
        /// localized in the panel's group.
        /// </summary>
        internal IEnumerable<ExportCell> GetCells()
        {
            var cells = new List<ExportCell>();

            foreach (var col in matrix.Columns)
            {
                foreach (var cell in col.Cells)
                {
                    if (cell.State == CellState.Diagonal)
                        continue;

                    if (MatrixValuesPosition == MatrixValuesPositions[0] && cell.State != CellState.Dublicate)
                        continue;

                    if (MatrixValuesPosition == MatrixValuesPositions[1] && cell.State != CellState.Lowercase)
                        continue;

                    cells.Add(new ExportCell()
                    {
                        ColumnIndex = matrix.Columns.IndexOf(col),
                        RowIndex = col.Cells.IndexOf(cell),
                        Style = themeManager.GetCellStyle(cell.Value),
                        Text = cell.Value.ToString(),
                        TooltipText = TradingPlatform.BusinessLayer.loc._(cell.TooltipText, null, Strings.LocalizationGroup()),
                        Type = cell.State,
                    });
                }
            }

            return cells;
        }

        /// <summary>
        /// The first column holds symbols, and each further column is headed by a matrix column's
        /// symbol. Row i is matrix column i: its symbol, then that column's cell values in order,
        /// with no diagonal skip.
        /// </summary>
        internal ExporterData GetExporterData()
        {
            var exporterData = new ExporterData();

            exporterData.Columns.Add(new ExporterColumn()
            {
                Header = Strings.SymbolHeader(),
                Visible = true,
                ColumnValueType = ColumnValueType.Unknown,
            });

            foreach (var column in matrix.Columns)
                exporterData.Columns.Add(new ExporterColumn()
                {
                    Header = column.Symbol.Name,
                    Visible = true,
                    ColumnValueType = ColumnValueType.Unknown,
                });

            for (int i = 0; i < matrix.Columns.Count; i++)
            {
                var row = new ExporterRow();

                // Value keeps the symbol object, while FormattedValue holds its name.
                row.Cells.Add(new ExporterCell()
                {
                    Value = matrix.Columns[i].Symbol,
                    FormattedValue = matrix.Columns[i].Symbol.Name,
                });

                for (int j = 0; j < matrix.Columns[i].Cells.Count; j++)
                {
                    var cell = matrix.Columns[i].Cells[j];

                    var exportCell = new ExporterCell()
                    {
                        Value = cell.Value,
                        FormattedValue = cell.Value.ToString(),
                    };

                    // Cells matching the selected label are written empty. The upper-triangle
                    // label blanks Dublicate cells, the lower-triangle label blanks Lowercase
                    // cells, and any other label writes every value.
                    if (((MatrixValuesPosition == MatrixValuesPositions[0] && cell.State == CellState.Dublicate) ||
                        (MatrixValuesPosition == MatrixValuesPositions[1] && cell.State == CellState.Lowercase)))
                    {
                        exportCell.Value = string.Empty;
                        exportCell.FormattedValue = string.Empty;
                    }

                    row.Cells.Add(exportCell);
                }

                exporterData.Rows.Add(row);
            }

            return exporterData;
        }
    }
}
