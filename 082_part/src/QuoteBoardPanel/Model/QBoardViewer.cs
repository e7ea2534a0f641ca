/*
 * Keeps the page in step with the board's cells. QBoardViewer tracks which cells are shown and
 * raises added, removed and changed events, while QBoardBindingManager builds each view, the
 * Models.BoardCache type used here as QBoardCellView. Every Add, Update and Localize binds the
 * cell again with the manager's current bar count and the current fonts. Events are raised outside
 * the lock on the shown set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using QuoteBoardPanel.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using QBoardCellView = QuoteBoardPanel.Models.BoardCache;

namespace QuoteBoardPanel
{
    /// <summary>
    /// The page's view of the cells: what each cell shows (its head, values and last bars) as the page takes it, and
    /// who hears when a view is added, changed or taken away.
    /// </summary>
    internal sealed class QBoardViewer
    {
        private readonly QBoardBindingManager binding;
        private readonly QBoardManager manager;
        /// <summary>
        /// Ids currently shown; Update and Remove do nothing for ids missing here. Guarded by
        /// locking the dictionary itself.
        /// </summary>
        private readonly Dictionary<Guid, QBoardCell> shown = new Dictionary<Guid, QBoardCell>();
        private Action<QBoardCellView> viewAdded;
        private Action<Guid> viewRemoved;
        private Action<QBoardCellView, QBoardCellStateChange> stateChanged;

        public QBoardViewer(QBoardBindingManager binding, QBoardManager manager)
        {
            this.binding = binding;
            this.manager = manager;
        }

        /// <summary>
        /// A null font keeps the current one; either way every shown view is sent again.
        /// </summary>
        public Font Font { get => binding.Font; set { binding.Font = value ?? binding.Font; Localize(); } }

        public Font HeaderFont { get => binding.HeaderFont; set { binding.HeaderFont = value ?? binding.HeaderFont; Localize(); } }

        public void Subscribe(Action<QBoardCellView> handler) => viewAdded += handler;
        public void Unsubscribe(Action<QBoardCellView> handler) => viewAdded -= handler;
        public void Subscribe(Action<Guid> handler) => viewRemoved += handler;
        public void Unsubscribe(Action<Guid> handler) => viewRemoved -= handler;
        public void Subscribe(Action<QBoardCellView, QBoardCellStateChange> handler) => stateChanged += handler;
        public void Unsubscribe(Action<QBoardCellView, QBoardCellStateChange> handler) => stateChanged -= handler;

        public void Add(QBoardCell cell)
        {
            // An Add for an id already shown overwrites the entry without raising a remove.
            lock (shown)
                shown[cell.Id] = cell;
            var view = binding.Bind(cell, manager.QuantityOfBars);
            // Subscribers hear viewAdded first and then stateChanged with Added, both given the
            // same view.
            viewAdded?.Invoke(view);
            stateChanged?.Invoke(view, QBoardCellStateChange.Added);
        }

        /// <summary>The cell's values or bars changed: the page gets its view again.</summary>
        public void Update(QBoardCell cell)
        {
            // A change for a cell no longer shown, such as one raised after its Remove, is dropped
            // here.
            lock (shown)
                if (!shown.ContainsKey(cell.Id))
                    return;
            stateChanged?.Invoke(binding.Bind(cell, manager.QuantityOfBars), QBoardCellStateChange.Updated);
        }

        /// <summary>The cell was edited: its old view goes and the new one is added.</summary>
        public void Replace(QBoardCell cell)
        {
            // If the cell was not shown, Remove raises nothing and Add still shows it.
            Remove(cell.Id);
            Add(cell);
        }

        public void Remove(Guid id)
        {
            // Removing the same id twice raises viewRemoved only once.
            lock (shown)
                if (!shown.Remove(id))
                    return;
            viewRemoved?.Invoke(id);
        }

        /// <summary>Sends every view again (its texts in the user's language, its fonts).</summary>
        public void Localize()
        {
            List<QBoardCell> cells;
            // A copy is taken under the lock and updated outside it. Handlers therefore run
            // unlocked, and adds or removes in the meantime cannot break the loop.
            lock (shown)
                cells = shown.Values.ToList();
            foreach (var cell in cells)
                Update(cell);
        }
    }

    /// <summary>
    /// Turns a cell into the view that the page draws: its head (symbol, connection, range, colour), its values as
    /// the formatter gives them and its last bars in its style.
    /// </summary>
    internal sealed class QBoardBindingManager
    {
        /// <summary>
        /// Class names put on bar bodies; each value is its own name.
        /// </summary>
        private const string RisingBar = nameof(RisingBar);
        private const string FallingBar = nameof(FallingBar);

        private readonly QBoardPanelState state;

        public QBoardBindingManager(QBoardPanelState state, Font font, Font headerFont)
        {
            this.state = state;
            Font = font;
            HeaderFont = headerFont;
        }

        public Font Font { get; set; }

        public Font HeaderFont { get; set; }

        public QBoardValueFormatter Formatter { get; set; }

        public QBoardCellView Bind(QBoardCell cell, int quantityOfBars)
        {
            var setting = cell.State;
            // A missing symbol is logged on every bind, yet the view is still built with null
            // symbol and connection names.
            if (setting.Symbol == null)
                state.Logger.Log($"{cell.Id}: {nameof(QBoardCell)} {nameof(setting.Symbol)} is missing");
            // Keeps the last quantityOfBars bars: with 10 bars and 4 asked, 6 are skipped and bars
            // 6 to 9 remain. Asking 10 or more keeps all; asking 0 keeps none.
            var bars = cell.Bars.Skip(Math.Max(0, cell.Bars.Count - quantityOfBars)).ToList();
            // The range text uses the current culture's general date format and is empty when
            // there are no bars.
            string viewRange = bars.Count == 0 ? string.Empty : $"{bars[0].TimeLeft:g} - {bars[bars.Count - 1].TimeLeft:g}";
            // Without a formatter every value is empty text. A bar whose close equals its open
            // counts as rising.
            return new QBoardCellView
            {
                ID = cell.Id,
                Head = new HeadInfo(setting.Symbol?.Name, setting.Symbol?.Connection?.Name, setting.Range.Name, ColorTranslator.ToHtml(setting.TextColor), viewRange, ToFontInfo(HeaderFont)),
                Values = cell.Values.Select(v => new ValueInfo
                {
                    Id = v.Name,
                    IsChecked = true,
                    Value = Formatter?.Format(setting.Symbol, v) ?? string.Empty,
                    BaseName = v.Name,
                    BaseShortName = v.Name,
                    ViewName = loc._(v.Name),
                    TooltipName = loc._(v.Name),
                }).ToList(),
                Bars = bars.Select(b => new BarInfo(setting.Style)
                {
                    BodyColorClass = b[PriceType.Close] >= b[PriceType.Open] ? RisingBar : FallingBar,
                    Parameters = new Dictionary<string, double>
                    {
                        [nameof(PriceType.Open)] = b[PriceType.Open],
                        [nameof(PriceType.High)] = b[PriceType.High],
                        [nameof(PriceType.Low)] = b[PriceType.Low],
                        [nameof(PriceType.Close)] = b[PriceType.Close],
                    },
                }).ToArray(),
                Font = ToFontInfo(Font),
            };
        }

        /// <summary>
        /// Null gives null. Only bold or normal weight is carried, and the size is written in the
        /// invariant culture, e.g. 10.5, not 10,5.
        /// </summary>
        private static FontInfo ToFontInfo(Font font) => font == null ? null : new FontInfo
        {
            Family = font.FontFamily.Name,
            Weight = font.Bold ? "bold" : "normal",
            Size = font.Size.ToString(System.Globalization.CultureInfo.InvariantCulture),
        };
    }
}
