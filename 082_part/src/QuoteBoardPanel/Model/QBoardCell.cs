using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace QuoteBoardPanel
{
    /// <summary>
    /// Where a cell comes from: added by the panel itself (Default, which shows the bars) or handed in from outside
    /// (a symbol pick, a saved workspace, the cell settings screen).
    /// </summary>
    internal enum QBoardCellType
    {
        Default,
        Internal,
        barChart = Default,
    }

    internal enum QBoardCellStateChange
    {
        Added,
        Updated,
    }

    /// <summary>
    /// What a cell shows: its symbol, the time it covers, how it draws its bars and the colour of its texts.
    /// </summary>
    internal sealed class QBoardCellSetting
    {
        public QBoardCellSetting(Guid id, QBoardCellType type)
        {
            ID = id;
            Type = type;
        }

        public Guid ID { get; }

        public QBoardCellType Type { get; }

        public Symbol Symbol { get; set; }

        public QBoardPeriod Range { get; set; } = QBoardPeriod.Day;

        public QBoardCellStyle Style { get; set; } = QBoardCellSettingBuilder.DefaultStyle;

        public Color TextColor { get; set; } = Color.White;

        /// <summary>The setting of the cell as it is now (a copy that the caller may change).</summary>
        public static QBoardCellSetting Create(QBoardCell cell) => new QBoardCellSetting(cell.Id, cell.State.Type)
        {
            Symbol = cell.State.Symbol,
            Range = cell.State.Range,
            Style = cell.State.Style,
            TextColor = cell.State.TextColor,
        };
    }

    /// <summary>
    /// One value that a cell shows (last price, change...); NaN until the symbol gives it.
    /// </summary>
    internal sealed class QBoardDataSeries
    {
        public QBoardDataSeries(QuoteBoardColumn column) => Column = column;

        public QuoteBoardColumn Column { get; }

        public string Name => Column.ToString();

        public double Value { get; set; } = double.NaN;
    }

    /// <summary>
    /// One cell of the board: its setting, the values it takes from its symbol and the bars of its range.
    /// </summary>
    internal sealed class QBoardCell
    {
        public QBoardCell(QBoardCellSetting state)
        {
            Id = state.ID;
            State = state;
            Values = new List<QBoardDataSeries>
            {
                new QBoardDataSeries(QuoteBoardColumn.Last),
                new QBoardDataSeries(QuoteBoardColumn.Change),
                new QBoardDataSeries(QuoteBoardColumn.ChangePercent),
                new QBoardDataSeries(QuoteBoardColumn.Volume),
            };
        }

        public Guid Id { get; }

        public QBoardCellSetting State { get; }

        public List<QBoardDataSeries> Values { get; }

        /// <summary>The bars of the cell's range, oldest first (empty until they are loaded).</summary>
        public IList<IHistoryItem> Bars { get; set; } = new List<IHistoryItem>();

        /// <summary>Takes the symbol's last price, the day's change and volume.</summary>
        public void TakeValues()
        {
            var symbol = State.Symbol;
            Values[0].Value = symbol.Last;
            Values[1].Value = symbol.Change;
            Values[2].Value = symbol.ChangePercentage;
            Values[3].Value = symbol.Volume;
        }
    }
}
