/*
 * Keeps a square matrix of correlation cells, one column per symbol, and fills it from each
 * symbol's price history. Histories arrive through AddHistoricalData, which either adds a column
 * or swaps the history into an existing one; RemoveSymbol, ReplaceColumns and Clear reshape the
 * same Columns list. In the matrix, Columns[i].Cells[j] pairs symbol i as primary with symbol j as
 * slave. Cells with j < i are Working, j == i is the Diagonal, and j > i are Dublicate.
 * CalculateAsync aligns closes per Working cell, runs the chosen algorithm, then mirrors each
 * result into its Dublicate twin. Cancel stops a running pass and arms a fresh token for the next
 * one.
 */
using StatMatrixPanel.Core;
using StatMatrixPanel.Core.Algorithm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using CorrelationMatrixPanel;
using CorrelationColumn = CorrelationMatrixPanel.CorrelationMatrixPanelItem;
using PearsonAlgorithm = CorrelationMatrixPanel.CorrelationAlgorithm;
using static CorrelationMatrixPanel.Cell;

namespace StatMatrixPanel.ObjectStrategy
{
    internal sealed partial class CorrelationFunction
    {
        private const string
            EmptyText = "";
        private const string
            RemoveSymbolText = "Remove symbol", NoDataText = "No data available.", DisconnectedText
                = "One or both of the symbols are disconnected.";
        /// <summary>
        /// Supplies the Algorithm, TimeFrame and Range read during calculation.
        /// </summary>
        private readonly CorrelationParams correlationParams;
        /// <summary>
        /// One history per symbol; a symbol already in this list counts as a repeat and goes to
        /// UpdateColumn instead of adding a column.
        /// </summary>
        private readonly List<HistoricalData> historicalDatas;
        /// <summary>
        /// Replaced by Cancel, so each calculation reads the token that is current when it starts.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private List<CorrelationColumn> columns;
        private MatrixStatus status;
        /// <summary>
        /// Raised with the symbol name after AddColumn appends a new column.
        /// </summary>
        private Action<string> columnAdded;
        internal List<CorrelationColumn> Columns { get => columns; private set => columns= value; }
        public MatrixStatus Status { get => status; private set => status = value; }
        internal event Action<string> ColumnAdded
        {
            add => columnAdded += value;
            remove => columnAdded -= value;
        }
        public CorrelationFunction(CorrelationParams correlationParams)
        {
            this.cancellationTokenSource = new CancellationTokenSource();
            this.correlationParams = correlationParams;
            this.historicalDatas = new List<HistoricalData>();
            this.Columns = new List<CorrelationColumn>();
        }

        /// <summary>
        /// Rebuilds the cell layout for a new column order by appending cells to each passed
        /// column. For every pair (i, j) it looks up the old cell whose primary is column i and
        /// slave is column j, then re-labels it Working below the diagonal and Dublicate above.
        /// Diagonal cells keep their state. Position j matches index j only if the passed columns
        /// start with empty Cells lists. The new list then becomes Columns.
        /// </summary>
        internal void ReplaceColumns(List<CorrelationColumn> columns)
        {
            for (int i = 0; i < columns.Count; i++)
            {
                var column = Columns.Find(n => n.Id == columns[i].Id);
                for (int j = 0; j < columns.Count; j++)
                {
                    var item = column.Cells.Find(n => n.PrimaryHistoricalData.Symbol.Id == columns[i].Id && n.SlaveHistoricalData.Symbol.Id == columns[j].Id);
                    if (i != j)
                        item.State = i > j ? CellState.Working : CellState.Dublicate;
                    columns[i].Cells.Add(item);
                }
            }
            Columns = columns;
        }

