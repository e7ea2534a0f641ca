using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace QuoteBoardPanel
{
    /// <summary>
    /// The board's cells in the order added. A cell added again under its id replaces the old one (an edit); cells
    /// whose values changed are marked and handed on together when the updates are processed.
    /// </summary>
    internal sealed class QBoardManager
    {
        private readonly List<QBoardCell> cells = new List<QBoardCell>();
        private readonly HashSet<Guid> changed = new HashSet<Guid>();
        private Action<QBoardCell> added;
        private Action<QBoardCell> removed;
        private Action<QBoardCell> updated;

        /// <summary>Raised for each cell whose values changed, when the updates are processed.</summary>
        public event Action<QBoardCell> ValuesUpdated;

        /// <summary>How many of the last bars each cell shows.</summary>
        public int QuantityOfBars { get; set; } = 3;

        public int Count { get { lock (cells) return cells.Count; } }

        public void SubscribeAdded(Action<QBoardCell> handler) => added += handler;
        public void UnsubscribeAdded(Action<QBoardCell> handler) => added -= handler;
        public void SubscribeRemoved(Action<QBoardCell> handler) => removed += handler;
        public void UnsubscribeRemoved(Action<QBoardCell> handler) => removed -= handler;
        public void SubscribeUpdated(Action<QBoardCell> handler) => updated += handler;
        public void UnsubscribeUpdated(Action<QBoardCell> handler) => updated -= handler;

        public bool IsEmpty() => Count == 0;

        public QBoardCell GetCell(Guid id) { lock (cells) return cells.FirstOrDefault(c => c.Id == id); }

        public QBoardCell Find(Symbol symbol, QBoardPeriod range)
        {
            lock (cells)
                return cells.FirstOrDefault(c => c.State.Symbol != null && symbol != null && c.State.Symbol.CompareTo(symbol) == 0 && c.State.Range.CompareTo(range) == 0);
        }

        public List<QBoardCellSetting> GetSettings() { lock (cells) return cells.Select(QBoardCellSetting.Create).ToList(); }

        public List<QBoardCell> GetCells() { lock (cells) return cells.ToList(); }

        public void Add(QBoardCell cell)
        {
            QBoardCell old;
            lock (cells)
            {
                int index = cells.FindIndex(c => c.Id == cell.Id);
                old = index < 0 ? null : cells[index];
                if (old == null)
                    cells.Add(cell);
                else
                    cells[index] = cell;
            }
            if (old == null)
                added?.Invoke(cell);
            else
                updated?.Invoke(cell);
        }

        public void Remove(Guid id)
        {
            var cell = GetCell(id);
            if (cell == null)
                return;
            lock (cells)
                cells.Remove(cell);
            removed?.Invoke(cell);
        }

        public void Clear()
        {
            foreach (var cell in GetCells())
                Remove(cell.Id);
        }

        /// <summary>The cell's values changed (called from the threads that bring the data).</summary>
        public void MarkChanged(Guid id)
        {
            lock (changed)
                changed.Add(id);
        }

        /// <summary>Hands on the cells whose values changed since the last time.</summary>
        public void ProcessUpdates()
        {
            Guid[] ids;
            lock (changed)
            {
                ids = changed.ToArray();
                changed.Clear();
            }
            foreach (var id in ids)
            {
                var cell = GetCell(id);
                if (cell != null)
                    ValuesUpdated?.Invoke(cell);
            }
        }
    }
}