        /// <summary>
        /// A symbol already seen (CompareTo == 0) updates its column in place, so the matrix never
        /// gains a second column for it.
        /// </summary>
        internal void AddHistoricalData(HistoricalData historicalData)
        {
            if (historicalDatas.Exists(n => n.Symbol.CompareTo(historicalData.Symbol) == 0))
            {
                this.UpdateColumn(historicalData);
                return;
            }
            this.historicalDatas.Add(historicalData);
            this.AddColumn(historicalData);
        }
        /// <summary>
        /// Given n existing columns, the new column gets n Working cells against them, one per
        /// existing column, plus a Diagonal at index n. Each existing column gets a Dublicate at
        /// index n, so the square layout holds.
        /// </summary>
        private void AddColumn(HistoricalData historicalData)
        {
            CorrelationColumn newColumn = new CorrelationColumn(historicalData.Symbol);
            foreach (var column in Columns)
            {
                // An existing column's first cell always has that column's own history as primary:
                // for the first column it is the diagonal, for later ones a Working cell.
                HistoricalData historicalData1 = column.Cells.First().PrimaryHistoricalData;
                newColumn.Cells.Add(new Cell
                {
                    PrimaryHistoricalData = historicalData,
                    SlaveHistoricalData = historicalData1,
                    State = CellState.Working,
                });
                column.Cells.Add(new Cell
                {
                    PrimaryHistoricalData = historicalData1,
                    SlaveHistoricalData = historicalData,
                    State = CellState.Dublicate
                });
            }
            // The diagonal pairs the symbol with itself and is fixed at 1, so calculation skips
            // it.
            newColumn.Cells.Add(new Cell
            {
                PrimaryHistoricalData = historicalData,
                SlaveHistoricalData= historicalData,
                State = CellState.Diagonal,
                TooltipText = Localization.Texts.DiagonalTooltip(),
                Value = 1
            });
            this.Columns.Add(newColumn);
            this.columnAdded?.Invoke(newColumn.Symbol.Name);
        }
        /// <summary>
        /// The column's index equals its symbol's index, so every column's cell at that index has
        /// this symbol as slave. That includes the column's own diagonal, which gets both sides
        /// replaced.
        /// </summary>
        private void UpdateColumn(HistoricalData historicalData)
        {
            var column = Columns.First(n => n.Id == historicalData.Symbol.Id);
            foreach (var item in column.Cells)
                item.PrimaryHistoricalData = historicalData;
            int index = Columns.IndexOf(column);
            for (int i = 0; i < this.Columns.Count; i++)
                this.Columns[i].Cells[index].SlaveHistoricalData = historicalData;
        }

        /// <summary>
        /// Each column's Cells list is emptied before the column list itself.
        /// </summary>
        internal void Clear()
        {
            this.historicalDatas.Clear();
            foreach (var item in Columns)
                item.Cells.Clear();
            Columns.Clear();
        }
        /// <summary>
        /// Status stays Calculation until the background body finishes, and becomes Ready even when
        /// the loops stop early on cancellation.
        /// </summary>
        public async Task CalculateAsync()
        {
            this.Status = MatrixStatus.Calculation;
            var algorithm = this.GetAlgorithm(this.correlationParams.Algorithm);
            // Taken before the task starts, so a Cancel during this run reaches it even though
            // Cancel then replaces the source.
            CancellationToken token = this.cancellationTokenSource.Token;
            await Task.Factory.StartNew(() =>
            {
                // Arrays are iterated as snapshots so changes to the lists do not invalidate these
                // loops.
                foreach (CorrelationColumn column in Columns.ToArray())
                {
                    if (token.IsCancellationRequested)
                        break;
                    foreach (Cell secondItem in column.Cells.ToArray())
                    {
                        if (token.IsCancellationRequested)
                            break;
                        if (secondItem.State == CellState.Working)
                        {
                            // A Fake symbol on either side gives NaN with the disconnected tooltip
                            // and skips data alignment.
                            if (secondItem.PrimaryHistoricalData.Symbol.State == BusinessObjectState.Fake ||
                                secondItem.SlaveHistoricalData.Symbol.State == BusinessObjectState.Fake)
                            {
                                secondItem.Value = double.NaN;
                                secondItem.TooltipText = Localization.Texts.DisconnectedTooltip();
                            }
                            else
                            {
                                this.SyncCellData(secondItem);
                                if (!token.IsCancellationRequested)
                                {
                                    double[] arr1 = secondItem.leftData.Values.ToArray();
                                    double[] arr2 = secondItem.rightData.Values.ToArray();
                                    if (arr1.Length == 0 || arr2.Length == 0)
                                    {
                                        secondItem.Value = double.NaN;
                                        secondItem.TooltipText = Localization.Texts.NoDataTooltip();
                                    }
                                    else
                                    {
                                        // The result is rounded to two places, for example 0.8765
                                        // becomes 0.88.
                                        secondItem.Value = Math.Round(algorithm.Calculate(ref arr1, ref arr2), 2);
                                        secondItem.TooltipText = Localization.Texts.CalculatedTooltip();
                                    }
                                }
                            }
                        }
                    }
                }

                // Copies each Working result into its Dublicate twin, Cells[index1] of column
                // index2. The inner loop stops at the first non-Working cell, which relies on
                // Working cells sitting before the diagonal: column 0 stops at once, column 2
                // copies cells 0 and 1.
                for (int index1 = 0; index1 < Columns.Count; index1++)
                {
                    if (token.IsCancellationRequested)
                        break;
                    for (int index2 = 0; index2 < Columns[index1].Cells.Count; index2++)
                    {
                        if (token.IsCancellationRequested || Columns[index1].Cells[index2].State != CellState.Working)
                            break;
                        Columns[index2].Cells[index1].Value = Columns[index1].Cells[index2].Value;
                        Columns[index2].Cells[index1].TooltipText = Columns[index1].Cells[index2].TooltipText;
                    }
                }
                this.Status = MatrixStatus.Ready;
                // Not started with the token: the body checks it itself, so a run cancelled before it starts still ends
                // Ready instead of throwing into the panel's handlers.
            });
        }
        /// <summary>
        /// Removing the symbol's column and its cell from every other column keeps the layout. A
        /// later column simply loses one Working cell, and an earlier column loses one Dublicate.
        /// </summary>
        internal void RemoveSymbol(string symbolName)
        {
            Columns.RemoveAll(n => n.Symbol.Name == symbolName);
            this.historicalDatas.RemoveAll(n => n.Symbol.Name == symbolName);
            for (int i = 0; i < Columns.Count; i++)
                Columns[i].Cells.RemoveAll(n => n.PrimaryHistoricalData.Symbol.Name == symbolName || n.SlaveHistoricalData.Symbol.Name == symbolName);
        }

        public void Cancel() { this.cancellationTokenSource.Cancel(); this.cancellationTokenSource = new CancellationTokenSource(); }

        /// <summary>
        /// Aligns the two histories by time and stores matching closes in the cell's leftData and
        /// rightData, keyed by that time. It walks both series from the end like a merge join: the
        /// side with the later time steps to its next bar until the times match. With a Day time
        /// frame, times are cut to the date so bars of one day match. Any exception is logged and
        /// swallowed, leaving whatever data the cell already had.
        /// </summary>
        private void SyncCellData(Cell cell)
        {
            try
            {
                if (cell.PrimaryHistoricalData.Count <= 0 || cell.SlaveHistoricalData.Count <= 0)
                    return;
                var leftCounter = 0;
                var rightCounter = 0;
                var prev = cell.leftData.Count;
                var data = this.correlationParams.TimeFrame == UnitTypes.Day.Value ?
                    cell.PrimaryHistoricalData[0, SeekOriginHistory.End].TimeLeft.Date : cell.PrimaryHistoricalData[0, SeekOriginHistory.End].TimeLeft;
                // The window's lower bound is the primary's bar at index 0 from the end, less
                // Range.
                cell.LeftRange = data.AddTicks(-this.correlationParams.Range.Ticks);
                while (leftCounter < cell.PrimaryHistoricalData.Count && rightCounter < cell.SlaveHistoricalData.Count)
                {
                    var leftTime = cell.PrimaryHistoricalData[leftCounter, SeekOriginHistory.End];
                    var rightTime = cell.SlaveHistoricalData[rightCounter, SeekOriginHistory.End];
                    var dateTime = this.correlationParams.TimeFrame == UnitTypes.Day.Value ? leftTime.TimeLeft.Date : leftTime.TimeLeft;
                    var firstTime = this.correlationParams.TimeFrame == UnitTypes.Day.Value ? rightTime.TimeLeft.Date : rightTime.TimeLeft;
                    if (dateTime.Ticks == firstTime.Ticks)
                    {
                        // Writing by key means a time already stored is overwritten, not
                        // duplicated.
                        cell.leftData[dateTime] = leftTime[PriceType.Close];
                        cell.rightData[dateTime] = rightTime[PriceType.Close];
                        // Once RightRange is set, reaching that time stops the walk.
                        if (cell.RightRange.CompareTo(dateTime) == 0)
                            break;
                        leftCounter++;
                        rightCounter++;
                    }
                    else if (dateTime.Ticks > firstTime.Ticks)
                        leftCounter++;
                    else if (dateTime.Ticks < firstTime.Ticks)
                        rightCounter++;
                }

                // Trimming happens only when this pass added keys.
                bool flag = prev != cell.leftData.Count;
                if (cell.leftData.Any())
                {
                    // The first pass with data only records RightRange as leftData's first key and
                    // trims nothing; later passes drop keys older than LeftRange from both sides.
                    if (cell.RightRange == new DateTime())
                        cell.RightRange = cell.leftData.First().Key;
                    else if (flag)
                    {
                        foreach (var item in cell.leftData.Where(n => n.Key.Ticks < cell.LeftRange.Ticks).ToList())
                        {
                            if (cell.leftData.ContainsKey(item.Key))
                                cell.leftData.Remove(item.Key);
                            if (cell.rightData.ContainsKey(item.Key))
                                cell.rightData.Remove(item.Key);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
            }
        }
        /// <summary>
        /// RSquare selects RSquareAlgorithm; any other value falls back to the Pearson algorithm.
        /// </summary>
        private IAlgorithm GetAlgorithm(AlgorithmType algorithmType) => algorithmType == AlgorithmType.RSquare ? new RSquareAlgorithm() as IAlgorithm : new PearsonAlgorithm();
    }
}
